// Stand-in for EZGUI's UIManager: here only its input lock, which makes every control ignore taps
// while it is held. LockInput adds a lock, UnlockInput takes one off (all of them with true),
// ClearInputLock takes them all off. The instance is the scene's UIManager, made when first asked
// for; a level load ends it, and with it any lock left.
using UnityEngine;

public class UIManager : MonoBehaviour
{
	private static UIManager s_instance;

	private int m_inputLockCount;

	public static UIManager instance
	{
		get
		{
			if (!s_instance)
				s_instance = new GameObject("UIManager").AddComponent<UIManager>();
			return s_instance;
		}
	}

	private void Awake()
	{
		if (!s_instance)
			s_instance = this;
	}

	public void LockInput()
	{
		m_inputLockCount++;
	}

	public void UnlockInput(bool aClearAll = false)
	{
		if (aClearAll || m_inputLockCount <= 1)
			m_inputLockCount = 0;
		else
			m_inputLockCount--;
	}

	public void ClearInputLock()
	{
		m_inputLockCount = 0;
	}

	public bool IsInputLocked()
	{
		return m_inputLockCount > 0;
	}
}
