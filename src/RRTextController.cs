/*
 * Fits the string held by the sibling SpriteTextNew into that component's maxWidth, by breaking it
 * into lines, keeping only its tail, or cutting its end. The result goes into the TextMesh, and
 * during play the transform is shrunk until the text also fits maxHeight. Widths are measured by
 * writing trial strings into the TextMesh and reading its renderer bounds, so measuring overwrites
 * the displayed text until AdaptTextToMaxWidth writes the final result. Optional shadow or outline
 * copies are child TextMeshes under an "EFFECT" object; VerifyMembers builds them and UpdateEffect
 * keeps them in step. UpdateText runs from Awake, Start, the SpriteTextNew edit callback, and from
 * LateUpdate whenever NeedsUpdate reports a change.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Text;
using System;

/// <summary>
/// ExecuteInEditMode lets the edit-mode branches of NeedsUpdate and UpdateText run in the editor,
/// and RequireComponent ensures the GetComponent calls in VerifyMembers find both components.
/// </summary>
[System.Serializable]
[ExecuteInEditMode]
[RequireComponent(typeof(SpriteTextNew))]
[RequireComponent(typeof(TextMesh))]
public class RRTextController : MonoBehaviour
{
    /// <summary>
    /// newline breaks the text into lines at spaces, cutbeginning keeps the tail that fits, and
    /// cutend keeps the head and appends "...".
    /// </summary>
    public enum eWrapMode
    {
        newline,
        cutbeginning,
        cutend
    }

    /// <summary>
    /// VerifyMembers builds one copy for shadow, four for outline4 and eight for outline8, and
    /// NeedsUpdate checks those counts in the editor.
    /// </summary>
    public enum eFontEffect
    {
        none,
        shadow,
        outline4,
        outline8,
    }

    [SerializeField]
    public eWrapMode m_wrapMode;
    [SerializeField]
    public eFontEffect m_effect;
    [SerializeField]
    public Color m_effectColor = Color.black;
    [SerializeField]
    public Vector2 m_effectOffset = new Vector2(0.1f, -0.1f);

    /// <summary>
    /// When left null, the copies share the main renderer's sharedMaterial.
    /// </summary>
    [SerializeField]
    public Material m_effectMaterial;
	
	/// <summary>
	/// When non-empty, VerifyMembers lays out these characters once in the TextMesh, and Awake
	/// registers the font rebuild logger.
	/// </summary>
	[SerializeField]
	public string m_cachedCharacters = string.Empty;
    [SerializeField]
    public string[] m_cachedLocalizedKeys;
	
    private TextMesh m_textMesh;
    private SpriteTextNew m_spriteText;

    private const string EFFECT_ROOT_NAME = "EFFECT";
    private const float EFFECT_Z_OFFSET = 0.5f;

    /// <summary>
    /// Limits recorded at the end of UpdateText; NeedsUpdate compares the current limits against
    /// them.
    /// </summary>
    private float m_lastMaxHeight;
    private float m_lastMaxWidth;
	
    /// <summary>
    /// Read by OnDrawGizmos to fade the bounds box colour after each update.
    /// </summary>
    private float m_lastUpdateTime;
    /// <summary>
    /// Makes UpdateLanguageSettings apply its size and position change only once per instance.
    /// </summary>
    private bool m_didOffset;

    /// <summary>
    /// Captured from the transform when m_spriteText is first fetched, and restored at the start of
    /// each play-mode UpdateText so repeated shrinking does not compound.
    /// </summary>
    private Vector3 m_initScale = new Vector3(1, 1, 1);

    /// <summary>
    /// Serialized so that effect objects built in edit mode stay linked to this component after the
    /// scene is saved.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    private GameObject m_effectRoot;
    [HideInInspector]
    [SerializeField]
    private TextMesh[] m_effectMeshes;

    /// <summary>
    /// This field and the ones below are scratch state for a single wrap pass, reset in
    /// AdaptTextToMaxWidth.
    /// </summary>
    private string m_wrappedText = string.Empty;
    /// <summary>
    /// Punctuation that never forces a line break or a mid-word cut and never flushes pending
    /// spaces; its width is counted only while the word still fits.
    /// </summary>
    private char[] ZeroWidthChars = new char[]{'。', '，', '？', '？', '。', '、', '、', '，', '！', '！'};
    private string[] colourTags = new string[]{"#ffa100"} ;

    /// <summary>
    /// The width of one space is measured afresh on each pass, and m_spaceCount holds spaces seen
    /// but not yet written.
    /// </summary>
    private float m_spaceWidth;
    private int m_spaceCount;
    /// <summary>
    /// m_lineWidthSum is the width already committed to the current line, and m_wordWidthSum is the
    /// width of m_curWord.
    /// </summary>
    private float m_lineWidthSum = 0.0f;
    private float m_wordWidthSum = 0.0f;

    private char m_curChar = ' ';
    private string m_curWord = string.Empty;

    public RRTextController()
    {

    }

    /// <summary>
    /// Caps the play-mode shrink loop at 50 steps of 0.01, so the x scale can drop by at most 0.5
    /// below its initial value.
    /// </summary>
    static int c_failsafeCount = 50;
    public float TextWidth
    {
        // Read from world-space renderer bounds, so it includes transform scale and reflects
        // whatever string is currently in the TextMesh, trial strings included.
        get { return m_textMesh.GetComponent<Renderer>().bounds.extents.x * 2.0f; }
    }

    public float TextHeight
    {
        get { return m_textMesh.GetComponent<Renderer>().bounds.extents.y * 2.0f; }
    }

    public float MaxWidth
    {
        // While playing on any platform other than IPhonePlayer, the width is multiplied by
        // CONST.WIDTH_RATIO; in edit mode or on iPhone the raw maxWidth is used.
        get 
        {
            if (Application.isPlaying && Application.platform != RuntimePlatform.IPhonePlayer)
                return m_spriteText.maxWidth * CONST.WIDTH_RATIO;
            else
                return m_spriteText.maxWidth;
        }
    }

	public float MaxHeight
    {
		get { return m_spriteText.maxHeight; }
    }

    /// <summary>
    /// Wraps the text before the first frame. The font callback is added only under the same
    /// condition OnDestroy uses to remove it, so the add and the remove stay paired.
    /// </summary>
    public void Awake()
    {
        VerifyMembers();
        UpdateText();
        if (m_textMesh != null && m_textMesh.font != null)
        {
            if (m_cachedCharacters != string.Empty || (m_cachedLocalizedKeys != null && m_cachedLocalizedKeys.Length > 0))
            {
                m_textMesh.font.textureRebuildCallback = (Font.FontTextureRebuildCallback)Delegate.Combine(m_textMesh.font.textureRebuildCallback, new Font.FontTextureRebuildCallback(OnFontTextureRebuild));
            }
        }
    }

    public void Start()
    {
        VerifyMembers();
        UpdateText();
    }

    public void OnDestroy()
    {
        // Detaches the handler that VerifyMembers subscribed.
        m_spriteText.delOnTextEdit -= SpriteTextUpdateText;
        if (m_textMesh != null && m_textMesh.font != null)
        {
            if (m_cachedCharacters != string.Empty || (m_cachedLocalizedKeys != null && m_cachedLocalizedKeys.Length > 0))
            {
                m_textMesh.font.textureRebuildCallback = (Font.FontTextureRebuildCallback)Delegate.Remove(m_textMesh.font.textureRebuildCallback, new Font.FontTextureRebuildCallback(OnFontTextureRebuild));
            }
        }
    }

    /// <summary>
    /// Draws a blue ray along the current text width, plus a box for the allowed area. The box is
    /// placed horizontally by the text alignment and vertically by the anchor row.
    /// </summary>
    public void OnDrawGizmos()
    {
        if (gameObject.activeInHierarchy == false)
            return;

        VerifyMembers();

        Gizmos.color = Color.blue;
        Gizmos.DrawRay(GetInitPosition() + transform.up * 0.05f, transform.right * TextWidth);
        float x = 0;
        float left, right, top, bottom;
        bottom = top = right = left = x;
        switch (m_textMesh.alignment)
        {
            case TextAlignment.Left:
                left = transform.position.x;
                right = transform.position.x + MaxWidth;
                break;
            case TextAlignment.Right:
                left = transform.position.x - MaxWidth;
                right = transform.position.x;
                break;
            case TextAlignment.Center:
                left = transform.position.x - (MaxWidth / 2);
                right = transform.position.x + (MaxWidth / 2);
                break;
        }
        switch (m_textMesh.anchor)
        {
            case TextAnchor.LowerLeft:
            case TextAnchor.LowerCenter:
            case TextAnchor.LowerRight:
                top = transform.position.y + MaxHeight;
                bottom = transform.position.y;
                break;
            case TextAnchor.MiddleLeft:
            case TextAnchor.MiddleCenter:
            case TextAnchor.MiddleRight:
                top = transform.position.y + (MaxHeight / 2);
                bottom = transform.position.y - (MaxHeight / 2);
                break;
            case TextAnchor.UpperLeft:
            case TextAnchor.UpperCenter:
            case TextAnchor.UpperRight:
                top = transform.position.y;
                bottom = transform.position.y - MaxHeight;
                break;
        }

        // Fades from yellow to red over one second after an update: 0.3 s after an update gives
        // (1, 0.7, 0), and 1 s or more gives (1, 0, 0).
        Gizmos.color = new Color(1.0f, 1f - Mathf.Clamp01(Time.unscaledTime - m_lastUpdateTime), 0.0f);
        RRPlugin.RRUtils.DrawGizmoBox(left, right, top, bottom);
    }

    /// <summary>
    /// Because LateUpdate runs after every Update, text edits made earlier in the frame are
    /// measured before rendering.
    /// </summary>
    public void LateUpdate()
    {
        if (NeedsUpdate())
        {
            VerifyMembers();
            UpdateText();
        }
    }

    public void SpriteTextUpdateText()
    {
        UpdateText();
    }

    /// <summary>
    /// Effect copies keep the RGB of m_effectColor and multiply its alpha by the new alpha; for
    /// example, color.a 0.5 with an effect alpha of 1 gives copies at 0.5.
    /// </summary>
    public void SetColor(Color color)
    {
        GetComponent<Renderer>().material.SetColor("_Color", color);

        if (m_effectMeshes != null && m_effectMeshes.Length > 0)
        {
            foreach (TextMesh mesh in m_effectMeshes)
            {
                mesh.color = new Color(m_effectColor.r, m_effectColor.g, m_effectColor.b, color.a * m_effectColor.a);
            }
        }
    }

    public Color GetShaderColor()
    {
        return GetComponent<Renderer>().material.GetColor("_Color");
    }

    /// <summary>
    /// Indices 0–3 give the four diagonal corners and 4–7 the four axis directions. With an offset
    /// of (0.1, -0.1), index 1 gives (-0.1, -0.1) and index 6 gives (0, -0.1); any other index or
    /// mode returns m_effectOffset.
    /// </summary>
    Vector3 GetEffectOffset(int index)
    {
        switch (m_effect)
        {
            case eFontEffect.shadow:
                return m_effectOffset;
            case eFontEffect.outline4:
                switch (index)
                {
                    case 0: return new Vector3(m_effectOffset.x, m_effectOffset.y);
                    case 1: return new Vector3(-m_effectOffset.x, m_effectOffset.y);
                    case 2: return new Vector3(m_effectOffset.x, -m_effectOffset.y);
                    case 3: return new Vector3(-m_effectOffset.x, -m_effectOffset.y);
                }
                break;
            case eFontEffect.outline8:
                switch (index)
                {
                    case 0: return new Vector3(m_effectOffset.x, m_effectOffset.y);
                    case 1: return new Vector3(-m_effectOffset.x, m_effectOffset.y);
                    case 2: return new Vector3(m_effectOffset.x, -m_effectOffset.y);
                    case 3: return new Vector3(-m_effectOffset.x, -m_effectOffset.y);
                    case 4: return new Vector3(m_effectOffset.x, 0);
                    case 5: return new Vector3(-m_effectOffset.x, 0);
                    case 6: return new Vector3(0, m_effectOffset.y);
                    case 7: return new Vector3(0, -m_effectOffset.y);
                }
                break;
        }
        return m_effectOffset;
    }

    /// <summary>
    /// Returns at the first trigger found. It also destroys the effect root when the effect has
    /// been turned off or, in the editor, when the copies no longer match the settings, so that the
    /// following VerifyMembers call rebuilds them.
    /// </summary>
    bool NeedsUpdate()
    {
        if (!Mathf.Approximately(MaxWidth, m_lastMaxWidth))
            return true;

        if (!Mathf.Approximately(MaxHeight, m_lastMaxHeight))
            return true;

        // Catches text that has grown wider than the limit without the limits themselves changing.
        if (TextWidth > MaxWidth && MaxWidth > 0)
            return true;

        if (m_effect == eFontEffect.none && m_effectRoot != null)
        {
            UnityEngine.Debug.LogWarning("DestroyImmediate");
            DestroyImmediate(m_effectRoot);
            return true;
        }

        if (m_effect != eFontEffect.none && m_effectRoot == null)
        {
            return true;
        }

        if (!Application.isPlaying)
        {
            bool recreate = false;
            if (m_effect != eFontEffect.none)
            {
                // Only the first copy is checked for colour and position. Index 0 always sits at
                // m_effectOffset itself, so its position can be compared directly.
                if (m_effectMeshes == null || m_effectMeshes.Length == 0 || m_effectMeshes[0] == null)
                {
                    recreate = true;
                }
                else if (m_effectMeshes[0].color != m_effectColor)
                {
                    recreate = true;
                }
                else if (Mathf.Abs(m_effectMeshes[0].transform.localPosition.x - m_effectOffset.x) > 0.001f
                    || Mathf.Abs(m_effectMeshes[0].transform.localPosition.y - m_effectOffset.y) > 0.001f)
                {
                    recreate = true;
                }

                // Rebuilds when the number of copies does not match the mode, for example four
                // copies left over after switching from outline4 to outline8.
                switch (m_effect)
                {
                    case eFontEffect.outline4:
                        if (m_effectMeshes != null && m_effectMeshes.Length != 4)
                        {
                            recreate = true;
                        }
                        break;
                    case eFontEffect.outline8:
                        if (m_effectMeshes != null && m_effectMeshes.Length != 8)
                        {
                            recreate = true;
                        }
                        break;
                    case eFontEffect.shadow:
                        if (m_effectMeshes != null && m_effectMeshes.Length != 1)
                        {
                            recreate = true;
                        }
                        break;
                }
            }
            else
            {
                // Drops the array when no effect is set, so UpdateEffect skips the copies.
                m_effectMeshes = null;
            }

            if (recreate)
            {
                UnityEngine.Debug.LogWarning("DestroyImmediate");
                // Nulling the root makes VerifyMembers in LateUpdate create a fresh set.
                DestroyImmediate(m_effectRoot);
                m_effectRoot = null;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Removes the referenced root and any child named "EFFECT", then returns an empty child with a
    /// zeroed local transform. The caller fills it through AddShadow and must assign it to
    /// m_effectRoot first, because AddShadow parents to that field.
    /// </summary>
    GameObject CreateEffectRoot()
    {
        if (m_effectRoot != null)
        {
            UnityEngine.Debug.LogWarning("DestroyImmediate");
            DestroyImmediate(m_effectRoot);
        }
        m_effectRoot = null;
        m_effectMeshes = null;

        if (transform.FindChild(EFFECT_ROOT_NAME) != null)
        {
            UnityEngine.Debug.LogWarning("DestroyImmediate");
            DestroyImmediate(transform.FindChild(EFFECT_ROOT_NAME).gameObject);
        }

        GameObject root = new GameObject(EFFECT_ROOT_NAME);
        root.transform.parent = transform;
        root.transform.localPosition = Vector3.zero;
        root.transform.localScale = Vector3.one;
        root.transform.localEulerAngles = Vector3.zero;

        return root;
    }
    /// <summary>
    /// Builds one copy at GetEffectOffset(index) with the main mesh's font, size, anchor, alignment
    /// and spacing. Colour tags are stripped so that the copy shows m_effectColor throughout. The
    /// copy is shifted along z by EFFECT_Z_OFFSET, and the layer is copied so the same cameras
    /// render it.
    /// </summary>
    void AddShadow(int index)
    {
        GameObject shadow = new GameObject("shadow");
        shadow.transform.parent = m_effectRoot.transform;
        shadow.transform.localScale = Vector3.one;
        shadow.transform.localEulerAngles = Vector3.zero;
        shadow.transform.localPosition = GetEffectOffset(index);
        shadow.layer = this.gameObject.layer;

        MeshRenderer meshRender = shadow.AddComponent<MeshRenderer>();
        if (m_effectMaterial == null)
        {
            meshRender.sharedMaterial = GetComponent<Renderer>().sharedMaterial;
        }
        else
        {
            meshRender.sharedMaterial = m_effectMaterial;
        }

        TextMesh shadowMesh = shadow.AddComponent<TextMesh>();
        shadowMesh.font = m_textMesh.font;
        shadowMesh.fontSize = m_textMesh.fontSize;
        shadowMesh.characterSize = m_textMesh.characterSize;
        shadowMesh.anchor = m_textMesh.anchor;
        shadowMesh.alignment = m_textMesh.alignment;
        shadowMesh.lineSpacing = m_textMesh.lineSpacing;
        shadowMesh.text = CullColourTags(m_textMesh.text);
        shadowMesh.offsetZ = EFFECT_Z_OFFSET;
        shadowMesh.color = m_effectColor;
    }

	/// <summary>
	/// Removes every closing tag, but removes opening tags only for the colours listed in
	/// colourTags; a &lt;color=...&gt; tag with any other value is left in the text.
	/// </summary>
	private string CullColourTags(string aOriginalString)
	{
		string s = aOriginalString;
		s = s.Replace("</color>", string.Empty);
		foreach (string tagString in colourTags)
		{
			s = s.Replace("<color=" + tagString + ">", string.Empty);
		}
		return s;
	}

    /// <summary>
    /// Writes the pending spaces into the output and adds their width to the current line.
    /// </summary>
    void AddSpaces()
    {
        for (int i = 0; i < m_spaceCount; i++)
        {
            m_wrappedText += ' ';
            m_lineWidthSum += m_spaceWidth;
        }
        m_spaceCount = 0;
    }

    /// <summary>
    /// Pending spaces are written only when the line already has content, so spaces carried over a
    /// line break are dropped. The word's width is added to the line in any case.
    /// </summary>
    void AddNewWord()
    {
        if (m_lineWidthSum > 0)
        {
            AddSpaces();
        }

        if (m_curWord.Trim() != string.Empty)
        {
            m_wrappedText += m_curWord;
        }

        m_lineWidthSum += m_wordWidthSum;
        m_wordWidthSum = 0;
        m_curWord = string.Empty;
    }

    /// <summary>
    /// Handles a single word wider than MaxWidth by ending the line mid-word. For example, if only
    /// five letters of "abcdef" fit, the overflow at 'f' writes "abcde\n". The width then restarts
    /// at the width of 'f', and the caller appends 'f' to the new word.
    /// </summary>
    void CutNewWord()
    {
        m_wrappedText = m_wrappedText + m_curWord + '\n';
        m_spaceCount = 0;
        m_lineWidthSum = 0;
        m_wordWidthSum = GetWordWidth(m_curChar.ToString());
        m_curWord = string.Empty;
    }

    /// <summary>
    /// Pending spaces are discarded along with the line's width.
    /// </summary>
    void NewLine()
    {
        m_wrappedText += '\n';
        m_spaceCount = 0;
        m_lineWidthSum = 0;
    }

    /// <summary>
    /// Scans one character at a time, using the scratch fields as state. Tag text from '&lt;' to
    /// '&gt;' passes into the current word unmeasured, while every other character either extends
    /// the word or triggers a flush or a break.
    /// </summary>
    void UpdateNewLine(string baseText)
    {
        bool insideTag = false;
        for (int i = 0; i < baseText.Length; i++)
        {
            m_curChar = baseText[i];
            if (m_curChar == '<')
                insideTag = true;

            if (insideTag)
            {
                m_curWord += m_curChar;
                if (m_curChar == '>')
                {
                    insideTag = false;
                }
            }
            else
            {
                bool isZeroWidth = false;
                foreach (char zeroChar in ZeroWidthChars)
                {
                    // Both sides are normalized to form C before comparing, so composed and
                    // decomposed forms of a listed mark both match.
                    if (m_curChar.ToString().Normalize(NormalizationForm.FormC).Equals(zeroChar.ToString().Normalize(NormalizationForm.FormC)))
                    {
                        isZeroWidth = true;
                    }
                }

                // Spaces and newlines add no word width. A zero-width mark is counted only if the
                // word still fits with it, so trailing punctuation never pushes a word over the
                // limit.
                if (m_curChar != ' ' && m_curChar != '\n')
                {
                    if (!isZeroWidth)
                        m_wordWidthSum += GetWordWidth(m_curChar.ToString());
                    else if ((m_wordWidthSum + GetWordWidth(m_curChar.ToString())) <= MaxWidth)
                        m_wordWidthSum += GetWordWidth(m_curChar.ToString());
                }

                // Cuts mid-word only on a character that is not a zero-width mark.
                if (m_wordWidthSum > MaxWidth)
                {
                    if (!isZeroWidth)
                        CutNewWord();

                }
                else if (m_wordWidthSum > 0 && m_lineWidthSum + m_wordWidthSum + m_spaceCount * m_spaceWidth > MaxWidth && !isZeroWidth)
                {
                    // The word fits on its own but not after the line and its pending spaces, so
                    // the line breaks first. The word is still pending and starts the new line.
                    NewLine();
                }

                // An explicit newline flushes the current word and then breaks, resetting the line
                // width.
                if (m_curChar == '\n')
                {
                    AddNewWord();
                    NewLine();
                }
                else if (m_curChar == ' ')
                {
                    // A space ends the word and is deferred, so it is written only if more content
                    // follows on the same line.
                    AddNewWord();
                    m_spaceCount++;
                }
                else
                {
                    // The first visible character after spaces writes them out, but a zero-width
                    // mark leaves them pending.
                    if (!isZeroWidth)
                        AddSpaces();

                    m_curWord += m_curChar;
                }
            }
        }

        // The text read from SpriteTextNew is logged so the bad source string can be found.
        if (insideTag)
            UnityEngine.Debug.LogError("End of tag not found in text:" + m_spriteText.Text, this.gameObject);

        AddNewWord();       //add the last word
    }

    /// <summary>
    /// Walks backwards and prepends each character while the measured string still fits. It stops
    /// at the first overflow, so only the tail is kept and no marker is added.
    /// </summary>
    void UpdateCutBeginning(string baseText)
    {
        for (int i = baseText.Length - 1; i >= 0; i--)
        {
            m_curChar = baseText[i];
            if (GetWordWidth(m_curChar + m_wrappedText) > MaxWidth)
            {
                return;
            }
            m_wrappedText = m_curChar + m_wrappedText;
        }
    }

    /// <summary>
    /// Appends characters from the start until the next one would overflow, then appends "..." and
    /// stops.
    /// </summary>
    void UpdateCutEnd(string baseText)
    {
        for (int i = 0; i < baseText.Length; i++)
        {
            m_curChar = baseText[i];
            if (GetWordWidth(m_curChar + m_wrappedText) > MaxWidth)
            {
                m_wrappedText += "...";
                return;
            }
            m_wrappedText += m_curChar;
        }
    }

    /// <summary>
    /// The regex finds any character outside \x00–\x80, so this returns true for an empty string
    /// and for any string with no such character.
    /// </summary>
    public static bool ContainsOnlyASCIICharacter(string input)
    {
        return !Regex.IsMatch(input, @"[^\x00-\x80]+");
    }

    /// <summary>
    /// Applies the language size ratio and vertical offset once. It acts when the language is in
    /// the ASCII group or the text has characters outside that range. For example, Russian text at
    /// characterSize 1 becomes 0.9. m_didOffset is set even when both factors leave the text
    /// unchanged, and UpdateText re-runs only when a factor differs from its neutral value.
    /// </summary>
    void UpdateLanguageSettings()
    {
        if (m_didOffset == false)
        {
            if (IsASCIILanguage() || ContainsOnlyASCIICharacter(m_textMesh.text) == false)
            {
                if (Mathf.Approximately(GetLanguageCharacterSizeRatio(), 1f) == false)
                {
                    m_textMesh.characterSize *= GetLanguageCharacterSizeRatio();
                }
                if (GetLanguageOffset() != 0)
                {
                    transform.position += Vector3.down * GetLanguageOffset() * GetFirstCharacterHeight();
                }
                m_didOffset = true;

                if (GetLanguageCharacterSizeRatio() != 1 || GetLanguageOffset() != 0)
                {
                    UpdateText();
                }
            }
        }
    }

    /// <summary>
    /// Returns false for Chinese, Korean, Russian and Thai, and true for every other language,
    /// Persian included.
    /// </summary>
    static public bool IsASCIILanguage()
    {
        switch (GAME_SETTINGS.Language)
        {
            case LanguageCode.CN_Chinese:
            case LanguageCode.KR_Korean:
            case LanguageCode.RU_Russian:
            case LanguageCode.TH_Thai:
                return false;
            default:
                return true;
        }
    }
    /// <summary>
    /// Returns 0.9 for Russian and Persian and 1 for every other language.
    /// </summary>
    static public float GetLanguageCharacterSizeRatio()
    {
        switch (GAME_SETTINGS.Language)
        {
            case LanguageCode.RU_Russian:
                return 0.9f;
            case LanguageCode.CN_Chinese:
                return 1.0f;
            case LanguageCode.TH_Thai:
                return 1.0f;
            case LanguageCode.KR_Korean:
                return 1.0f;
            case LanguageCode.FR_French:
                return 1.0f;
            case LanguageCode.IT_Italian:
                return 1.0f;
            case LanguageCode.DE_German:
                return 1.0f;
            case LanguageCode.ES_Spanish:
                return 1.0f;
            case LanguageCode.PT_Portuguese:
                return 1.0f;
            case LanguageCode.FA_Persian:
                return 0.9f;
            default:
                return 1f;
        }
    }
    /// <summary>
    /// Returns 0 for all listed languages; an unlisted language logs a warning and also gets 0.
    /// </summary>
    static public float GetLanguageOffset()
    {
        switch (GAME_SETTINGS.Language)
        {
            case LanguageCode.RU_Russian:
                return 0;
            case LanguageCode.CN_Chinese:
                return 0;
			case LanguageCode.TH_Thai:
				return 0;
			case LanguageCode.KR_Korean:
				return 0;
			case LanguageCode.FR_French:
				return 0;
			case LanguageCode.IT_Italian:
				return 0;
			case LanguageCode.DE_German:
				return 0;
			case LanguageCode.ES_Spanish:
				return 0;
			case LanguageCode.PT_Portuguese:
				return 0;
            case LanguageCode.FA_Persian:
                return 0;
            default:
                Debug.LogWarning("Invalid language:" + GAME_SETTINGS.Language);
                return 0f;
        }
    }
    /// <summary>
    /// Returns 1 for Chinese, Thai and unlisted languages, and 0 for the other listed ones.
    /// </summary>
    static public float GetLanguageLineSpacing()
    {
        switch (GAME_SETTINGS.Language)
        {
            case LanguageCode.RU_Russian:
                return 0f;
            case LanguageCode.CN_Chinese:
                return 1f;
            case LanguageCode.TH_Thai:
                return 1f;            
			case LanguageCode.KR_Korean:
				return 0f;
			case LanguageCode.FR_French:
				return 0f;
			case LanguageCode.IT_Italian:
				return 0f;
			case LanguageCode.DE_German:
				return 0f;
			case LanguageCode.ES_Spanish:
				return 0f;
			case LanguageCode.PT_Portuguese:
				return 0f;
            case LanguageCode.FA_Persian:
                return 0f;
            default:
                return 1f;
        }
    }
    /// <summary>
    /// During play with a non-zero MaxHeight, the scale is reset to m_initScale and the text
    /// wrapped, then scale shrinks by 0.01 per step and the text is re-wrapped each time. Because
    /// widths are measured in world space, a smaller scale lets more fit per line. For example, a
    /// scale of 1 tries 0.99, then 0.98, and so on until the text fits or 50 steps pass. In edit
    /// mode, or when MaxHeight is 0, the text is wrapped without touching the scale.
    /// </summary>
    public void UpdateText()
    {
        m_lastUpdateTime = Time.unscaledTime;

        if (MaxHeight != 0.0f && Application.isPlaying)
        {
            transform.localScale = m_initScale;

            AdaptTextToMaxWidth();

			int failsafeCount = 0;
			while (TextHeight > MaxHeight)
			{
				float scale = m_textMesh.transform.localScale.x;
				scale -= 0.01f;
				// z scale is set to 1 while x and y shrink together.
				m_textMesh.transform.localScale = new Vector3(scale, scale, 1);

				AdaptTextToMaxWidth();

				if (++failsafeCount >= c_failsafeCount)
				{
					UnityEngine.Debug.LogError("Cannot adapt text to max height!", this.gameObject);
					break;
				}
			}
        }
        else
        {
            AdaptTextToMaxWidth();
        }

        // Runs after the final text is in place, so the copies show the wrapped result.
        UpdateEffect();

        // Stored so that NeedsUpdate stays quiet until a limit changes.
        m_lastMaxWidth = MaxWidth;
        m_lastMaxHeight = MaxHeight;
    }

    /// <summary>
    /// Leaves the TextMesh unchanged when MaxWidth is 0 or less. The source is SpriteTextNew.Text
    /// rather than the TextMesh, whose text is overwritten by each measurement and by earlier
    /// wrapped output.
    /// </summary>
    void AdaptTextToMaxWidth()
    {
        if (MaxWidth > 0)
        {
            string baseText = m_spriteText.Text;

            m_curChar = ' ';
            m_curWord = string.Empty;

            m_spaceWidth = GetSpaceWidth();
            m_spaceCount = 0;
            m_lineWidthSum = 0;
            m_wordWidthSum = 0;
            m_wrappedText = string.Empty;

            switch (m_wrapMode)
            {
                case eWrapMode.newline:
                    UpdateNewLine(baseText);
                    break;
                case eWrapMode.cutbeginning:
                    UpdateCutBeginning(baseText);
                    break;
                case eWrapMode.cutend:
                    UpdateCutEnd(baseText);
                    break;
                default:
                    break;
            }

            // Replaces whatever trial string the last measurement left in the TextMesh.
            m_textMesh.text = m_wrappedText;
        }
    }

    /// <summary>
    /// Copies the main mesh's final text (without colour tags), size, spacing and colour to each
    /// copy, and re-places each copy by its index.
    /// </summary>
    void UpdateEffect()
    {
        if (m_effect != eFontEffect.none && m_effectMeshes != null)
        {
            for (int i = 0; i < m_effectMeshes.Length; i++)
            {
                m_effectMeshes[i].text = CullColourTags(m_textMesh.text);
                m_effectMeshes[i].fontSize = m_textMesh.fontSize;
                m_effectMeshes[i].characterSize = m_textMesh.characterSize;
                m_effectMeshes[i].lineSpacing = m_textMesh.lineSpacing;
                m_effectMeshes[i].color = m_effectColor;

                m_effectMeshes[i].transform.localPosition = GetEffectOffset(i);
            }
        }
    }

    /// <summary>
    /// Measures the gap between two letters: width of "x x" minus width of "xx", in world units.
    /// This overwrites the TextMesh text.
    /// </summary>
    float GetSpaceWidth()
    {
        m_textMesh.text = "x x";
        float width = m_textMesh.GetComponent<Renderer>().bounds.extents.x * 2;
        width -= GetWordWidth("xx");
        return width;
    }

    /// <summary>
    /// Temporarily shows only the first character to measure its height, then restores the text;
    /// empty text returns 0.
    /// </summary>
    float GetFirstCharacterHeight()
    {
        if (m_textMesh.text.Length == 0)
            return 0;

        string newText = m_textMesh.text;
        m_textMesh.text = newText[0].ToString();
        float height = TextHeight;
        m_textMesh.text = newText;
        return height;
    }

    /// <summary>
    /// Leaves the measured word in the TextMesh. A string starting with '&lt;' and ending with
    /// '&gt;' is not rendered; it returns minus twice the space width instead.
    /// </summary>
    float GetWordWidth(string word)
    {
        if (word.StartsWith("<") && word.EndsWith(">"))
        {
            return -GetSpaceWidth() * 2;
        }

        m_textMesh.text = word;
        return m_textMesh.GetComponent<Renderer>().bounds.extents.x * 2;
    }

    /// <summary>
    /// Derives the left edge from the anchor column and the vertical reference from the anchor row,
    /// using the current text size. OnDrawGizmos starts its width ray from this point.
    /// </summary>
    Vector3 GetInitPosition()
    {
        float left = 0;
        switch (m_textMesh.anchor)
        {
            case TextAnchor.MiddleLeft:
            case TextAnchor.UpperLeft:
            case TextAnchor.LowerLeft:
                left = transform.position.x;
                break;
            case TextAnchor.MiddleRight:
            case TextAnchor.UpperRight:
            case TextAnchor.LowerRight:
                left = transform.position.x - TextWidth;
                break;
            case TextAnchor.MiddleCenter:
            case TextAnchor.UpperCenter:
            case TextAnchor.LowerCenter:
                left = transform.position.x - (TextWidth / 2);
                break;
        }

        float top = 0;
        switch (m_textMesh.anchor)
        {
            case TextAnchor.LowerLeft:
            case TextAnchor.LowerCenter:
            case TextAnchor.LowerRight:
                top = transform.position.y - (TextHeight / 2);
                break;
            case TextAnchor.MiddleLeft:
            case TextAnchor.MiddleRight:
            case TextAnchor.MiddleCenter:
                top = transform.position.y + (TextHeight / 2);
                break;
            case TextAnchor.UpperLeft:
            case TextAnchor.UpperRight:
            case TextAnchor.UpperCenter:
                top = transform.position.y;
                break;
        }

        return new Vector3(left, top, transform.position.z);
    }

    /// <summary>
    /// Logs the object, font and material names whenever the font texture is rebuilt; Awake
    /// registers this handler.
    /// </summary>
    void OnFontTextureRebuild()
    {
        UnityEngine.Debug.LogWarning(
            string.Format("||----Texture Rebuild----||\nTextMesh:[{0}]\nFont:[{1}]\nMaterial:[{2}]",
            this.gameObject.name, m_textMesh.font.name, m_textMesh.GetComponent<Renderer>().sharedMaterial.name), this.gameObject);
    }

    /// <summary>
    /// Fetches the components lazily. The first fetch of SpriteTextNew also captures m_initScale
    /// and subscribes the edit callback, so both happen once while the reference is held. When an
    /// effect is set and its objects are missing, a fresh root and copies are built. When no effect
    /// is set, only the array is cleared, and NeedsUpdate destroys the root.
    /// </summary>
    void VerifyMembers()
    {
        if (m_spriteText == null)
        {
            m_initScale = transform.localScale;
            m_spriteText = this.GetComponent<SpriteTextNew>();
            m_spriteText.delOnTextEdit += SpriteTextUpdateText;
        }

        if (m_textMesh == null)
        {
            m_textMesh = this.GetComponent<TextMesh>();
            // Lays out the cached characters once, then restores the original text.
            if (m_cachedCharacters != string.Empty)
            {
                string text = m_textMesh.text;
                m_textMesh.text = m_cachedCharacters;
                m_textMesh.text = text;
            }
        }

        if (m_effect != eFontEffect.none)
        {
            if (m_effectRoot == null || m_effectMeshes == null)
            {
                m_effectRoot = CreateEffectRoot();
                switch (m_effect)
                {
                    case eFontEffect.shadow:
                        AddShadow(0);
                        break;
                    case eFontEffect.outline4:
                        for (int i = 0; i < 4; i++)
                        {
                            AddShadow(i);
                        }
                        break;
                    case eFontEffect.outline8:
                        for (int i = 0; i < 8; i++)
                        {
                            AddShadow(i);
                        }
                        break;
                }
                // The copies are collected from the root's children after creation, and
                // UpdateEffect and SetColor drive them from this array.
                m_effectMeshes = m_effectRoot.GetComponentsInChildren<TextMesh>();
            }
        }
        else
        {
            m_effectMeshes = null;
        }
    }
}
