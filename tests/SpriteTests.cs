/*
 * Exercises DynamicAssetData's name search, entry replacement and sprite cache, and SpriteInfo's
 * rect clamping and rebuild rules. The textures used are blank and have only a size.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SpriteTests
{
    static Texture2D Texture(int width, int height) => new Texture2D(width, height, TextureFormat.RGBA32, false);

    [Fact]
    public void AtlasSearchTakesAnExactNameAloneElseEveryWord()
    {
        var data = ScriptableObject.CreateInstance<DynamicAssetData>();
        data.Add("RedBtn_big");
        data.Add("RedBtn");
        data.Add("BlueBtn");
        Assert.Equal(3, data.Count);
        // The query matches RedBtn exactly, regardless of case, so only it is returned. With no
        // exact match, "btn red" returns each name holding both words, in the order added.
        Assert.Equal(new[] { "RedBtn" }, data.GetListOfSprites("redbtn").Select(s => s.name));
        Assert.Equal(new[] { "RedBtn_big", "RedBtn" }, data.GetListOfSprites("btn red").Select(s => s.name));
        Assert.Null(data.RectAt(3));
    }

    [Fact]
    public void AtlasAddKeepsTheGuidAndGetSpriteIsCachedByName()
    {
        var data = ScriptableObject.CreateInstance<DynamicAssetData>();
        data.Add("icon", new Rect(0, 0, 8, 8), "first");
        // Adding an existing name replaces the rect but keeps the first GUID, so the count stays
        // 1.
        data.Add("icon", new Rect(1, 2, 4, 4), "second");
        var info = data.RectAt(0);
        Assert.Equal(1, data.Count);
        Assert.Equal("first", info.textureGUID);
        Assert.Equal(new Rect(1, 2, 4, 4), info.rect);

        var texture = Texture(16, 16);
        var sprite = data.GetSprite("icon", texture);
        Assert.Same(texture, sprite.texture);
        Assert.Equal(info.rect, sprite.rect);
        // Sprites are cached by name, so a later texture is ignored by either lookup.
        Assert.Same(sprite, data.GetSprite("icon", Texture(32, 32)));
        Assert.Same(sprite, data.GetSprite(info, Texture(32, 32)));
        Assert.Null(data.GetSprite("none", texture));

        data.Remove(info);
        Assert.Equal(0, data.Count);
    }

    [Fact]
    public void SpriteRectIsClampedToTheTexture()
    {
        var info = new SpriteInfo { rect = new Rect(200, 0, 100, 64) };
        Assert.Equal(new Rect(200, 0, 56, 64), info.CreateSprite(Texture(256, 64)).rect);
    }

    [Fact]
    public void ZeroSizeTakesTheWholeTextureAndTheSpriteIsKeptUntilDirtyOrForced()
    {
        var info = new SpriteInfo { name = "whole" };
        var sprite = info.CreateSprite(Texture(32, 16));
        Assert.Equal(new Rect(0, 0, 32, 16), sprite.rect);
        Assert.Equal("whole", sprite.name);

        var other = Texture(8, 8);
        Assert.Same(sprite, info.CreateSprite(other));
        info.isDirty = true;
        Assert.Same(other, info.CreateSprite(other).texture);
        // The rebuild cleared isDirty, so a new texture is ignored again until the force argument
        // is true.
        Assert.Same(other, info.CreateSprite(Texture(8, 8)).texture);
        Assert.NotSame(other, info.CreateSprite(Texture(8, 8), true).texture);
    }
}
