using UnityEngine;

/// <summary>
/// The skid marks the cars leave, kept as a ring of MaxMarks sections; the oldest mark gives way to
/// the newest. Each section links to the one before it in its strip, so a wheel's marks chain into
/// one strip until it stops skidding.
/// </summary>
public class Skidmarks : MonoBehaviour
{
	private class MarkSection
	{
		public Vector3 position;
		public Vector3 normal;
		public float intensity;
		public int lastIndex;
	}

	private MarkSection[] m_marks = new MarkSection[ 0 ];
	private int m_markCount = 0;

	/// <summary>
	/// Setting it clears the marks.
	/// </summary>
	public int MaxMarks
	{
		get { return m_marks.Length; }
		set
		{
			m_marks = new MarkSection[ Mathf.Max( 0, value ) ];
			m_markCount = 0;
		}
	}

	/// <summary>
	/// Adds a mark at pos and returns its index, to be passed as lastIndex with the wheel's next
	/// mark. An intensity of 0 or less adds nothing and returns -1, which starts a new strip.
	/// </summary>
	public int AddSkidMark( Vector3 pos, Vector3 normal, float intensity, int lastIndex )
	{
		if( intensity <= 0f || m_marks.Length == 0 )
		{
			return -1;
		}

		MarkSection mark = new MarkSection();
		mark.position = pos;
		mark.normal = normal;
		mark.intensity = Mathf.Min( intensity, 1f );
		// A link to a mark that has since been overwritten starts a new strip.
		mark.lastIndex = ( lastIndex >= 0 && m_markCount - lastIndex < m_marks.Length ) ? lastIndex : -1;

		m_marks[ m_markCount % m_marks.Length ] = mark;
		m_markCount++;

		return m_markCount - 1;
	}
}
