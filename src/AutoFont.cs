/*
 * Sets its SpriteText's font and material to the entry for the current language and runs again on
 * every text edit. The three arrays are matched by index, the first match wins, and with no match
 * the font is left alone.
 */
using UnityEngine;

public class AutoFont : MonoBehaviour 
{
	public LanguageCode[] m_languages;
	public TextAsset[] m_changedFonts;
	public Material[] m_changedFontMats;
	private SpriteText m_label;
	
	private void Awake()
	{
		m_label = gameObject.GetComponent<SpriteText>();
	}
	
	private void Start()
	{
		m_label.delOnTextEdit = RefreshFont;
		RefreshFont();
	}

	public void RefreshFont()
	{
		for (int i = 0; i < m_languages.Length; i++)
		{
			if (m_languages[i] == Language.CurrentLanguage())
			{
				m_label.SetFont(m_changedFonts[i], m_changedFontMats[i]);
				return;
			}
		}		
	}
}
