/*
 * Places two SpriteText labels side by side, centred on this object's x position. Awake can first
 * shift this object's local x by an iPad or iPhone offset. It then turns the left label to left
 * anchor and alignment and the right label to right, keeping each label's vertical anchor row.
 * Both labels' text-edit delegates call Reposition, so the pair re-centres whenever either text
 * changes.
 */
using UnityEngine;

public class AlignAroundGO : MonoBehaviour
{
	public GameObject m_lhsObject;
	public GameObject m_rhsObject;
	public float m_spaceBetween;
	public float m_iPadOffset = -0.1066f;
	public float m_iPhoneOffset = -0.3f;
	public bool m_useOffset = true;
	
	private SpriteText m_lhsText;
	private SpriteText m_rhsText;
	
	void Awake()
	{
		if (m_useOffset)
		{
			// Both iPad kinds use m_iPadOffset, and every other UI type uses m_iPhoneOffset.
			if (CONST.GAME_UI == UIType.UIIpad || CONST.GAME_UI == UIType.UIIpadRetina)
			{
				transform.localPosition = new Vector3(m_iPadOffset, transform.localPosition.y, transform.localPosition.z);
			}
			else
			{
				transform.localPosition = new Vector3(m_iPhoneOffset, transform.localPosition.y, transform.localPosition.z);
			}
		}
		
		m_lhsText = m_lhsObject.GetComponent<SpriteText>();
		m_rhsText = m_rhsObject.GetComponent<SpriteText>();
		
		AdjustAlign(ref m_lhsText, true);
		AdjustAlign(ref m_rhsText, false);
		
		// Plain assignment, so any delegate already set on the label is replaced.
		m_lhsText.delOnTextEdit = Reposition;
		m_rhsText.delOnTextEdit = Reposition;
		
		Reposition();
	}
	
	private void AdjustAlign(ref SpriteText label, bool isLHS)
	{
		// An anchor that matches none of these cases keeps its value, and only the alignment
		// changes.
		switch (label.anchor)
		{
			case SpriteText.Anchor_Pos.Lower_Left:
			case SpriteText.Anchor_Pos.Lower_Center:
			case SpriteText.Anchor_Pos.Lower_Right:
			{
				label.SetAnchor(isLHS ? SpriteText.Anchor_Pos.Lower_Left : SpriteText.Anchor_Pos.Lower_Right);
				break;
			}
			case SpriteText.Anchor_Pos.Upper_Left:
			case SpriteText.Anchor_Pos.Upper_Center:
			case SpriteText.Anchor_Pos.Upper_Right:
			{
				label.SetAnchor(isLHS ? SpriteText.Anchor_Pos.Upper_Left : SpriteText.Anchor_Pos.Upper_Right);
				break;
			}
			case SpriteText.Anchor_Pos.Middle_Left:
			case SpriteText.Anchor_Pos.Middle_Center:
			case SpriteText.Anchor_Pos.Middle_Right:
			{
				label.SetAnchor(isLHS ? SpriteText.Anchor_Pos.Middle_Left : SpriteText.Anchor_Pos.Middle_Right);
				break;
			}
		}
		
		label.SetAlignment(isLHS ? SpriteText.Alignment_Type.Left : SpriteText.Alignment_Type.Right);
	}
	
	private void Reposition()
	{
		float textWidth = m_lhsText.TotalWidth + m_rhsText.TotalWidth;
		textWidth = textWidth * CONST.WIDTH_RATIO;
		
		// The left label's left edge and the right label's right edge end up exactly (textWidth +
		// m_spaceBetween) apart. Example: widths 2 and 3, ratio 1 and spacing 1 put the edges at
		// x-3 and x+3, which leaves a gap of 1 between the texts.
		m_rhsText.gameObject.transform.position = new Vector3(gameObject.transform.position.x + (textWidth + m_spaceBetween)/2, m_rhsText.gameObject.transform.position.y, m_rhsText.gameObject.transform.position.z);
		m_lhsText.gameObject.transform.position = new Vector3(gameObject.transform.position.x - (textWidth + m_spaceBetween)/2, m_lhsText.gameObject.transform.position.y, m_lhsText.gameObject.transform.position.z);
	}
}
