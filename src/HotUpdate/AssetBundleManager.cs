/*
 * Decides whether each Lua source is read from a downloaded bundle in persistent storage or from
 * streaming assets. UseExternalStoreResource must run before LoadLuaFile for bundles to be used.
 * It loads the local version.xml into a Manifest and marks as valid every entry that has a
 * matching .unity3d file on disk. LoadLuaFile then fetches one file synchronously. It returns the
 * text, or an empty string on failure.
 */
using System;
using UnityEngine;
using System.IO;
using XLua;

namespace HotUpdate
{
	[LuaCallCSharp(GenFlag.No)]
	public static class AssetBundleManager
	{
		private static Manifest manifest;

      public static void UseExternalStoreResource()
      {
	        m_useExternalStore = false;

	       string url = Singleton<HotUpdateConfig>.Instance.externalStorePathUrl + "/autoUpdate/version.xml";
	       WWW www = new WWW(url);
	       // Spins until the request finishes, so this call blocks its caller.
	       while (!www.isDone)
		   {
				
		   }
	       if (string.IsNullOrEmpty(www.error))
	       {
	       		m_useExternalStore = true;
	       		manifest = new Manifest();
		       	manifest.LoadFromString(www.text);
	       }
			else
			{
				m_useExternalStore = false;
				www.Dispose();
				// Without a readable local version.xml, external storage stays off and every Lua
				// file comes from streaming assets.
				return;
			}
		   www.Dispose();
		   
		   string[] fileNames = Directory.GetFiles(Singleton<HotUpdateConfig>.Instance.externalStorePath + "/autoUpdate", "*.unity3d");	
		   foreach(var fileName in fileNames)
		   {
				AssetBundleInfo fileInfo;
				// Files whose id has no manifest entry are ignored. Entries without a file on disk
				// keep valid false.
				manifest.fileMap.TryGetValue(Singleton<AssetBundleHotUpdateManager>.Instance.GetABFileId(fileName), out fileInfo);
				if (fileInfo != null)
				{
					fileInfo.valid = true;
				}
		   }
      
      }
      static bool m_useExternalStore = false;
		public static string LoadLuaFile(string fileName)
		{
			string url = string.Empty;
			string content = string.Empty;
			bool isAB = false;
			if (m_useExternalStore == false)
			{
				url = Singleton<HotUpdateConfig>.Instance.streamingAssetPathUrl + "/"+ "lua/" + fileName;
			}
			else
			{
				AssetBundleInfo fileInfo;
				// Lowercases the name to match Manifest, which stores vistName keys in lower case.
				manifest.fileMap.TryGetValue(fileName.ToLower(), out fileInfo);
				if(fileInfo != null && fileInfo.valid)
				{
					url = Singleton<HotUpdateConfig>.Instance.externalStorePathUrl + "/autoUpdate/" + fileInfo.bundleName;
					Debug.Log("==== USE AB:" + fileInfo.bundleName);
					isAB = true;
				}
				else
				{
					url = Singleton<HotUpdateConfig>.Instance.streamingAssetPathUrl + "/"+ "lua/" + fileName;
				}
			}

			WWW www = new WWW(url);
			while (!www.isDone)
			{

			}
			if (string.IsNullOrEmpty(www.error))
			{
				if (isAB)
				{
					AssetBundle ab = AssetBundle.LoadFromMemory(www.bytes);
					// The asset is looked up by the same fileName. Unload(false) frees the bundle
					// but keeps the loaded TextAsset usable.
					TextAsset text = ab.LoadAsset<TextAsset>(fileName);
					ab.Unload(false);
					content = text.text;
				}
				else
				{
					content = www.text;
				}
			}
			else {
				// Content stays the empty string it started as.
				Debug.Log("=== loadFailed:" + url);
			}
			www.Dispose();
			return content;
		}
	}
}
