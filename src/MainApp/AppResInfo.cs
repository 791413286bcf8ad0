/*
 * Plain data holder with public fields and no behaviour, grouping a version, digest strings, icon,
 * ad pictures, URL prefixes and a display name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MainApp
{
    public class AppResInfo
    {
        public long version;
        public string minMainVersion;
        public string md5_AssetBundle;
        public string md5_ResourcesManifest_cfg;

        public IconInfo icon;
        /// <summary>
        /// No initializer, so adPic is null until something assigns it.
        /// </summary>
        public List<AdPicInfo> adPic;
        public string url_prefix;
        public string ab_urlprefix;
        public string showName;

    }
}
