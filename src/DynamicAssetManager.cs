/*
 * Loads textures from raw image bytes and shares them by reference count, keyed by path and
 * writability. GetTexture returns the cached texture and adds a reference, or decodes the file
 * into a new Texture2D. RemoveTexture drops a reference, and the TextureInfo count setter destroys
 * the texture at zero while the entry stays in the dictionary for reuse. While the singleton is
 * enabled and active, a coroutine started in Init logs a cache summary every second.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using AssetBundleBrowser.AssetBundlePacker;
using TORVILOR;
using UnityEngine.Profiling;


public class DynamicAssetManager : MonoSingleton<DynamicAssetManager>
{
    private IEnumerator CheckReference()
    {
        while (enabled && gameObject.activeSelf)
        {
            Debug.Log(Instance.LogStatusInfo());
            yield return OneSecond;
        }
    }
    private static readonly YieldInstruction OneSecond = new WaitForSeconds(1);
    /// <summary>
    /// Lists each cached entry whose texture is still alive, then a title line with their count,
    /// their summed runtime size and the total allocated memory, both sizes in megabytes.
    /// </summary>
    public string LogStatusInfo()
    {
        var builder = new System.Text.StringBuilder();

        string texTitle = "Total Textures: {0}  <color=red>Memories: {1:F1}MB/{2:F1}MB</color>\n";
        string texFormat = "References: {0} << <color=cyan>{1}</color> writable: {2}   GO: <color=green>{3}</color>\n";
        int texCount = 0;
        long texMemories = 0;
        foreach (var info in mCached.Values)
        {
            if (info.texture)
            {
                long size = Profiler.GetRuntimeMemorySizeLong(info.texture);
                texMemories += size;
                texCount++;
                builder.AppendFormat(texFormat, info.count, info.path, info.writeable, info.gameObjectName);
            }
        }

        float totalMems = Profiler.GetTotalAllocatedMemoryLong() / 1024f / 1024f;
        builder.AppendFormat(texTitle, texCount, texMemories / 1024f / 1024f, totalMems);
        return builder.ToString();
    }
    protected override void Init()
    {
        base.Init();
        StartCoroutine(CheckReference());
    }


    public class TextureInfo
    {
        private int _count;
        public Texture2D texture;
        public bool writeable;
        public string path;
        public string gameObjectName;

        public int count
        {
            get { return _count; }
            set
            {
                _count = value;
                // The count never goes below zero, and every set that lands on zero, repeated ones
                // included, calls Destroy on the texture.
                if (_count < 0) _count = 0;

                if (_count == 0)
                {
                    Destroy(texture);
                }
            }
        }
    }

    private DynamicAssetManager mInstance;

    private Dictionary<string, TextureInfo> mCached = new Dictionary<string, TextureInfo>();

    private static Sprite m_TransparentSprite = null;
    /// <summary>
    /// Default transparent sprite to use if you want to get an atlas element that doesn't exist.
    /// </summary>

    static public Sprite transparentSprite
    {
        get
        {
            if (m_TransparentSprite == null)
            {
                // Built once on first use: a 2×2 texture of white pixels with zero alpha, given a
                // zero pivot and excluded from saving in the editor and in builds.
                Texture2D tex = new Texture2D(2, 2, TextureFormat.RGBA32, false);
                tex.hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild;
                Color32 clear = new Color32(255, 255, 255, 0);
                tex.SetPixels32(new Color32[] { clear, clear, clear, clear });
                tex.Apply();
                m_TransparentSprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), Vector2.zero* 0.5f, 100.0f, 0, SpriteMeshType.FullRect);
                m_TransparentSprite.hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild;
                m_TransparentSprite.name = "transparentSprite";
            }
            return m_TransparentSprite;
        }
    }
    public Texture2D GetTexture(string path, bool textureWritable, string name = "")
    {
        try
        {
            TextureInfo info = null;

            // A bool prints as True or False, so "ui/bg" loaded writable has the key "ui/bg_True".
            string key = path + "_" + textureWritable;
            if (mCached.ContainsKey(key))
            {
                info = mCached[key];
                // A destroyed texture compares equal to null in Unity, so an entry whose count
                // fell to zero is reloaded into the same TextureInfo, and its count goes from 0 to
                // 1.
                if (info.texture != null)
                {
                    info.count++;
                    return info.texture;
                }
            }
            if (info == null)
            {
                info = new TextureInfo
                {
                    writeable = textureWritable,
                    path = path,
                    gameObjectName = name
                };
               
            }
            TextAsset ta = ResourcesManager.Load<TextAsset>(path, false);
            byte[] fileData = ta.bytes;
            info.texture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
            info.texture.name = path.Split('/').Last();
            // LoadImage resizes the 2×2 placeholder to the decoded image, and when the texture is
            // not writable it marks it non-readable, dropping its CPU-side copy.
            info.texture.LoadImage(fileData, !textureWritable);
            info.count++;
            mCached[key] = info;
            return info.texture;
        }
        catch (Exception)
        {
            // Any exception during the load is logged and null is returned.
            Debug.LogError("Load Faild:" + path +"\n");

        }
        return null;
        
    }
    public void RemoveTexture(string path, bool textureWritable)
    {
        string key = path + "_" + textureWritable;
        // An unknown key is only logged, and nothing is created.
        if (mCached.ContainsKey(key))
        {
            mCached[key].count--;
        }
        else
        {
            Debug.LogError("not find: " + key);
        }
    }

}
