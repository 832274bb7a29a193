/*
 * Records where an asset lives: its bundle name, its asset name and, optionally, its path. The
 * two-argument constructor leaves assetPath null.
 */
using UnityEngine;

namespace HotUpdate
{
	public class AssetInfo {
		public string bundleName;
		public string assetName;
		public string assetPath;
		public AssetInfo(string assetPath, string bundleName, string assetName)
		{
			this.assetPath = assetPath;
			this.bundleName = bundleName;
			this.assetName = assetName;
		}
		
		public AssetInfo(string bundleName, string assetName)
		{
			this.bundleName = bundleName;
			this.assetName = assetName;
		}
	}
}
