// Stand-in for UnityEngine's AssetBundle: a bundle file ".../NAME.unity3d" holds, as its main
// asset, the view NAME.view found under the Resources folder (see Resources.cs).
namespace UnityEngine
{
	public class AssetBundle : Object
	{
		private Object m_mainAsset;

		public static AssetBundle LoadFromFile(string path)
		{
			GameObject view = Resources.LoadBundleView(path);
			if (view == null)
				return null;
			AssetBundle bundle = new AssetBundle();
			bundle.name = path;
			bundle.m_mainAsset = view;
			return bundle;
		}

		public Object mainAsset
		{
			get { return m_mainAsset; }
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects && m_mainAsset != null)
				Engine.DestroyNow(m_mainAsset);
			m_mainAsset = null;
			m_destroyed = true;
		}
	}
}
