// Stand-in for EZGUI's SpriteText: a text label that keeps its text, anchor, alignment, colour,
// font and hidden state and draws nothing. Setting Text calls delOnTextEdit. TotalWidth measures
// the widest line as if every character were half a line (characterSize) wide.
using System;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public enum Anchor_Pos
	{
		Upper_Left,
		Upper_Center,
		Upper_Right,
		Middle_Left,
		Middle_Center,
		Middle_Right,
		Lower_Left,
		Lower_Center,
		Lower_Right
	}

	public enum Alignment_Type
	{
		Left,
		Right
	}

	public Anchor_Pos anchor = Anchor_Pos.Upper_Left;
	public Alignment_Type alignment = Alignment_Type.Left;
	public float characterSize = 1f;
	public Color color = Color.white;
	public TextAsset font;
	public Material fontMaterial;

	[NonSerialized]
	public Action delOnTextEdit;

	[SerializeField]
	private string m_text = "";
	private bool m_hidden;

	public string Text
	{
		get { return m_text; }
		set
		{
			m_text = value ?? "";
			if (delOnTextEdit != null)
				delOnTextEdit();
		}
	}

	public float TotalWidth
	{
		get
		{
			int widest = 0;
			foreach (string line in m_text.Split('\n'))
				widest = Mathf.Max(widest, line.Length);
			return widest * characterSize * 0.5f;
		}
	}

	public void Hide(bool tf)
	{
		m_hidden = tf;
	}

	public bool IsHidden()
	{
		return m_hidden;
	}

	public void SetAnchor(Anchor_Pos a)
	{
		anchor = a;
	}

	public void SetAlignment(Alignment_Type a)
	{
		alignment = a;
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	public void SetFont(TextAsset newFont, Material fontMat)
	{
		font = newFont;
		fontMaterial = fontMat;
	}
}
