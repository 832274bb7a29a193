/*
 * Wraps the Facebook Unity SDK for Lua callers: login and logout, token and user-id lookup, a
 * friends list, app requests and friend profile pictures. SDK results arrive through callbacks
 * that report back into a Lua table or function. Profile pictures go through m_idResMap, which
 * serves both as cache and as an in-progress marker, plus a disk copy under the external store
 * path that is reused for five hours before it is fetched again. Methods that check effective
 * return early or empty once Awake has cleared it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Facebook.MiniJSON;
using Facebook.Unity;
using HotUpdate;
using UnityEngine;
using XLua;

[LuaCallCSharp(GenFlag.No)]
public class FaceBookMgr : MonoBehaviour, IThirdPartLogin
{
    /// <summary>
    /// Maps a user id to its profile sprite. A key with a null value marks a load that has started
    /// but not finished; failed loads remove the key so the next request retries.
    /// </summary>
    public Dictionary<string, Sprite> m_idResMap = new Dictionary<string, Sprite>();

    /// <summary>
    /// Gate for the SDK-facing members: when false they do nothing, and the getters return an empty
    /// string or false.
    /// </summary>
    private bool effective = true;

    private static InitDelegate rs;

    private void Awake()
    {
        // effective is cleared before it is tested, so the return below is taken and FB.Init is
        // not reached from here.
        this.effective = false;
        if (!this.effective)
        {
            return;
        }

        if (!FB.IsInitialized)
        {
            FB.Init(this.InitCallback, this.OnHideUnity, null);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    private void Start()
    {
    }

    /// <summary>
    /// Callback for FB.Init; ActivateApp is issued only once the SDK reports itself initialised.
    /// </summary>
    private void InitCallback()
    {
        if (!this.effective)
        {
            return;
        }

        if (FB.IsInitialized)
        {
            print("================== FB INIT SUCC");
            FB.ActivateApp();
        }
        else
        {
            print("================== FB INIT FAILED");
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
    }

    /// <summary>
    /// On resume (pauseStatus false) reports app activation, initialising the SDK first if needed
    /// so that ActivateApp runs inside the init callback rather than before the SDK is ready.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (!this.effective)
        {
            return;
        }

        if (!pauseStatus)
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                FB.Init(delegate()
                {
                    FB.ActivateApp();
                }, null, null);
            }
        }
    }

    /// <summary>
    /// Returns the access token string, or empty when disabled, uninitialised or without a current
    /// token, so callers can treat empty as no session.
    /// </summary>
    public string GetCurrentToken()
    {
        if (!this.effective)
        {
            return string.Empty;
        }

        if (!FB.IsInitialized)
        {
            return string.Empty;
        }

        AccessToken currentAccessToken = AccessToken.CurrentAccessToken;
        if (currentAccessToken == null)
        {
            return string.Empty;
        }

        return currentAccessToken.TokenString;
    }

    /// <summary>
    /// Same guards as GetCurrentToken, returning the user id from the current access token instead.
    /// </summary>
    public string GetUserId()
    {
        if (!this.effective)
        {
            return string.Empty;
        }

        if (!FB.IsInitialized)
        {
            return string.Empty;
        }

        AccessToken currentAccessToken = AccessToken.CurrentAccessToken;
        if (currentAccessToken == null)
        {
            return string.Empty;
        }

        return currentAccessToken.UserId;
    }

    public bool IsLoggedIn()
    {
        return this.effective
               && FB.IsInitialized
               && FB.IsLoggedIn;
    }

    public void LoginOut()
    {
        if (!this.effective)
        {
            return;
        }

        if (FB.IsInitialized)
        {
            FB.LogOut();
        }
    }

    /// <summary>
    /// hander is a Lua table searched for OnLoginSuccess(userId, token) or OnLoginFailed(error); if
    /// the entry is absent, that outcome is silent. Success is judged by FB.IsLoggedIn after the
    /// call, not by fields of the result.
    /// </summary>
    public void LoginIn(LuaTable hander)
    {
        if (!this.effective)
        {
            return;
        }

        List<string> perms = new List<string>
        {
            "public_profile",
            "email",
            "user_friends"
        };
        FB.LogInWithReadPermissions(perms, delegate(ILoginResult result)
        {
            if (FB.IsLoggedIn)
            {
                AccessToken currentAccessToken = AccessToken.CurrentAccessToken;
                LuaFunction luaFunction = hander.Get<string, LuaFunction>("OnLoginSuccess");
                if (luaFunction != null)
                {
                    luaFunction.Action<string, string>(currentAccessToken.UserId, currentAccessToken.TokenString);
                }
            }
            else
            {
                Debug.Log("User cancelled login");
                LuaFunction luaFunction = hander.Get<string, LuaFunction>("OnLoginFailed");
                if (luaFunction != null)
                {
                    luaFunction.Action<string>(result.Error);
                }
            }
        });
    }

    /// <summary>
    /// Requests /me/friends, copies each entry into rst as id to name, then calls onSuccessCallback
    /// with 0. RawResult must be JSON with a data list of objects holding id and name.
    /// </summary>
    public void GetFriendsPlayingThisGame(LuaFunction onSuccessCallback, LuaTable rst)
    {
        string query = "/me/friends";
        FB.API(query, HttpMethod.GET, delegate(IGraphResult result)
        {
            Dictionary<string, object> dictionary =
                (Dictionary<string, object>)Json.Deserialize(result.RawResult);
            List<object> list = (List<object>)dictionary["data"];
            Debug.Log("/me/friends " + result.RawResult);
            foreach (object obj in list)
            {
                // Keys already in rst are overwritten, so a repeated call refreshes names instead
                // of duplicating ids.
                rst.Set<string, string>(((Dictionary<string, object>)obj)["id"].ToString(),
                    ((Dictionary<string, object>)obj)["name"].ToString());
            }

            onSuccessCallback.Action(0);
        });
    }

    /// <summary>
    /// Returns the cached sprite, or null while none is ready; a later call returns the sprite once
    /// one of the loaders has stored it.
    /// </summary>
    public Sprite GetFriendPicture(string id)
    {
        if (this.m_idResMap.ContainsKey(id))
        {
            Sprite result;
            this.m_idResMap.TryGetValue(id, out result);
            return result;
        }

        // Storing null first means calls made while this load is pending take the ContainsKey
        // branch and return null instead of starting another load.
        this.m_idResMap.Add(id, null);
        string path = Singleton<HotUpdateConfig>.Instance.externalStorePath + "/fbprofile/" + id;
        if (File.Exists(path))
        {
            FileInfo fileInfo = new FileInfo(path);
            // 18000 seconds is five hours: a file last written at 09:00 is stale from 14:00 on, so
            // it is deleted and fetched again from the API; newer files are read back from disk.
            if (fileInfo.LastWriteTime.AddSeconds(18000.0).CompareTo(DateTime.Now) < 0)
            {
                File.Delete(path);
                this.loadPictureFromAPI(id);
            }
            else
            {
                base.StartCoroutine(this.loadPictureFromFile(id));
            }
        }
        else
        {
            this.loadPictureFromAPI(id);
        }

        return null;
    }

    /// <summary>
    /// Fetches a 128 by 128 square picture through the Graph API and stores it both in the map and
    /// on disk.
    /// </summary>
    private void loadPictureFromAPI(string id)
    {
        string query = "/" + id + "/picture?type=square&height=128&width=128";
        FB.API(query, HttpMethod.GET, delegate(IGraphResult result)
        {
            if (string.IsNullOrEmpty(result.Error))
            {
                // Removing first lets Add replace the null placeholder without throwing on a
                // duplicate key.
                if (this.m_idResMap.ContainsKey(id))
                {
                    this.m_idResMap.Remove(id);
                }

                // The rect covers the whole 128 by 128 texture, and default(Vector2) puts the
                // pivot at the bottom-left corner.
                this.m_idResMap.Add(id, Sprite.Create(result.Texture, new Rect(0f, 0f, 128f, 128f), default(Vector2)));
                if (!Directory.Exists(Singleton<HotUpdateConfig>.Instance.externalStorePath + "/fbprofile"))
                {
                    Directory.CreateDirectory(Singleton<HotUpdateConfig>.Instance.externalStorePath + "/fbprofile");
                }

                // This JPG copy is what GetFriendPicture finds on later calls and reloads through
                // loadPictureFromFile.
                File.WriteAllBytes(Singleton<HotUpdateConfig>.Instance.externalStorePath + "/fbprofile/" + id,
                    result.Texture.EncodeToJPG());
            }
            else
            {
                Debug.Log("==== failed:" + id + " " + result.RawResult + "  " + query);
                // Dropping the placeholder lets the next GetFriendPicture call retry the download.
                if (this.m_idResMap.ContainsKey(id))
                {
                    this.m_idResMap.Remove(id);
                }
            }
        });
    }

    /// <summary>
    /// Loads a cached picture through WWW using the URL form of the store path, since WWW takes a
    /// URL rather than a file path.
    /// </summary>
    private IEnumerator loadPictureFromFile(string id)
    {
        string url = Singleton<HotUpdateConfig>.Instance.externalStorePathUrl + "/fbprofile/" + id;
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && !string.IsNullOrEmpty(www.error))
        {
            Debug.Log("=== loadFailed:" + url + " " + www.error);
            if (this.m_idResMap.ContainsKey(id))
            {
                this.m_idResMap.Remove(id);
            }

            www.Dispose();
        }
        else
        {
            if (this.m_idResMap.ContainsKey(id))
            {
                this.m_idResMap.Remove(id);
            }

            this.m_idResMap.Add(id, Sprite.Create(www.texture, new Rect(0f, 0f, 128f, 128f), default(Vector2)));
            www.Dispose();
        }
    }

    /// <summary>
    /// Sends an app request with the given message and title, then calls onScuess with 0 when the
    /// result has no error, or with 1 and the error text.
    /// </summary>
    public void GameRequest(string strContent, string strTitle, LuaFunction onScuess)
    {
        FB.AppRequest(strContent, null, null, null, null, string.Empty, strTitle, delegate(IAppRequestResult result)
        {
            if (string.IsNullOrEmpty(result.Error))
            {
                onScuess.Action<int, string>(0, result.Error);
            }
            else
            {
                onScuess.Action<int, string>(1, result.Error);
            }
        });
    }
}
