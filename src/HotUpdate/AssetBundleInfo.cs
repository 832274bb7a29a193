/*
 * Holds one manifest entry for a bundle: its lookup name, file name, hash, a flag set once a local
 * copy is found, and the names of bundles it depends on.
 */
using System.Collections.Generic;
using XLua;

namespace HotUpdate
{
    public class AssetBundleInfo
    {
        public string vistName;
        public string bundleName;
        public string md5;
        public bool valid = false;
        public List<string> dependencies;
        /// <summary>
        /// Creates the list on first use, so entries without deps keep a null list.
        /// </summary>
        public void AddDependence(string dep)
        {
            if (dependencies == null)
            {
                dependencies = new List<string>();
            }
            dependencies.Add(dep);
        }
    }
}
