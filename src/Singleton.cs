/// <summary>
/// One shared instance per type, made on first use. HotUpdateConfig and AssetBundleHotUpdateManager
/// derive from it and are reached as Singleton&lt;T&gt;.Instance or T.Instance.
/// </summary>
public class Singleton<T> where T : class, new()
{
	static T s_instance;

	public static T Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new T();
			}
			return s_instance;
		}
	}
}
