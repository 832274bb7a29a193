/*
 * Brings the locally saved asset bundles up to date with a download server before the game starts,
 * reporting progress and outcome to a Lua callback as status strings. CheckUpdate runs three
 * stages in sequence: CheckEngineVersion reads the gate file and can stop for closure, a too-old
 * engine or maintenance; CheckManifest compares the manifest shipped in the build, the one saved
 * in externalStorePath/autoUpdate and the server's, hash-checks saved bundles and builds
 * m_needDonwLoadList; DownLoadAllNeedUpdateBundle fetches and verifies those bundles. Each stop
 * condition sets m_stop, which later stages check, so "done" is sent only when no stage stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using XLua;
using System.Security.Cryptography;
using System.IO;
using HotUpdate;

namespace HotUpdate
{
    public class AssetBundleHotUpdateManager : Singleton<AssetBundleHotUpdateManager>
    {

        class DownLoadAssetInfo
        {
            public string url;
            public List<string> mAssetNameList = new List<string>();
        }

        DownLoadAssetInfo m_downLoadAssetInfo = new DownLoadAssetInfo();

        /// <summary>
        /// Build-shipped manifest from the streaming assets path, manifest previously saved to
        /// autoUpdate, and the server's latest manifest; all three are recreated by CheckUpdate.
        /// </summary>
        Manifest m_streamingManifest;
        Manifest m_externalManifest;
        Manifest m_webServerManifest;

        LuaFunction m_callback;
        /// <summary>
        /// Set by any stage that ends the run early; the remaining stages and the final "done" are
        /// skipped once it is true.
        /// </summary>
        bool m_stop;
        ServerGateInfo m_serverInfo;

        List<string> m_needDonwLoadList;    //这里面的string是所需的Bundle名字

        /// <summary>
        /// Returns false until a gate file has been parsed in the current run.
        /// </summary>
        public bool isGateCloseAppsflyer()
        {
            if (m_serverInfo != null)
            {
                return m_serverInfo.isGateCloseAppsflyer();
            }
            return false;
        }

        /// <summary>
        /// Resets all per-run state first, so calling it again starts a fresh check.
        /// UseExternalStoreResource is called only after a run with no stop, just before "done".
        /// </summary>
        public IEnumerator CheckUpdate(LuaFunction callback)
        {
            m_streamingManifest = new Manifest();
            m_externalManifest = new Manifest();
            m_webServerManifest = new Manifest();
            m_stop = false;
            m_callback = callback;

            m_serverInfo = null;

            m_needDonwLoadList = new List<string>();
            yield return CheckEngineVersion();
            
            if (!m_stop)
                yield return CheckManifest();
            else
                yield break;

            if(!m_stop)
                yield return DownLoadAllNeedUpdateBundle();
            else
                yield break;

            if (!m_stop)
            {
                AssetBundleManager.UseExternalStoreResource();
            }
                

            if (m_callback != null && !m_stop)
            {
                m_callback.Action("done");
            }

        }

        /// <summary>
        /// 检测Gate版本
        /// </summary>
        /// <returns></returns>
        private IEnumerator CheckEngineVersion()
        {
            // The random query value, 0 to 999999, makes each request URL differ so a cached copy
            // of the gate file is not reused.
            string url = Singleton<HotUpdateConfig>.Instance.remoteGateConfigUrl + "?" + UnityEngine.Random.Range(0, 1000000);
            UnityEngine.WWW www = new UnityEngine.WWW(url);
            yield return www;
            if (www.isDone)
            {
                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogError("无法获取网关文件:" + www.error);
                    www.Dispose();
                    m_stop = true;

                    if (m_callback != null)
                    {
                        m_callback.Action("netError");
                    }

                    yield break;
                }

                // The gate checks run in order, closure, then minimum engine version, then
                // maintenance, and the first that matches stops the run with its own status.
                m_serverInfo = UnityEngine.JsonUtility.FromJson<ServerGateInfo>(www.text);
                www.Dispose();
                if (m_serverInfo.isCloseGameServer())
                {
                    m_stop = true;
                    if (m_callback != null)
                    {
                        m_callback.Action("serverClose", m_serverInfo.getCloseServerTip());
                    }
                    yield break;
                }
                // For example, a minimum engine version of 3 against an installed 2 stops the run
                // with "engineUpdate" and the app URL.
                if (m_serverInfo.GetMinEngineVersion() > Singleton<HotUpdateConfig>.Instance.engineVersion)
                {
                    m_stop = true;

                    if (m_callback != null)
                    {
                        m_callback.Action("engineUpdate", Singleton<HotUpdateConfig>.Instance.producetAppUrl);
                    }
                    yield break;
                }

                if (m_serverInfo.maintenanceTimeStamp > 0)
                {
                    m_stop = true;
                    if (m_callback != null)
                    {
                        m_callback.Action("serverMaintain", m_serverInfo.maintenanceTimeStamp);
                    }
                    yield break;
                }
            }
        }

        private IEnumerator CheckManifest()
        {

            yield return InitLoadStreamFolderManifest();

            if (m_stop)
                yield break;

            //如果发包版本大于热更包版本,直接删除热更文件夹
            if(m_streamingManifest.version >= m_serverInfo.GetResourceVersion())
            {
                // The comparison is >=, so with build version 12 and server resource version 12
                // the saved folder is removed and CheckManifest returns before fetching the server
                // manifest; the download list stays empty and the run ends with "done".
                DeleteDir(Singleton<HotUpdateConfig>.Instance.externalStorePath + "/autoUpdate");
                yield break;
            }

            // Afterwards the saved folder is also discarded when its manifest failed to load or is
            // not newer than the build's, e.g. build 10 and saved 10.
            yield return InitLoadExternalFolderManifest();

            //如果热更文件夹配置版本
            if (!m_externalManifest.loadSuccess || m_streamingManifest.version >= m_externalManifest.version)
                DeleteDir(Singleton<HotUpdateConfig>.Instance.externalStorePath + "/autoUpdate");

            yield return InitLoadWebServerFolderManifest();

            // The folder may have just been deleted, and Directory.GetFiles throws on a missing
            // directory, so it is recreated here.
            if (!Directory.Exists(Singleton<HotUpdateConfig>.Instance.externalStorePath + "/autoUpdate"))
            {
                Directory.CreateDirectory(Singleton<HotUpdateConfig>.Instance.externalStorePath + "/autoUpdate");
            }

            //遍历本次需要验证的资源
            if (m_stop)
                yield break;

           // Only *.unity3d files are hash-checked; a saved version.xml is left alone.
           string[] fileNames = Directory.GetFiles(Singleton<HotUpdateConfig>.Instance.externalStorePath + "/autoUpdate", "*.unity3d");
            int count = 0;
            foreach (string fileName in fileNames)
            {
                if (m_callback != null)
                {
                    // Progress is reported before count grows, so it runs 0 to n-1 of n files; the
                    // end-of-frame wait spreads the hashing of many files over frames.
                    m_callback.Action("checkFileMD5", count, fileNames.Length);
                }
                count++;
                yield return new WaitForEndOfFrame();

                //获取文件名并理解出ID
                string abID = GetABFileId(fileName);
                // A saved bundle survives only when the server manifest lists its ID with the same
                // MD5; its server entry is then marked valid, which the next loop reads to skip
                // the download. Unknown or mismatched files are deleted.
                if (m_webServerManifest.fileMap.ContainsKey(abID))
                {
                    string md5 = global::Helper.md5file(fileName);
                    AssetBundleInfo value;
                    m_webServerManifest.fileMap.TryGetValue(abID, out value);
                    if (value.md5 == md5)
                    {
                        value.valid = true;
                    }
                    else
                    {
                        File.Delete(fileName);
                    }
                }
                else
                {
                    File.Delete(fileName);
                }
            }

            //最新Manifest遍历
            foreach (var item in m_webServerManifest.fileMap)
            {
                // A bundle is queued when the build lacks it or ships a different MD5, and no
                // valid saved copy exists; bundles identical to the build's are never downloaded.
                AssetBundleInfo info;
                m_streamingManifest.fileMap.TryGetValue(item.Key, out info);
                if (info == null || info.md5 != item.Value.md5)
                {
                    if (item.Value.valid == false)
                    {
                        m_needDonwLoadList.Add(item.Value.bundleName);
                    }
                }
            }
        }

        private IEnumerator DownLoadAllNeedUpdateBundle()
        {
            // Downloads run one at a time, and the loop ends as soon as a download sets m_stop.
            var mIter = m_needDonwLoadList.GetEnumerator();
            //开始遍历下载资源
            int count = 0;
            while (!m_stop && mIter.MoveNext())
            {
                count++;
                if (m_callback != null)
                {
                    // count is incremented first, so progress runs 1 to n.
                    m_callback.Action("downLoadFile", count, m_needDonwLoadList.Count);
                }
                string url = Singleton<HotUpdateConfig>.Instance.GetDownLoadPathByServerInfo(m_serverInfo) + "/" + mIter.Current;
                UnityEngine.Debug.Log("=== DownLoadFile:" + url);
                yield return DownLoadSingleBundle(Singleton<HotUpdateConfig>.Instance.GetDownLoadPathByServerInfo(m_serverInfo), mIter.Current);

            }
        }

        /// <summary>
        /// The bytes are checked against the server manifest's MD5 for the bundle's ID before
        /// anything is written, so a failed or mismatched download never replaces a file in
        /// autoUpdate; either case stops with "netError".
        /// </summary>
        private IEnumerator DownLoadSingleBundle(string path, string bundleName)
        {
            string url = path + "/" + bundleName;
            UnityEngine.WWW www = new UnityEngine.WWW(url);
            yield return www;
            if (www.isDone && !string.IsNullOrEmpty(www.error))
            {

                m_stop = true;
                if (m_callback != null)
                {
                    m_callback.Action("netError");
                }
                www.Dispose();
                yield break;
            }

            AssetBundleInfo info;
            if (!m_webServerManifest.fileMap.TryGetValue(GetABFileId(bundleName), out info) || info == null || info.md5 != ComputeMD5(www.bytes))
            {
                Debug.LogError("Bundle checksum mismatch:" + bundleName);
                m_stop = true;
                if (m_callback != null)
                {
                    m_callback.Action("netError");
                }
                www.Dispose();
                yield break;
            }

            SaveDownloadFile(bundleName, www.bytes);
            www.Dispose();
        }

        /// <summary>
        /// Uses the same lowercase two-digit hex format as Helper.md5file, so downloaded and saved
        /// files are compared with manifest MD5 strings in the same form.
        /// </summary>
        private static string ComputeMD5(byte[] bytes)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(bytes);
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                {
                    sb.Append(hash[i].ToString("x2"));
                }
                return sb.ToString();
            }
        }




        /// <summary>
        /// The build's manifest is required: a fetch error or a failed parse stops the run with
        /// "localFileError".
        /// </summary>
        private IEnumerator InitLoadStreamFolderManifest()
        {
            string url = Singleton<HotUpdateConfig>.Instance.streamingAssetPathUrl + "/version.xml";
            UnityEngine.WWW www = new UnityEngine.WWW(url);
            yield return www;
            if (www.isDone && !string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("www Load Error:" + www.error);
                www.Dispose();
                m_stop = true;
                if (m_callback != null)
                {
                    m_callback.Action("localFileError");
                }
                yield break;
            }

            if (!m_streamingManifest.LoadFromString(www.text))
            {
                m_stop = true;
                if (m_callback != null)
                {
                    m_callback.Action("localFileError");
                }
            }

            www.Dispose();
        }

        /// <summary>
        /// The saved manifest is optional: a fetch error returns without parsing, and CheckManifest
        /// then reads loadSuccess.
        /// </summary>
        private IEnumerator InitLoadExternalFolderManifest()
        {
            string url = Singleton<HotUpdateConfig>.Instance.externalStorePathUrl + "/autoUpdate/version.xml";
            UnityEngine.WWW www = new UnityEngine.WWW(url);
            yield return www;
            if (www.isDone && !string.IsNullOrEmpty(www.error))
            {
                www.Dispose();
                yield break;
            }
            m_externalManifest.LoadFromString(www.text);
            www.Dispose();
        }

        private IEnumerator InitLoadWebServerFolderManifest()
        {
            // The server manifest is required; failing to fetch or parse it stops the flow with "netError".
            string url = Singleton<HotUpdateConfig>.Instance.GetDownLoadPathByServerInfo(m_serverInfo) + "/version.xml";
            UnityEngine.WWW www = new UnityEngine.WWW(url);
            yield return www;
            if ((www.isDone && !string.IsNullOrEmpty(www.error)) || !m_webServerManifest.LoadFromString(www.text))
            {
                m_stop = true;
                if (m_callback != null)
                {
                    m_callback.Action("netError");
                }
                www.Dispose();
                yield break;
            }
            //缓存下本地URL文件，方便读取.

            if (m_webServerManifest.version > m_streamingManifest.version)
            {
                // The server's version.xml is saved to autoUpdate only when newer than the
                // build's, so a later run loads it as the saved manifest.
                SaveDownloadFile("version.xml", www.bytes);
            }
            www.Dispose();
        }

        public string GetABFileId(string fileName)
        {
            return System.IO.Path.GetFileNameWithoutExtension(fileName).Replace("@", "/");
        }

        /// <summary>
        /// Deletes recursively; does nothing when the directory is absent.
        /// </summary>
        private void DeleteDir(string dir)
        {
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Creates autoUpdate when needed and overwrites any existing file of the same name.
        /// </summary>
        private void SaveDownloadFile(string fileName, byte[] bytes)
        {
            if (!Directory.Exists(Singleton<HotUpdateConfig>.Instance.externalStorePath+ "/autoUpdate"))
            {
                Directory.CreateDirectory(Singleton<HotUpdateConfig>.Instance.externalStorePath + "/autoUpdate");
            }
            File.WriteAllBytes(Singleton<HotUpdateConfig>.Instance.externalStorePath + "/autoUpdate/" + fileName, bytes);
            Debug.Log("== SAVE:" + fileName);
        }



    }
}
