/*
 * Drives DynamicAsset through the engine frame loop and checks what each kind of target shows,
 * when textures are shared and destroyed, and the manager's timed status log. Show adds a
 * DynamicAsset whose fresh data names the path and whose SpriteInfo has the given rect, but it
 * puts no sprite entry in the data.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DynamicAssetTests
{
    static DynamicAsset Show(GameObject go, string path, Rect rect = default)
    {
        var asset = go.AddComponent<DynamicAsset>();
        asset.assetData = ScriptableObject.CreateInstance<DynamicAssetData>();
        asset.assetData.path = path;
        asset.spriteInfo = new SpriteInfo { rect = rect };
        asset.autoLoad = true;
        return asset;
    }

    [Fact]
    public void EachTargetShowsTheTextureAndDestroyingTheUsersReleasesIt()
    {
        var image = new GameObject("image").AddComponent<Image>();
        var imageAsset = Show(image.gameObject, "tex/red", new Rect(200, 0, 100, 64));
        var spriteRenderer = new GameObject("sprite").AddComponent<SpriteRenderer>();
        Show(spriteRenderer.gameObject, "tex/red", new Rect(200, 0, 100, 64));
        var meshMaterial = new Material();
        var mesh = new GameObject("mesh").AddComponent<MeshRenderer>();
        mesh.sharedMaterials = new[] { meshMaterial };
        // nameId picks the material property to fill; the check below expects the texture under
        // _DetailTex.
        Show(mesh.gameObject, "tex/red").nameId = "_DetailTex";
        var atlas = new Material { name = "atlas" };
        var spine = new GameObject("spine");
        // The atlas material is on the MeshRenderer and in the skeleton's atlas asset; it is
        // expected to stay untouched while a clone carries the texture.
        spine.AddComponent<MeshRenderer>().sharedMaterials = new[] { atlas };
        var skeleton = spine.AddComponent<SkeletonRenderer>();
        skeleton.SkeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        skeleton.SkeletonDataAsset.atlasAssets = new[] { ScriptableObject.CreateInstance<AtlasAsset>() };
        skeleton.SkeletonDataAsset.atlasAssets[0].materials = new[] { atlas };
        Show(spine, "tex/red");
        var oldTexture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
        var scriptMaterial = new Material();
        scriptMaterial.SetTexture("_MainTex", oldTexture);
        var script = new GameObject("script").AddComponent<SetTextureScript>();
        script.materials = new[] { scriptMaterial };
        Show(script.gameObject, "tex/red");

        EngineLoop.RunFrame(0.5f);
        // An override already exists after one frame. After the second frame, that first copy is
        // expected to be destroyed and a new one to take its place.
        var firstCopy = skeleton.CustomMaterialOverride[atlas];
        EngineLoop.RunFrame(0.5f);
        var texture = imageAsset.mainTexture;
        Assert.Equal((256, 128), (texture.width, texture.height));
        Assert.Same(texture, image.sprite.texture);
        // x 200 plus width 100 is 300, past the 256-pixel-wide texture, so the sprite is clamped
        // to width 56.
        Assert.Equal(new Rect(200, 0, 56, 64), image.sprite.rect);
        Assert.Same(texture, spriteRenderer.sprite.texture);
        Assert.Equal(new Rect(200, 0, 56, 64), spriteRenderer.sprite.rect);
        Assert.Same(texture, meshMaterial.GetTexture("_DetailTex"));
        var copy = skeleton.CustomMaterialOverride[atlas];
        Assert.Equal("atlas(Clone)", copy.name);
        Assert.Same(texture, copy.mainTexture);
        Assert.Null(atlas.mainTexture);
        Assert.False(firstCopy);
        Assert.Same(texture, scriptMaterial.mainTexture);

        // After all five users are destroyed, the shared texture is expected to be destroyed and
        // the script's old texture restored.
        foreach (var go in new[] { image.gameObject, spriteRenderer.gameObject, mesh.gameObject, spine, script.gameObject })
            Object.Destroy(go);
        Assert.Same(oldTexture, scriptMaterial.mainTexture);
        Assert.False(texture);
    }

    [Fact]
    public void ReloadsHoldOneReferenceAndAPathChangeReleasesTheOldOne()
    {
        var image = new GameObject("image").AddComponent<Image>();
        var asset = Show(image.gameObject, "tex/green");
        EngineLoop.RunFrame(0.5f);
        EngineLoop.RunFrame(0.5f);
        var small = asset.mainTexture;
        Assert.Equal(48, small.width);

        // The path change is picked up within one frame with no other call. The green texture is
        // expected to be destroyed, as this asset held its only reference.
        asset.assetData.path = "tex/blue";
        EngineLoop.RunFrame(0.5f);
        Assert.False(small);
        var blue = asset.mainTexture;
        Object.Destroy(image.gameObject);
        Assert.False(blue);
    }

    [Fact]
    public void EmptyPathAndMissingAssetShowWhiteAndBytesPathChangesNothing()
    {
        var logs = Logs.Capture();
        var empty = new GameObject("empty").AddComponent<Image>();
        Show(empty.gameObject, "").assetData.name = "emptyData";
        var bytes = new GameObject("bytes").AddComponent<Image>();
        // Unlike the empty path, which logs and shows the white texture, a bare ".bytes" path is
        // expected to leave the image with no sprite at all.
        Show(bytes.gameObject, ".bytes");
        var missing = new GameObject("missing").AddComponent<Image>();
        Show(missing.gameObject, "tex/missing");

        EngineLoop.RunFrame(0.5f);
        Assert.Contains("Missing Path: emptyData", logs);
        Assert.Same(Texture2D.whiteTexture, empty.sprite.texture);
        Assert.Null(bytes.sprite);
        Assert.Contains("Load Faild:tex/missing\n", logs);
        Assert.Same(Texture2D.whiteTexture, missing.sprite.texture);
        foreach (var image in new[] { empty, bytes, missing })
            Object.Destroy(image.gameObject);
    }

    [Fact]
    public void ManagerLogsItsStatusOnceASecondWhileEnabled()
    {
        var manager = DynamicAssetManager.Instance;
        // Capture starts after the singleton exists, so anything logged while creating it is not
        // counted; the manager may already exist from an earlier test.
        var logs = Logs.Capture();
        for (int i = 0; i < 4; i++)
            EngineLoop.RunFrame(0.5f);
        // Four half-second frames make two seconds, so two status logs mean one per second.
        Assert.Equal(2, logs.Count(log => log.Contains("Total Textures: ")));

        manager.enabled = false;
        for (int i = 0; i < 4; i++)
            EngineLoop.RunFrame(0.5f);
        manager.enabled = true;
        Assert.Equal(2, logs.Count(log => log.Contains("Total Textures: ")));
    }
}
