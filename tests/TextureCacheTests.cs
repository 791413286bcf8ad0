/*
 * Checks DynamicAssetManager's reference-counted texture cache directly. It covers one texture per
 * path and writable flag, destruction at the last release, paths with their extension dropped,
 * failure logs and the shared transparent sprite.
 */
using UnityEngine;
using Xunit;

public class TextureCacheTests
{
    [Fact]
    public void OneCountedTexturePerPathAndFlagUntilTheLastRelease()
    {
        var logs = Logs.Capture();
        var manager = DynamicAssetManager.Instance;
        var texture = manager.GetTexture("tex/blue", false, "first");
        Assert.Same(texture, manager.GetTexture("tex/blue", false, "second"));
        Assert.Equal((160, 96), (texture.width, texture.height));
        // Two gets of the same key show as two references in the status text.
        Assert.Contains("References: 2 << <color=cyan>tex/blue</color> writable: False", manager.LogStatusInfo());
        var writable = manager.GetTexture("tex/blue", true);
        Assert.NotSame(texture, writable);

        manager.RemoveTexture("tex/blue", false);
        // The first release leaves one reference, so the texture lives. The second destroys it,
        // while the writable copy, a separate key, survives.
        Assert.True(texture);
        manager.RemoveTexture("tex/blue", false);
        Assert.False(texture);
        Assert.True(writable);
        var reloaded = manager.GetTexture("tex/blue", false);
        Assert.True(reloaded);
        Assert.NotSame(texture, reloaded);
        manager.RemoveTexture("tex/blue", false);
        manager.RemoveTexture("tex/blue", true);

        manager.RemoveTexture("tex/unknown", false);
        // Releasing a key that was never loaded logs the path and flag joined by an underscore.
        Assert.Contains("not find: tex/unknown_False", logs);
    }

    [Fact]
    public void PathExtensionIsDroppedAndAMissingAssetGivesNull()
    {
        var logs = Logs.Capture();
        var manager = DynamicAssetManager.Instance;
        // The .bytes extension is dropped, so this loads the same 256-wide tex/red texture as the
        // plain path.
        Assert.Equal(256, manager.GetTexture("tex/red.bytes", false).width);
        manager.RemoveTexture("tex/red.bytes", false);

        Assert.Null(manager.GetTexture("tex/missing", false));
        Assert.Contains("Load Faild:tex/missing\n", logs);
    }

    [Fact]
    public void TransparentSpriteIsMadeOnce()
    {
        var sprite = DynamicAssetManager.transparentSprite;
        Assert.Same(sprite, DynamicAssetManager.transparentSprite);
        Assert.Equal("transparentSprite", sprite.name);
        Assert.Equal(new Rect(0, 0, 2, 2), sprite.rect);
    }
}
