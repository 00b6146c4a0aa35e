using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On a car: the materials (arMaterials) whose shader takes the track's light map as _LightTex,
/// from the ShaderLightMapData object named listenForGameObjectNamed.
/// </summary>
public class ShaderLightMapProjection : MonoBehaviour
{
	public string listenForGameObjectNamed = string.Empty;
	public List<Material> arMaterials = new List<Material>();

	public void SetLightMap( Texture lightMap )
	{
		for( int i = 0; i < arMaterials.Count; ++i )
		{
			if( arMaterials[ i ] != null )
			{
				arMaterials[ i ].SetTexture( "_LightTex", lightMap );
			}
		}
	}
}
