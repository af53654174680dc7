// Stand-in for NGUI's widgets (UIRect, UIWidget, UIBasicSprite, UISprite, UILabel, UITexture, UI2DSprite), its
// atlas and font assets (UIAtlas, UISpriteData, UIFont) and BetterList: they hold their state; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	protected virtual void Awake() { }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;
	protected bool mChanged = true;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	// Sizes come from the art, which the placeholders do not have, so the size stays as it is.
	public virtual void MakePixelPerfect() { }

	public virtual void MarkAsChanged()
	{
		mChanged = true;
	}

	// Geometry is never built here; subclasses that add vertices still call this.
	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }
}

public abstract class UIBasicSprite : UIWidget
{
	protected bool mApplyGradient;
	protected Color mGradientTop = Color.white;
	protected Color mGradientBottom = Color.white;
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName = "";
}

public class UILabel : UIWidget
{
	public enum Effect { None, Outline }
	public enum Overflow { ShrinkContent, ResizeFreely }

	public string text = "";
	public UIFont bitmapFont;
	public int fontSize = 16;
	public Effect effectStyle;
	public Color effectColor = Color.black;
	public Overflow overflowMethod;
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMaterial;

	public virtual Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	public virtual Material material
	{
		get { return mMaterial; }
		set { mMaterial = value; }
	}
}

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D;
}

// One named sprite of an atlas.
public class UISpriteData
{
	public string name = "";
}

// A sprite atlas asset: a blank placeholder by name unless someone lists sprites in it.
public class UIAtlas : UnityEngine.Object
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
	public Material spriteMaterial;
}

// A bitmap font asset: a blank placeholder by name.
public class UIFont : UnityEngine.Object
{
}

// The growable buffer NGUI fills geometry into.
public class BetterList<T>
{
	readonly List<T> items = new List<T>();

	public void Add(T item)
	{
		items.Add(item);
	}
}
