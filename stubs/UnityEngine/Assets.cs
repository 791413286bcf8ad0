// Stand-in for the Unity engine's textures, sprites, materials, renderers and Resources loading,
// with the members this project's scripts use. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageSharp;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4 }
    public enum SpriteMeshType { FullRect }
    public enum SpriteAlignment { Center }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public static Texture2D whiteTexture { get; } = new Texture2D(4, 4, TextureFormat.RGBA32, false) { name = "whiteTexture" };

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        // Decodes PNG or JPEG and takes its size; on bad data it returns false and the size stays.
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            try
            {
                var image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
                width = image.Width;
                height = image.Height;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        // No pixels are kept or uploaded: nothing here draws.
        public void SetPixels32(Color32[] colors) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public Vector4 border { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude,
            SpriteMeshType meshType, Vector4 border = default) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, border = border };
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
    }

    public class Material : Object
    {
        private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Texture mainTexture => GetTexture("_MainTex");

        public Texture GetTexture(string name) => textures.TryGetValue(name, out var texture) ? texture : null;

        public void SetTexture(string name, Texture value) => textures[name] = value;

        // A copy gets textures of its own.
        protected override Object Clone()
        {
            var copy = (Material)base.Clone();
            copy.textures = new Dictionary<string, Texture>(textures);
            return copy;
        }
    }

    public class MaterialPropertyBlock
    {
    }

    public class Renderer : Component
    {
        /// <summary>
        /// A plain field in this stub, so writes to its elements change the renderer, whereas
        /// Unity's sharedMaterials returns a copy of the array each time.
        /// </summary>
        public Material[] sharedMaterials;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public static class Resources
    {
        // Reads Assets/Resources/<path>.<any extension>; null when there is none.
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(Application.dataPath, "Resources", path);
            var folder = Path.GetDirectoryName(file);
            var found = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(file) + ".*").FirstOrDefault() : null;
            // Only a TextAsset is ever built here, so asking for any other type gives null,
            // whereas Unity returns the imported asset of that type, such as a Texture2D.
            return found == null ? null : new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(found) } as T;
        }
    }
}
