using System.IO;
using UnityEngine;

namespace AssetBundleBrowser.AssetBundlePacker
{
    public static class ResourcesManager
    {
        /// <summary>
        /// Resources paths carry no extension, so the last one is dropped: "ui/bg.bytes" loads
        /// "ui/bg". Callers that report a failure themselves pass false for logMissing.
        /// </summary>
        public static T Load<T>(string path, bool logMissing) where T : Object
        {
            T asset = Resources.Load<T>(Path.ChangeExtension(path, null));
            if (asset == null && logMissing)
            {
                Debug.LogError("Missing resource: " + path);
            }
            return asset;
        }
    }
}
