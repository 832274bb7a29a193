/*
 * Runs the game's Lua side on one static xLua state and bridges Unity events into it. InitAll
 * creates the state, registers a loader that reads each required module through AssetBundleManager
 * and decrypts it with LuaCrypt, runs AutoUpdateInit, then binds Lua globals to static delegates.
 * Update feeds Lua a real-time frame delta, ticks the state every GCInterval seconds and sends the
 * Android Escape key to OnBackKey, while the static Handle*, GetText and OnNetworkMsg methods
 * forward to their bound delegates. ClearAll hands the state to m_oldLuaEnv for the next Update to
 * dispose, and RestartGame reinitializes a few frames later.
 */
using UnityEngine;
using XLua;
using System.Text;
using Facebook.Unity;
using HotUpdate;

using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

[LuaCallCSharp]
public class GameEngine : MonoBehaviour
{
    [CSharpCallLua]
    public delegate void LuaUpdate(float dt);
    /// <summary>
    /// Bound from the Lua global "update" by RegistAllEvent; while it is null, Update skips the
    /// per-frame call into Lua.
    /// </summary>
    static LuaUpdate m_luaUpdate = null;

    [CSharpCallLua]
    public delegate void LuaNetworkMsg(string msg, int code, bool isReconnect);
    /// <summary>
    /// Not bound by RegistAllEvent: OnNetworkMsg looks it up on first use and keeps it until
    /// ClearAll resets it.
    /// </summary>
    static LuaNetworkMsg m_luaNetworkMsg = null;

    public static LuaEnv m_luaEnv;
    static LuaEnv m_oldLuaEnv;

    [CSharpCallLua]
    public delegate void LuaTouchEvent(float x, float y, float z, GameObject hited);
    static LuaTouchEvent m_onTouchPress = null;
    static LuaTouchEvent m_onTouchMove = null;
    static LuaTouchEvent m_onTouchRelease = null;
    static LuaTouchEvent m_onTouchHold = null;

    [CSharpCallLua]
    public delegate string LuaGetText(string key);
    static LuaGetText m_luaGetText = null;

    [CSharpCallLua]
    public delegate void LuaBackKey();
    static LuaBackKey m_onBackKey = null;

    /// <summary>
    /// Seconds between m_luaEnv.Tick calls, measured against m_lastGCTime; since m_lastGCTime
    /// starts at 0, the first Tick runs once more than 30 seconds of real time have passed.
    /// </summary>
    static float GCInterval = 30;
    static float m_lastGCTime = 0;
    static private float m_lastUpdateTime = 0;
    /// <summary>
    /// Restart countdown, where -1 means none is pending. RestartGame sets 5 and Update decrements
    /// it once per frame while skipping Lua, so values 5 to 1 pass five frames, the sixth Update
    /// rebuilds the state at 0 and leaves -1.
    /// </summary>
    static private int m_restartFrame = -1;
    static private bool m_isBuild = false;

    public bool isCrypt = true;


    /// <summary>
    /// Created on the first InitAll and cached, so every later state registers the same loader
    /// delegate.
    /// </summary>
    static XLua.LuaEnv.CustomLoader s_cryptLoader;
    
    private void Start()
    {

        Debug.Log("GameEngine Step1");
        InitAll();

        Debug.Log("GameEngine Step2");
    }

    /// <summary>
    /// Runs the hot-update check as a coroutine on this component, reporting status strings such as
    /// "done" or "netError" to callBack.
    /// </summary>
    public void BeginCheckVersion(LuaFunction callBack)
    {
        Debug.Log("GameEngine Step3");
        StartCoroutine(AssetBundleHotUpdateManager.Instance.CheckUpdate(callBack));
        Debug.Log("GameEngine Step4");
    }   


    /// <summary>
    /// The loader must be added before DoString so the require resolves through CryptLoader, and
    /// RegistAllEvent runs after it so it sees the globals the loaded scripts have set; a global
    /// still missing leaves its delegate null.
    /// </summary>
    public static void InitAll(bool iscrypt = true)
    {
        m_luaEnv = new LuaEnv();
        
        iscrypt = true;
        if (iscrypt)
        {
            m_luaEnv.AddLoader(s_cryptLoader ?? (s_cryptLoader = CryptLoader));
        }

        
        m_luaEnv.DoString("require 'AutoUpdateInit'", "chunk", null);

        RegistAllEvent();

        // Resetting the timestamp keeps the first delta after a restart from spanning the frames
        // the countdown skipped.
        m_lastUpdateTime = Time.realtimeSinceStartup;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    /// <summary>
    /// Public, so it can be called again to rebind after Lua defines more of these globals; does
    /// nothing while no state exists.
    /// </summary>
    public static void RegistAllEvent()
    {
        if (m_luaEnv != null)
        {
            m_luaUpdate = m_luaEnv.Global.Get<LuaUpdate>("update");

            m_onTouchPress = m_luaEnv.Global.Get<LuaTouchEvent>("OnTouchPress");
            m_onTouchMove = m_luaEnv.Global.Get<LuaTouchEvent>("OnTouchMove");
            m_onTouchRelease = m_luaEnv.Global.Get<LuaTouchEvent>("OnTouchRelease");
            m_onTouchHold = m_luaEnv.Global.Get<LuaTouchEvent>("OnTouchHold");
            m_luaGetText = m_luaEnv.Global.Get<LuaGetText>("GetText");
            m_onBackKey = m_luaEnv.Global.Get<LuaBackKey>("OnBackKey");
        }
    }

    /// <summary>
    /// xLua passes the module name, e.g. "AutoUpdateInit"; the loader fetches "AutoUpdateInit.lua",
    /// decrypts the text and hands it back as UTF-8 bytes.
    /// </summary>
    static byte[] CryptLoader(ref string file)
    {       
        return System.Text.Encoding.UTF8.GetBytes(LuaCrypt.LuaDecrypt(AssetBundleManager.LoadLuaFile(file + ".lua")));
    }   

    void Update()
    {
        // A state that ClearAll dropped is closed here, outside any call that its Lua is making.
        if (m_oldLuaEnv != null)
        {
            m_oldLuaEnv.Dispose();
            m_oldLuaEnv = null;
        }

        if (m_restartFrame >= 0)
        {
            if (m_restartFrame == 0)
            {
                InitAll();

                TouchMgr.InitAll();
            }
            m_restartFrame--;
            return;
        }

        if (m_luaEnv == null)
            return;

        // realtimeSinceStartup ignores Time.timeScale, so Lua gets wall-clock seconds even while
        // the game is paused or slowed.
        float DeltaTime = Time.realtimeSinceStartup - m_lastUpdateTime;
        m_lastUpdateTime = Time.realtimeSinceStartup;
        if (m_luaUpdate != null)
        {
            m_luaUpdate(DeltaTime);
        }

        if (Time.realtimeSinceStartup - m_lastGCTime > GCInterval)
        {            
            m_luaEnv.Tick();
            m_lastGCTime = Time.realtimeSinceStartup;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                m_onBackKey();
            }
        }

    }

    void OnDestroy()
    {
        ClearAll();
    }

    static public void ClearAll()
    {
        Network.CConnectionMgr_closeConnection();

        // Every Lua-bound delegate is dropped together with the state, so no handler from the old
        // state runs after a restart. The state itself is closed by the next Update.
        m_luaNetworkMsg = null;
        m_luaUpdate = null;
        m_onTouchPress = null;
        m_onTouchMove = null;
        m_onTouchRelease = null;
        m_luaGetText = null;
        m_onTouchHold = null;
        m_onBackKey = null;
        // If ClearAll runs twice before an Update, the ?? keeps the state still waiting for
        // disposal instead of overwriting it with null.
        m_oldLuaEnv = m_luaEnv ?? m_oldLuaEnv;
        m_luaEnv = null;
    }

    static public void RestartGame()
    {
        ClearAll();

        Resources.UnloadUnusedAssets();

        // Unused assets are released right away; the new state is built by Update once this
        // countdown reaches 0.
        m_restartFrame = 5;         
    }

    /// <summary>
    /// Drops the message while no state exists; the Lua handler is looked up lazily and cached in
    /// m_luaNetworkMsg.
    /// </summary>
    static public void OnNetworkMsg(string msg, int code, bool isReconnect)
    {
        if (m_luaEnv == null)
            return;

        if (m_luaNetworkMsg == null)
        {
            m_luaNetworkMsg = m_luaEnv.Global.Get<LuaNetworkMsg>("OnNetworkMsg");
        }
        m_luaNetworkMsg(msg, code, isReconnect);
    }


    static public LuaEnv GetLuaEnv()
    {
        return m_luaEnv;
    }

    /// <summary>
    /// Returns an empty string until GetText is bound, e.g. before InitAll or during a restart
    /// countdown.
    /// </summary>
    static public string GetText(string key)
    {
        if (m_luaGetText == null)
        {
            return string.Empty;
        }
        else
        {
            return m_luaGetText(key);
        }
    }

    /// <summary>
    /// Each touch entry point drops the event while its Lua handler is unbound, as during a restart
    /// countdown.
    /// </summary>
    static public void HandleTouchMove(float x, float y, float z, GameObject hited = null)
    {
        if (m_onTouchMove == null)
            return;
        m_onTouchMove(x, y, z, hited);

    }

    static public void HandleTouchPress(float x, float y, float z, GameObject hited = null)
    {
        if (m_onTouchPress == null)
            return;
        m_onTouchPress(x, y, z, hited);

    }

    static public void HandleTouchHold(float x, float y, float z, GameObject hited = null)
    {
        if (m_onTouchHold == null)
            return;
        m_onTouchHold(x, y, z, hited);

    }

    static public void HandleTouchRelease(float x, float y, float z, GameObject hited = null)
    {
        if (m_onTouchRelease == null)
            return;
        m_onTouchRelease(x, y, z, hited);

    }
}
