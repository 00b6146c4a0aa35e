// Stand-in for EZGUI's SpriteRoot, SpriteBase and AutoSpriteBase (the bases of its sprites and
// controls) and the sprite mesh they draw with: they keep their colour, size, camera and hidden
// state and draw nothing. A sprite's position is its centre.
using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void SpriteResizedDelegate(float newWidth, float newHeight, SpriteRoot sprite);

// The mesh a sprite draws with; here it only remembers whether it is hidden.
public class SpriteMesh
{
	private bool m_hidden;

	public void Hide(bool tf)
	{
		m_hidden = tf;
	}

	public bool IsHidden()
	{
		return m_hidden;
	}
}

public class SpriteRoot : MonoBehaviour
{
	public float width;
	public float height;
	public Color color = Color.white;
	public Camera RenderCamera;

	[NonSerialized]
	public SpriteMesh spriteMesh = new SpriteMesh();

	[NonSerialized]
	private List<SpriteResizedDelegate> m_resizedDelegates = new List<SpriteResizedDelegate>();

	public virtual void SetColor(Color c)
	{
		color = c;
	}

	public virtual void Hide(bool tf)
	{
		spriteMesh.Hide(tf);
	}

	public bool IsHidden()
	{
		return spriteMesh.IsHidden();
	}

	// The world position of the sprite's top-left corner.
	public Vector3 TopLeft
	{
		get { return transform.position + new Vector3(-width / 2f, height / 2f, 0f); }
	}

	public Vector3 GetCenterPoint()
	{
		return transform.position;
	}

	public void AddSpriteResizedDelegate(SpriteResizedDelegate del)
	{
		m_resizedDelegates.Add(del);
	}

	public void RemoveSpriteresizedDelegate(SpriteResizedDelegate del)
	{
		m_resizedDelegates.Remove(del);
	}

	// Tells the resized delegates that the sprite's look has changed (a new frame is shown).
	protected void SpriteResized()
	{
		foreach (SpriteResizedDelegate del in m_resizedDelegates.ToArray())
			del(width, height, this);
	}
}

public class SpriteBase : SpriteRoot
{
}

public class AutoSpriteBase : SpriteBase
{
}
