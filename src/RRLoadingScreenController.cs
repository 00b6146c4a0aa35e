/*
 * Shows a loading screen that survives scene loads and rotates through five prefab variants,
 * remembering the last one in player prefs. Awake picks the next index and loads the prefab from
 * Resources, streaming assets or a local asset bundle, depending on the configured loader type.
 * Each loader path finds the title, tips and logo children, saves the index, scales the prefab to
 * the screen ratio and then calls Initialize. Initialize shows a random tip and starts the
 * animated dots on the title.
 */
using UnityEngine;
using System.Collections;
using RRPlugin;

public class RRLoadingScreenController : MonoBehaviour {
	private SpriteText m_titleText;
	private SpriteText m_tipsText;
	private GameObject logoGO;
	
	private static int TOTAL_LOADER = 5;
	private static int TOTAL_TIPS = 12;
	
	protected GameObject prefabGO;
	
	private WWW www;
	private bool isInit;
	private int dotCount;
	
	public RRLoadingScreenController () {
	}
	
	private void Awake() {
		DontDestroyOnLoad(gameObject);
		
		int index = PlayerPrefsExt.GetInt(CONST.KEY_LOADING_INDEX, 0);
		// Advances the stored index and wraps it at TOTAL_LOADER, so a stored 4 gives (4+1)%5 = 0,
		// and a first run with the default 0 shows variant 1.
		index = (index+1) % TOTAL_LOADER;
		
		switch (CONST.UI_LOADER_TYPE) {
			case eUIResourceLoader.ResourcesDirectory:
				CreateFromResources(index);
				break;
			case eUIResourceLoader.StreamingDirectory:
				StartCoroutine(CreateFromStreaming(index));
				break;
			case eUIResourceLoader.LocalAssetBundleDirectory:
				CreateFromLocalAssetBundle(index);
				break;
		}
	}
	
	private void OnScreenResize() {
		CONST.RefreshScreenRatio();
		
		// In the streaming path, prefabGO stays null until the download finishes, so a resize
		// before then only refreshes the ratios.
		if (prefabGO != null && prefabGO.transform != null) {
			prefabGO.transform.localScale = new Vector3( CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1f );
		}
	}
	
	protected void CreateFromResources(int index) {
		string prefab = CONST.UI_PREFAB_BASE_RESOURCES_PATH + "LOADING_SCREEN_" + index + "_" + CONST.GetResolutionText() + GAME_SETTINGS.PrefabLanguageSuffix;
		prefabGO = Instantiate(Resources.Load(prefab)) as GameObject;
		prefabGO.transform.parent = transform;
		m_titleText = prefabGO.transform.FindChild("UIDecorationLayer/UITopBar/UITitle").gameObject.GetComponent<SpriteText>();
		m_tipsText = prefabGO.transform.FindChild("UIDecorationLayer/UIBotBar/UITipsVALUE").gameObject.GetComponent<SpriteText>();
		logoGO = prefabGO.transform.FindChild("UIDecorationLayer/LOGO").gameObject;
		
		// The index is saved only after the prefab has been instantiated and its children found,
		// so a failed load does not advance the rotation.
		PlayerPrefsExt.SetInt(CONST.KEY_LOADING_INDEX, index);
		
		prefabGO.transform.localScale = new Vector3( CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1f );
		Initialize();
	}
	
	protected void CreateFromLocalAssetBundle(int index) {
		string file = CONST.UI_PREFAB_BASE_LOCAL_PATH + "LOADING_SCREEN_" + index + "_" + CONST.GetResolutionText() + GAME_SETTINGS.PrefabLanguageSuffix;
		string fileUnity3d = file + ".unity3d";
		
		var assetBundle = AssetBundle.LoadFromFile(fileUnity3d);
		prefabGO = Instantiate(assetBundle.mainAsset) as GameObject;
		
		// Unload(false) releases the bundle but keeps the already instantiated copy alive.
		assetBundle.Unload(false);
		
		prefabGO.transform.parent = transform;
		m_titleText = prefabGO.transform.FindChild("UIDecorationLayer/UITopBar/UITitle").gameObject.GetComponent<SpriteText>();
		m_tipsText = prefabGO.transform.FindChild("UIDecorationLayer/UIBotBar/UITipsVALUE").gameObject.GetComponent<SpriteText>();
		logoGO = prefabGO.transform.FindChild("UIDecorationLayer/LOGO").gameObject;
		
		PlayerPrefsExt.SetInt(CONST.KEY_LOADING_INDEX, index);
		
		prefabGO.transform.localScale = new Vector3( CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1f );
		Initialize();
	}
	
	protected IEnumerator CreateFromStreaming(int index) {
		string assetPath = CONST.UI_PREFAB_BASE_STREAMING_PATH + "LOADING_SCREEN_" + index + "_" + CONST.GetResolutionText() + GAME_SETTINGS.PrefabLanguageSuffix;
		string file = assetPath + ".unity3d";
		
		www = new WWW(file);
		// Suspends the coroutine until the download completes, so Initialize runs on a later frame
		// than Awake.
		yield return www;
		
		prefabGO = Instantiate(www.assetBundle.mainAsset) as GameObject;
		prefabGO.transform.parent = transform;
		
		www.assetBundle.Unload(false);
		
		www.Dispose();
		www = null;
		
		// initialize content
		m_titleText = prefabGO.transform.FindChild("UIDecorationLayer/UITopBar/UITitle").gameObject.GetComponent<SpriteText>();
		m_tipsText = prefabGO.transform.FindChild("UIDecorationLayer/UIBotBar/UITipsVALUE").gameObject.GetComponent<SpriteText>();
		logoGO = prefabGO.transform.FindChild("UIDecorationLayer/LOGO").gameObject;
		
		PlayerPrefsExt.SetInt(CONST.KEY_LOADING_INDEX, index);
		
		prefabGO.transform.localScale = new Vector3( CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1f );
		Initialize();
	}
	
	private void Initialize () {
		// Initialize is called from every loader path, and this flag keeps the tip choice and the
		// repeating invoke from being set up twice.
		if (isInit) {
			return;
		}
		
		Random.seed = Time.frameCount;
		// The int overload excludes the upper bound, so this picks tips_text0 through tips_text11.
		int i = Random.Range (0, TOTAL_TIPS);
		
		m_tipsText.Text = Language.Get("tips_text" + i).ToUpper();
		m_titleText.Text = Language.Get("loading_loading").ToUpper();
		
		// Calls SimulateLoader at once and then every 0.25 seconds, replacing the title set just
		// above.
		InvokeRepeating("SimulateLoader", 0f, 0.25f);
		isInit = true;
		
		if (RRPlugins.GetInstance().MediationController.IsImplemented()) {
			// DontRequireReceiver lets these messages pass silently when no component handles
			// Hide.
			m_titleText.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
			logoGO.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void Start () {
	}
	
	private void SimulateLoader() {
		string dot = string.Empty;
		// dotCount runs 0, 1, 2, 3 and is then reset to 0 and incremented to 1, so the suffixes go
		// "", ".", "..", "...", ".", and so on.
		switch (dotCount) {
			case 1:
				dot += ".";
				break;
			case 2:
				dot += "..";
				break;
			case 3:
				dot += "...";
				dotCount = 0;
				break;
		}
		m_titleText.Text = Language.Get("loading_loading") + dot;
		dotCount ++;
	}
}
