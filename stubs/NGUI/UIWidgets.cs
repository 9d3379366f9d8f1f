// Stand-in for the NGUI UI library: widgets (labels, sprites, textures), panels and text input, kept as plain state (no drawing).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	// The size only matters for drawing, and nothing is drawn.
	public void SetDimensions(int w, int h)
	{
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public UIAtlas atlas = new UIAtlas();
}

// The atlas's art is blank placeholders: each sprite is 100x100.
public class UIAtlas
{
	public UISpriteData GetSprite(string name)
	{
		return new UISpriteData();
	}
}

public class UISpriteData
{
	public int width = 100;
	public int height = 100;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Material material;
}

public class UIPanel : MonoBehaviour
{
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}
}
