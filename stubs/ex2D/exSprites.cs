// Stand-in for the ex2D 2D sprite library: sprite components that keep their colour, offset and scale (no drawing).
using UnityEngine;

public class exSpriteBase : MonoBehaviour
{
	public Color color = Color.white;
}

public class exSprite : exSpriteBase
{
	public Vector2 offset;

	// Applies pending changes to the mesh; with nothing drawn there is nothing to apply.
	public void Commit()
	{
	}
}

public class exSpriteBorder : exSpriteBase
{
	public Vector2 scale = Vector2.one;
}

public class exSpriteFont : exSpriteBase
{
}
