/*
 * Holds per-store version data from the server and the fixed build configuration. ServerGateInfo
 * picks the block for the current channel and reads its fields, falling back to -1, false or an
 * empty string when no block applies. HotUpdateConfig is a singleton that sets platform-specific
 * URLs when it is constructed. getAppChannel returns the constant 3, so of the four channel tests
 * only isXiaoMiTestVersion is true, and every channel choice below takes the XiaoMi branch.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using XLua;

namespace HotUpdate
{
	/// <summary>
	/// One store's entry. The int flags count as on when greater than 0.
	/// </summary>
	[System.Serializable]
	public class ServerVersionInfo
	{
		 public int resourceVersion;
		 public int minEngineVersion;
		 public int gateCloseAppflyer;
		 public int isCloseServer;
		 public string closeServerTip;
	}
	
	/// <summary>
	/// One block per store. getVersionInfo decides which one the getters read, and a missing block
	/// yields null there.
	/// </summary>
	[System.Serializable]
	public class ServerGateInfo
	{
		public int maintenanceTimeStamp;
		public ServerVersionInfo GooglePlay;
		public ServerVersionInfo CafeBazaar;
		public ServerVersionInfo AppleStore;
		public ServerVersionInfo XiaoMiTest;
		public int GetMinEngineVersion()
		{
			ServerVersionInfo info = getVersionInfo();
			if (info != null)
			{
				return info.minEngineVersion;
			}
			return -1;
		}

		public int GetResourceVersion()
		{
			ServerVersionInfo info = getVersionInfo();
			if(info != null)
			{
				return info.resourceVersion;
			}
			return -1;
		}

		public bool isGateCloseAppsflyer()
		{
			ServerVersionInfo info = getVersionInfo();
			if (info != null)
			{
				return info.gateCloseAppflyer > 0;	
			}
			return false;
		}

		/// <summary>
		/// Reports a closed server only on the XiaoMi test channel. On any other channel it returns
		/// false, whatever the flag holds.
		/// </summary>
		public bool isCloseGameServer()
		{
			ServerVersionInfo info = getVersionInfo();
			if (info != null && HotUpdateConfig.isXiaoMiTestVersion() )
			{
				return info.isCloseServer > 0;
			}
			return false;
		}

		public string getCloseServerTip()
		{
			ServerVersionInfo info = getVersionInfo();
			if (info != null)
			{
				return info.closeServerTip;
			}
			return string.Empty;
		}

		/// <summary>
		/// Checks Cafe, iOS, Google Play, then XiaoMi, and the first match wins. It returns null if
		/// no channel matches. With channel 3 this returns XiaoMiTest.
		/// </summary>
		private ServerVersionInfo getVersionInfo()
		{
			if (HotUpdateConfig.isCafeVersion())
			{
				return CafeBazaar;
			}

			if (HotUpdateConfig.isIOSVersion())
			{
				return AppleStore;
			}
                  
            if(HotUpdateConfig.isGooglePlayVersion())
            {
            	return GooglePlay;
            }
            
            if(HotUpdateConfig.isXiaoMiTestVersion())
            {
            	return XiaoMiTest;
            }
				
				return null;
		}

	}
	
	/// <summary>
	/// Build-wide constants and paths. The readonly URLs are fixed once the singleton is
	/// constructed.
	/// </summary>
	public class HotUpdateConfig : Singleton<HotUpdateConfig>
	{
		public const int androidResourceVersion = 20;
		public const int iOSResourceVersion = 2;
		
		public const int channelCafeBazaarEngineVersion = 1;   
		public const int channelAppstoreEngineVersion = 2;
		public const int channelGooglePlayEngineVersion = 4;
		public const int channelXiaoMiEngineVersion = 1;   

		public const int androidVersionCode = 12;
		public const string androidVersionName = "1.1.0";
		public const int iOSBuildNumber = 4;
		public const string iOSVersionName = "1.0.0";
		
		public readonly string remoteGateConfigUrl;  
		public const string remoteGateUrl = "http://downloads.example";
		public const string versionConfigFileName = "version.xml";
		public const string ABExtention = ".unity3d";
		public readonly string streamingAssetPathUrl;
		public readonly string externalStorePathUrl;           
		public readonly string producetAppUrl;
		public readonly string producetRateUrl;
		public readonly string externalStorePath;
		
		/// <summary>
		/// Starts from the default gate config URL and replaces it on the XiaoMi channel. Platforms
		/// not listed below leave streamingAssetPathUrl and externalStorePathUrl null.
		/// </summary>
		public HotUpdateConfig()
		{
			remoteGateConfigUrl = "http://downloads.example/version_new.json";
			if(isXiaoMiTestVersion())
			{
				remoteGateConfigUrl = "http://downloads.example/version_xiaomiBeta.json";
			}
			externalStorePath = Application.persistentDataPath;
			
			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer)
			{
				streamingAssetPathUrl = "file:///" + Application.streamingAssetsPath;
				externalStorePathUrl = "file:///" + Application.persistentDataPath;
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				// Android streaming assets sit inside the APK, so this URL points into the
				// archive's assets folder with the jar: scheme.
				streamingAssetPathUrl = "jar:file://" + Application.dataPath + "!/assets";
				externalStorePathUrl = "file://" + Application.persistentDataPath;
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
			{
				// On iOS the streaming assets live under the app's Raw folder.
				streamingAssetPathUrl = "file:///" + Application.dataPath + "/Raw";
				externalStorePathUrl = "file:///" + Application.persistentDataPath;
			}
			// The store page follows the same channel order, falling back to the Google Play page.
			// Only iOS uses a separate review URL.
			if(isCafeVersion())
			{
				producetAppUrl = "https://cafebazaar.ir/app/com.example.game/";
				producetRateUrl = producetAppUrl;
			}
			else if(isGooglePlayVersion())
			{
				producetAppUrl = "https://play.google.com/store/apps/details?id=com.example.game";
				producetRateUrl = producetAppUrl;
			}
			else if(isIOSVersion())
			{
				producetAppUrl = "itms-apps://itunes.apple.com/app/idAPP_STORE_ID";
				producetRateUrl = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&id=APP_STORE_ID";
			}
			else if(isXiaoMiTestVersion())
			{
				producetAppUrl = "http://app.mi.com/details?id=com.example.game.mi";
				producetRateUrl = producetAppUrl;
			}
			else
			{
				producetAppUrl = "https://play.google.com/store/apps/details?id=com.example.game";
				producetRateUrl = producetAppUrl;
			}
		}
		
		public static int getAppChannel()
		{
			return 3;
		}
		
		/// <summary>
		/// Same channel order as getVersionInfo, with -1 when no channel matches. With channel 3
		/// this yields channelXiaoMiEngineVersion, which is 1.
		/// </summary>
		public int engineVersion
		{
			get 
			{
				if(isCafeVersion())
				{
					return channelCafeBazaarEngineVersion;
				}
						
				if(isIOSVersion())
				{
					return channelAppstoreEngineVersion;
				}
					
				if(isGooglePlayVersion())
				{
					return channelGooglePlayEngineVersion;
				}
				
				if(isXiaoMiTestVersion())
				{
					return channelXiaoMiEngineVersion;
				}
				
				return -1;
			}
		}
		
		public static bool isCafeVersion()
		{
			return getAppChannel() == 10;
		}
		
		public static bool isGooglePlayVersion()
		{
			return getAppChannel() == 1;
		}
		
		public static bool isXiaoMiTestVersion()
		{
			return getAppChannel() == 3;
		}
		
		public static bool isIOSVersion()
		{
			return getAppChannel() == 2;
		}
		
		/// <summary>
		/// Builds remoteGateUrl plus a platform folder plus the resource version. For example,
		/// version 20 on Android gives remoteGateUrl + "/Android/20". A missing block gives a path
		/// ending in "/-1". Unlisted platforms get an empty string.
		/// </summary>
		public string GetDownLoadPathByServerInfo(ServerGateInfo info)
		{
			string url = string.Empty;
            // The Windows editor and player, and the macOS editor further down, all use the
            // Android folder.
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
            {	
          		url = remoteGateUrl + "/Android/" + info.GetResourceVersion();
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
	             url = remoteGateUrl + "/Android/" + info.GetResourceVersion();
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
            	url = remoteGateUrl + "/iOS/" + info.GetResourceVersion();
            }
			else if (Application.platform == RuntimePlatform.OSXEditor)
            {
            		url = remoteGateUrl + "/Android/" + info.GetResourceVersion();
            }
            return url;
		}
		
	}
}
