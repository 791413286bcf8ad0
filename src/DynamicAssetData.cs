/*
 * Stores an image path with a list of SpriteInfo regions on that image, and builds and caches
 * Unity sprites from them. GetListOfSprites searches the list by name. GetSprite creates a sprite
 * per name on first request and keeps it in a dictionary that is not serialized, so it starts
 * empty after each load of the asset. Add and Remove edit the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DynamicAssetData : ScriptableObject
{
    [SerializeField] public String path;
    [SerializeField] public List<SpriteInfo> sprites;

    [NonSerialized] private Dictionary<string, Sprite> mSpriteDict;

    public int Count
    {
        get
        {
            if (sprites != null) return sprites.Count;
            return 0;
        }
    }

    public List<SpriteInfo> GetListOfSprites(string match)
    {
        // An empty or null match returns the list itself, not a copy.
        if (string.IsNullOrEmpty(match)) return sprites;

        var list = new List<SpriteInfo>();

        // First try to find exact match
        for (int i = 0, imax = this.sprites.Count; i < imax; ++i)
        {
            SpriteInfo sp = sprites[i];
            if (sp == null || string.IsNullOrEmpty(sp.name)) continue;

            // A case-insensitive exact name match returns a one-item list at once.
            if (string.Equals(match, sp.name, StringComparison.OrdinalIgnoreCase))
            {
                list.Add(sp);
                return list;
            }
        }

        // No exact match found? Split up the search into space-separated components.
        match = match.ToLower();
        var split = match.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

        for (int i = 0; i < split.Length; ++i)
            split[i] = split[i].ToLower();

        // Try to find all sprites where each of the keywords is present
        for (int i = 0, imax = sprites.Count; i < imax; ++i)
        {
            SpriteInfo sp = sprites[i];
            if (sp == null || string.IsNullOrEmpty(sp.name)) continue;

            var nameLower = sp.name.ToLower();
            var matchCount = 0;

            for (var j = 0; j < split.Length; j++)
                if (nameLower.Contains(split[j]))
                    matchCount++;

            if (matchCount == split.Length)
                list.Add(sp);
        }

        return list;
    }

    public UnityEngine.Sprite GetSprite(string spriteName, Texture2D texture)
    {
        if (mSpriteDict == null) mSpriteDict = new Dictionary<string, Sprite>();

        // Once a name is cached, its sprite is returned even if a different texture is passed.
        if (mSpriteDict.ContainsKey(spriteName))
        {
            return mSpriteDict[spriteName];
        }

        var spriteInfo = sprites.FirstOrDefault(t => t.name == spriteName);

        if (spriteInfo != null)
        {
            // The sprite uses 100 pixels per unit, extrude 1 and a full-rect mesh, and is also
            // stored on the SpriteInfo.
            spriteInfo.sprite = Sprite.Create(texture, spriteInfo.rect, spriteInfo.pivot,100f,1u, SpriteMeshType.FullRect,spriteInfo.border);
            spriteInfo.sprite.name = spriteName;
            mSpriteDict[spriteName] = spriteInfo.sprite;
            return spriteInfo.sprite;

        }

        return null;
    }
    public UnityEngine.Sprite GetSprite(SpriteInfo spriteInfo, Texture2D texture)
    {
        if (mSpriteDict == null) mSpriteDict = new Dictionary<string, Sprite>();

        if (mSpriteDict.ContainsKey(spriteInfo.name))
        {
            return mSpriteDict[spriteInfo.name];
        }


        if (spriteInfo != null)
        {
            spriteInfo.sprite = Sprite.Create(texture, spriteInfo.rect, spriteInfo.pivot, 100f, 1u, SpriteMeshType.FullRect, spriteInfo.border);
            spriteInfo.sprite.name = spriteInfo.name;
            mSpriteDict[spriteInfo.name] = spriteInfo.sprite;
            return spriteInfo.sprite;
        }
        return null;
    }

    public SpriteInfo RectAt(int index)
    {
        // Indexes outside the list give null instead of throwing.
        if (index < sprites.Count && index >= 0)
            return sprites[index];
        else return null;
    }

    public void Remove(SpriteInfo selected)
    {
        if (sprites.Contains(selected)) sprites.Remove(selected);
    }

    public void Add(string name, Rect rect = new Rect(), string guid = null)
    {
        if (sprites == null)
        {
            sprites = new List<SpriteInfo>();
        }

        // An existing entry with this name only has its rect replaced, and its guid is left as it
        // was. The default rect is all zeros, which SpriteInfo.CreateSprite reads as the whole
        // texture.
        var spriteInfo = sprites.FirstOrDefault(t => t.name == name);

        if (spriteInfo == null)
        {
            spriteInfo = new SpriteInfo
            {
                name = name,
                rect = rect,
                textureGUID = guid
            };

            sprites.Add(spriteInfo);
        }

        spriteInfo.rect = rect;
    }
}
