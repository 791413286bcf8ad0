/*
 * Describes one sprite region of a texture, serialized with its name, rect, pivot, border and
 * guid, and builds a Unity sprite from it on demand.
 */
using UnityEngine;

[System.Serializable]
public class SpriteInfo
{
	[SerializeField] public string name;

	[SerializeField] public Rect rect;

	[SerializeField] public Vector2 pivot = new Vector2(0.5f, 0.5f);

	[SerializeField] public Vector4 border = Vector4.zero;

	[SerializeField] public string textureGUID;

	[System.NonSerialized] public string originalName;

	[System.NonSerialized] public SpriteAlignment alignment = SpriteAlignment.Center;

	[System.NonSerialized] public Sprite sprite;

	[System.NonSerialized] public Texture2D texture;

	[System.NonSerialized] public bool isDirty = false;


	public Sprite CreateSprite(Texture2D texture,bool forceReload=false)
	{
		// The cached sprite is reused unless isDirty or forceReload is set, even when a different
		// texture is passed.
		if (sprite != null && !isDirty && !forceReload)
			return sprite;
		
		Rect rect = this.rect;
		this.isDirty = false;

		if (rect.width == 0f || rect.height == 0f)
		{
			rect.width = texture.width;
			rect.height = texture.height;
		}
		
		// Clamping keeps the rect inside the texture: (-10, 0, 50, 50) on a 32×32 texture becomes
		// (0, 0, 32, 32).
		rect.xMin = Mathf.Max(0, rect.xMin);
		rect.xMax = Mathf.Min(texture.width, rect.xMax);
		rect.yMin = Mathf.Max(0, rect.yMin);
		rect.yMax = Mathf.Min(texture.height, rect.yMax);
		
		sprite = Sprite.Create(texture, rect, pivot, 100f, 1u, SpriteMeshType.FullRect,border);
		sprite.name = name;
		return sprite;
	}
}
