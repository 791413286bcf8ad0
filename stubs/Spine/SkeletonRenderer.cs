// Stand-in for the Spine runtime's SkeletonRenderer and its data assets, with the members this
// project's scripts use. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset SkeletonDataAsset;
        public Dictionary<Material, Material> CustomMaterialOverride { get; } = new Dictionary<Material, Material>();
    }

    public class SkeletonDataAsset : ScriptableObject
    {
        public AtlasAsset[] atlasAssets;
    }

    public class AtlasAsset : ScriptableObject
    {
        public Material[] materials;
    }
}
