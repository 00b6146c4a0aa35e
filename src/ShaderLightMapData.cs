using UnityEngine;

/// <summary>
/// The track's light map, on a scene object ("_Script_LMw"). NotifyGameObjectListeners gives it to
/// every ShaderLightMapProjection that listens for this object's name.
/// </summary>
public class ShaderLightMapData : MonoBehaviour
{
	public Texture lightMap;

	public void NotifyGameObjectListeners()
	{
		foreach( ShaderLightMapProjection listener in FindObjectsOfType( typeof( ShaderLightMapProjection ) ) )
		{
			if( listener.listenForGameObjectNamed == gameObject.name )
			{
				listener.SetLightMap( lightMap );
			}
		}
	}
}
