// Stand-in for Unity's UnityEngine.AssetBundle and TextAsset: a bundle here is a zip archive whose entries are the assets by name.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string m_text;

		public TextAsset(string text)
		{
			m_text = text;
		}

		public string text
		{
			get { return m_text; }
		}
	}

	public class AssetBundle : Object
	{
		Dictionary<string, byte[]> m_assets = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			AssetBundle bundle = new AssetBundle();
			try
			{
				using (ZipArchive zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
				{
					foreach (ZipArchiveEntry entry in zip.Entries)
					{
						using (Stream s = entry.Open())
						using (MemoryStream ms = new MemoryStream())
						{
							s.CopyTo(ms);
							bundle.m_assets[entry.FullName] = ms.ToArray();
						}
					}
				}
			}
			catch (InvalidDataException e)
			{
				Debug.LogError("AssetBundle.LoadFromMemory: not a bundle: " + e.Message);
				return null;
			}
			return bundle;
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			byte[] data;
			if (m_assets == null || !m_assets.TryGetValue(name, out data))
			{
				return null;
			}
			if (typeof(T) == typeof(TextAsset))
			{
				return (T)(Object)new TextAsset(Encoding.UTF8.GetString(data));
			}
			// Only TextAsset loads here, while Unity loads other asset types too.
			return null;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			// The argument is ignored; in Unity, true also destroys the assets already loaded from
			// the bundle.
			m_assets = null;
		}
	}
}
