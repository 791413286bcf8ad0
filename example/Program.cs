// Plays the game's part: for each asset path given, one GameObject per target that DynamicAsset
// serves, two seconds of frames, then what each target shows; last, a Chartboost ad is asked for.
// Run it from a folder that holds Assets/Resources/.
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using TORVILOR;
using UnityEngine;
using UnityEngine.UI;

// Every DynamicAsset that Show makes is kept in assets, the only state shared by setup, the frames
// and the readout. Targets are read only after all four frames. Each object is destroyed right
// after its line is printed, so the status line comes after every destruction.
var assets = new List<DynamicAsset>();
foreach (var path in args)
{
    Show(path, "Image", go => go.AddComponent<Image>());
    Show(path, "SpriteRenderer", go => go.AddComponent<SpriteRenderer>());
    Show(path, "MeshRenderer", go => go.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material { name = "mesh" } });
    Show(path, "SkeletonRenderer", go =>
    {
        var atlas = ScriptableObject.CreateInstance<AtlasAsset>();
        // One array goes to both the renderer and the atlas, so the atlas material is also the
        // renderer's material.
        atlas.materials = go.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material { name = "atlas" } };
        var skeleton = go.AddComponent<SkeletonRenderer>();
        skeleton.SkeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        skeleton.SkeletonDataAsset.atlasAssets = new[] { atlas };
    });
    Show(path, "SetTextureScript", go => go.AddComponent<SetTextureScript>().materials = new[] { new Material { name = "script" } });
}

for (int frame = 0; frame < 4; frame++)
{
    EngineLoop.RunFrame(0.5f);
}

foreach (var asset in assets)
{
    // The skeleton arm must come before the plain MeshRenderer arm, which would otherwise match
    // first and print the atlas material itself. SingleOrDefault gives null, printed as nothing,
    // when no override was made.
    Console.WriteLine(asset.name + ": " + asset.target switch
    {
        Image image => Describe(image.sprite),
        SpriteRenderer renderer => Describe(renderer.sprite),
        MeshRenderer renderer when renderer.GetComponent<SkeletonRenderer>() is SkeletonRenderer skeleton =>
            "override " + Describe(skeleton.CustomMaterialOverride.Values.SingleOrDefault()),
        MeshRenderer renderer => Describe(renderer.sharedMaterials[0]),
        Material material => Describe(material),
        _ => "nothing",
    });
    UnityEngine.Object.Destroy(asset.gameObject);
}
Console.WriteLine(DynamicAssetManager.Instance.LogStatusInfo());
WJAdUtils.ShowChartboost(WJAdUtils.ChartboostLevel.LEVEL_RESUME);

void Show(string path, string target, Action<GameObject> addTarget)
{
    var go = new GameObject(target + " " + path);
    addTarget(go);
    var asset = go.AddComponent<DynamicAsset>();
    asset.assetData = ScriptableObject.CreateInstance<DynamicAssetData>();
    asset.assetData.path = path;
    // Add with no rect leaves a zero-size rect, which SpriteTests show makes the sprite cover the
    // whole texture.
    asset.assetData.Add(path);
    asset.spriteInfo = asset.assetData.RectAt(0);
    asset.autoLoad = true;
    assets.Add(asset);
}

// Recurses from a sprite to its texture and from a material to its _MainTex texture; null or any
// other type gives nothing.
string Describe(object shown) => shown switch
{
    Sprite sprite => "sprite " + sprite.rect + " of " + Describe(sprite.texture),
    Material material => "material " + material.name + " with " + Describe(material.GetTexture("_MainTex")),
    Texture texture => "texture " + texture.name + " " + texture.width + "x" + texture.height,
    _ => "nothing",
};
