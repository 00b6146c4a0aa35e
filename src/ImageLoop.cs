/*
 * Cross-fades five child background sprites in a fixed order. After the m_delay countdown,
 * NextImage runs every m_LoopTimeDelta seconds. It makes the outgoing image opaque, makes the
 * incoming one transparent and hides the rest. UpdateAlpha then trades alpha between the two over
 * m_FadeTime.
 */
using UnityEngine;

public class ImageLoop : MonoBehaviour 
{
	public float m_LoopTimeDelta = 5f;
	public float m_FadeTime = 1f;
	
	public float m_delay = 2f;
	
	private PackedSprite[] m_PackedSprites;
	private float m_fTimeDeltaSum;
	private float m_fAlphaSum;
	private int m_nCurIndex;
	private int m_nPrevIndex;
	
	// Use this for initialization
	void Start() 
	{
		m_fTimeDeltaSum = 0.0f;
		m_PackedSprites = new PackedSprite[5];
		// The array order set here, not the child names, decides the display sequence.
		m_PackedSprites[0] = transform.FindChild("UIBackground1").GetComponent<PackedSprite>();
		m_PackedSprites[1] = transform.FindChild("UIBackground3").GetComponent<PackedSprite>();
		m_PackedSprites[2] = transform.FindChild("UIBackground4").GetComponent<PackedSprite>();
		m_PackedSprites[3] = transform.FindChild("UIBackground0").GetComponent<PackedSprite>();
		m_PackedSprites[4] = transform.FindChild("UIBackground2").GetComponent<PackedSprite>();
		
		m_nCurIndex = 0;
		// Moves the index from 0 to 1, so the first fade is slot 0 into slot 1.
		NextImage();
	}
	
	void Update () 
	{	
		if(m_delay <= 0)
		{
			m_fTimeDeltaSum += Time.deltaTime;
			if(m_fTimeDeltaSum >= m_LoopTimeDelta)
			{
				m_fTimeDeltaSum -= m_LoopTimeDelta;
				NextImage();
			}
			UpdateAlpha();
		}
		else
		{
			// While the delay runs, the state set in Start stays frozen.
			m_delay -= Time.deltaTime;
		}
	}
	
	void NextImage()
	{
		m_fAlphaSum = 0.0f;
		m_nPrevIndex = m_nCurIndex;
		// Wraps after the last slot: index 4 becomes 5, which is at least Length, so it resets to
		// 0.
		m_nCurIndex = (++m_nCurIndex >= m_PackedSprites.Length) ? 0 : m_nCurIndex;
		
		m_PackedSprites[m_nPrevIndex].SetColor(Color.white);	
		m_PackedSprites[m_nCurIndex].SetColor (new Color(1.0f,1.0f,1.0f,0));
		for(int i = 0; i != m_PackedSprites.Length; ++i)
		{
			m_PackedSprites[i].spriteMesh.Hide(!(i == m_nCurIndex || i == m_nPrevIndex));
			
		}
	}
	
	void UpdateAlpha()
	{
		// With m_FadeTime 1 at 60 fps, alpha rises by about 0.017 per frame and holds at 1 until
		// the next NextImage resets it.
		m_fAlphaSum = Mathf.Clamp(m_fAlphaSum + (Time.deltaTime/m_FadeTime), 0.0f,1.0f);
		m_PackedSprites[m_nPrevIndex].SetColor(new Color(1.0f,1.0f,1.0f,1-m_fAlphaSum));	
		m_PackedSprites[m_nCurIndex].SetColor (new Color(1.0f,1.0f,1.0f,m_fAlphaSum));
	}
}
