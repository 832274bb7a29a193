/*
 * Parses a version.xml string into a resource version and a map from lowercased vistName to
 * AssetBundleInfo. The root must be a files element with a resourceVersion attribute. Each child
 * supplies vistName, bundleName, md5 and an optional deps list. Malformed XML returns false with
 * nothing changed. A missing node, a non-numeric version or a duplicate vistName throws instead,
 * which can leave version set and fileMap partly filled.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace HotUpdate
{
    public class Manifest
    {
        public bool loadSuccess = false;
        public int version = -1;
        public Dictionary<string, AssetBundleInfo> fileMap = new Dictionary<string, AssetBundleInfo>();
        public bool LoadFromString(string str)
        {
            var doc = new XmlDocument();
            // With no resolver, external resources referenced by the document are not fetched.
            doc.XmlResolver = null;
            try
            {
                doc.LoadXml(str);
            }
            catch (XmlException)
            {
                return false;
            }
            var files = doc.SelectSingleNode("files");
            version = int.Parse(files.Attributes.GetNamedItem("resourceVersion").InnerText);

            var fileList = files.ChildNodes;
            // The loop casts each child to XmlElement, so a comment or text node among the
            // children throws InvalidCastException.
            foreach (XmlElement fileDecl in fileList)
            {
                var fileInfo = new AssetBundleInfo();
                string vistName = fileDecl.SelectSingleNode("vistName").InnerText.ToLower();
                fileInfo.vistName = vistName;
                fileInfo.bundleName = fileDecl.SelectSingleNode("bundleName").InnerText;
                fileInfo.md5 = fileDecl.SelectSingleNode("md5").InnerText;
                var deps = fileDecl.SelectSingleNode("deps");
                if (deps != null)
                {
                    var depList = deps.ChildNodes;
                    foreach (XmlElement p in depList)
                    {
                        fileInfo.AddDependence(p.InnerText);
                    }
                }
                // Dictionary.Add throws on a repeated name rather than replacing the entry.
                fileMap.Add(vistName, fileInfo);
            }
            loadSuccess = true;
            return true;
        }
    }
}
