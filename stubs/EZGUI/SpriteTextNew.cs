// Stand-in for SpriteTextNew, the UI library's text label that RRTextController lays out (it
// wraps the text to maxWidth and shows it on the object's TextMesh): keeps its text and limits and
// calls delOnTextEdit when the text is set.
using System;
using UnityEngine;

public class SpriteTextNew : MonoBehaviour
{
	public float maxWidth;
	public float maxHeight;

	[NonSerialized]
	public Action delOnTextEdit;

	[SerializeField]
	private string m_text = "";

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
}
