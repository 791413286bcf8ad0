/*
 * Puts a texture, loaded through DynamicAssetManager from the path in assetData, onto the display
 * found on this GameObject. A UI Image or SpriteRenderer gets a sprite built by spriteInfo. A
 * Spine SkeletonRenderer gets a material copy through CustomMaterialOverride. Any other
 * MeshRenderer has the texture set on its shared material, and otherwise a SetTextureScript
 * supplies the material. LoadTexture runs from Awake, and from every Update when autoLoad is set,
 * and because of ExecuteInEditMode it also runs in the editor. currentPath records the path this
 * component holds a reference for, which is released on the next load or in OnDestroy, in play
 * mode only.
 */
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;

[ExecuteInEditMode]
public class DynamicAsset : MonoBehaviour
{
    /// <summary>
    /// Supplies the path passed to the manager, and LoadTexture compares it with currentPath to
    /// decide whether a reload is needed.
    /// </summary>
    public DynamicAssetData assetData;
    public Texture2D mainTexture
    {
        get { return mTexture; }
    }
    /// <summary>
    /// When set, LoadTexture runs in Awake and again on every Update.
    /// </summary>
    public bool autoLoad;
    //重写贴图，加载大图到内存。
    public bool textureWriteEnable = false;
    /// <summary>
    /// The object the texture was last applied to; Revert acts only when this is a Material.
    /// </summary>
    public UnityEngine.Object target;
    public int materialIndex;
    //shader属性名字
    public string nameId = "_MainTex";
    public bool replaceMatTexture = false;
    public Material material = null;
    public bool restoreOnDisable = false;
    public Texture prevTex;
    public SpriteInfo spriteInfo;

    private Texture2D mTexture= null;
    private Image _Image;
    private Image mImage
    {
        get {
            if (_Image == null)
            {
                _Image = GetComponent<Image>();
            }
            return _Image; }
    }

    private SkeletonRenderer mSkeleton;
    private bool IsSpine {
        get {
            if (mSkeleton == null)
            {
                mSkeleton = GetComponent<SkeletonRenderer>();
            }
            return mSkeleton != null;
        }
    }

    private SpriteRenderer  _SpriteRender;
    private SpriteRenderer mSpriteRender
    {
        get
        {
            if (_SpriteRender == null)
            {
                _SpriteRender = GetComponent<SpriteRenderer>();
            }
            return _SpriteRender;
        }
    }

    private MeshRenderer _mMeshRenderer;
    private MeshRenderer mMeshRenderer {
        get
        {
            if (_mMeshRenderer == null)
            {
                _mMeshRenderer = GetComponent<MeshRenderer>();
            }
            return _mMeshRenderer;
        }
    }

    public string currentPath=null;
    /// <summary>
    /// The Spine material being overridden, found on the first Spine load and kept for later ones
    /// so the override key stays the same.
    /// </summary>
    private Material mOriginalMat;
    private MaterialPropertyBlock mMatBlock;

    void LoadImage()
    {
        if (assetData)
        {
            if (string.IsNullOrEmpty(assetData.path))
            {
                Debug.LogError("Missing Path: " + assetData.name, assetData);
                return;
            }
            // currentPath names the texture this component holds a reference to. The previous
            // load's reference is given back once the new one is taken, in play mode only, as in
            // OnDestroy.
            string heldPath = currentPath;
            mTexture= DynamicAssetManager.Instance.GetTexture(assetData.path, textureWriteEnable,name);
            // A failed load returns null, which clears currentPath.
            currentPath = mTexture ? assetData.path : null;
            if (Application.isPlaying && heldPath != null)
            {
                DynamicAssetManager.Instance.RemoveTexture(heldPath, textureWriteEnable);
            }
        }
    }


    public void LoadTexture(bool forceLoad = false)
    {
        // A path that is exactly ".bytes" leaves the component untouched.
        if (assetData != null && assetData.path == ".bytes")
        {
            return;
        }
        // The texture is requested again when the path changed, nothing usable is held, a reload
        // is forced, or the held texture is 64 pixels wide or less, which includes the white
        // fallback; with autoLoad such a texture is requested on every Update.
        if (assetData!=null)
        {
            //这里处理无图片显示错误的问题，用容错机制创建视图
            if (mTexture == Texture2D.whiteTexture || currentPath != assetData.path || !mTexture || forceLoad || mTexture.width <= 64)
            {
                LoadImage();
                // Null, or any texture 2 pixels wide (the size the manager creates before
                // decoding), is treated as failed and replaced by the white texture so something
                // still shows.
                if (!mTexture || mTexture.width == 2)
                {
                    mTexture = Texture2D.whiteTexture;
                }
            }

        }

        // The first display found is used, in the order Image, SpriteRenderer, MeshRenderer,
        // SetTextureScript; OnEnable picks target in the same order.
        if (mImage != null)
        {
            mImage.sprite = CreateSprite(forceLoad);
            target = mImage;
        }
        else if (mSpriteRender != null)
        {
            mSpriteRender.sprite = CreateSprite(forceLoad);
            target = mSpriteRender;
        }
        else if (mMeshRenderer != null)
        {
            target = mMeshRenderer;
            Material[] mats = mMeshRenderer.sharedMaterials;
            // Nothing more is done when the material at materialIndex already has this texture as
            // its main texture and it is at least 128 pixels wide.
            bool SkipWhenImageReference = mats != null && (materialIndex < mats.Length && mats[materialIndex] && mats[materialIndex].mainTexture == mTexture && mats[materialIndex].mainTexture.width >= 128);
            if (SkipWhenImageReference)
            {
                return;
            }
            
            if (IsSpine)
            {
                if (mOriginalMat == null)
                {
                    mOriginalMat = mMeshRenderer.sharedMaterials[materialIndex];
                }
                if (mOriginalMat == null)
                {
                    Debug.LogError(string.Format("material with index {0} could not be found.", materialIndex));
                    return;
                }
                // A name containing "(Clone)" marks an instance; the name without that suffix is
                // looked up in the first atlas asset's materials, so the override is keyed by the
                // source material when one is found.
                if (mOriginalMat.name.Contains("Clone")) {
                    var name = mOriginalMat.name.Replace("(Clone)", String.Empty);
                    var sourceMats = mSkeleton.SkeletonDataAsset.atlasAssets[0].materials;
                    var srcMat = sourceMats.FirstOrDefault(t => t.name == name);
                    if (srcMat != null)
                        mOriginalMat = srcMat;
                }

                // Each call makes a fresh copy of the original with the new texture under nameId.
                var newMat = UnityEngine.Object.Instantiate(mOriginalMat);
                newMat.SetTexture(nameId, mainTexture);
                // Add throws on an existing key, so any earlier override for this material is
                // dropped first, and the copy made for it destroyed.
                if (mSkeleton.CustomMaterialOverride.ContainsKey(mOriginalMat))
                {
                    UnityEngine.Object.DestroyImmediate(mSkeleton.CustomMaterialOverride[mOriginalMat]);
                    mSkeleton.CustomMaterialOverride.Remove(mOriginalMat);
                }
                mSkeleton.CustomMaterialOverride.Add(mOriginalMat, newMat);

            }
            else
            {
                // This changes the shared material itself, so every renderer using it shows the
                // new texture; prevTex is overwritten on each call.
                var mat = mMeshRenderer.sharedMaterials[materialIndex];
                prevTex = mat.GetTexture(nameId);
                mat.SetTexture(nameId, mainTexture);
            }
        }
        else
        {
            SetTextureScript t = GetComponent<SetTextureScript>();
            if (t)
            {
                Material m = t.GetMaterial(materialIndex);
                target = m;
                //目标材质
                if (target != null)
                {
                    // Only the first load keeps the original, so Revert does not restore a texture
                    // that an earlier load set.
                    if (prevTex == null)
                        prevTex = m.GetTexture(nameId);
                    //替换材质
                    m.SetTexture(nameId, mainTexture);
                }
            }
        }
    }

    /// <summary>
    /// Without spriteInfo this returns null, so the Image or SpriteRenderer is left with no sprite.
    /// </summary>
    Sprite CreateSprite( bool forceReload=false)
    {
        //默认图集创建，一张图一个sprite
        //实际上并不应该依赖于SpriteInfo
        if (spriteInfo == null)
        {
            return null;
        }
        return spriteInfo.CreateSprite(mTexture, forceReload);
    }


    private void Awake()
    {
        if (autoLoad)
        {
            LoadTexture();
        }
    }

    private void Start()
    {

    }
    /// <summary>
    /// Gives back one reference, in play mode only. If none is held, as when nothing was loaded or
    /// the load failed, currentPath is null and the manager logs a missing key.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (Application.isPlaying)
        {
            DynamicAssetManager.Instance.RemoveTexture(currentPath, textureWriteEnable);
        }
    }
    /// <summary>
    /// Resets target to the first display component present; when there is none, target keeps what
    /// the last load set.
    /// </summary>
    void OnEnable()
    {
        if (mImage!=null)
        {
            target = mImage;
        } else  if (mSpriteRender !=null)
        {
            target = mSpriteRender;
        }
        else if (mMeshRenderer != null)
        {
            target = mMeshRenderer;
        }
    }
    void OnDisable()
    {
        Revert();
    }
    private void Update()
    {
        if (autoLoad)
        {
            LoadTexture();
        }
    }
    //还原材质
    void Revert()
    {
        // Of the assignments in this class, only the SetTextureScript branch of LoadTexture makes
        // target a Material, and OnEnable replaces it with a renderer when one is present.
        if (prevTex != null && target != null)
        {
            if(target is Material mat)
                mat.SetTexture(nameId, prevTex);
        }
    }
}
