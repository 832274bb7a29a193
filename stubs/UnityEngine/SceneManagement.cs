// Stand-in for UnityEngine.SceneManagement: loading records the active scene (Host.ActiveScene), scenes are not
// loaded; the build list is the one the host set (Host.SetBuildScenes).
using System.IO;

namespace UnityEngine.SceneManagement
{
	public class SceneManager
	{
		public static int sceneCountInBuildSettings { get { return Host.s_buildScenes.Length; } }

		public static void LoadScene(string sceneName) { Host.ActiveScene = sceneName; }

		public static void LoadScene(int sceneBuildIndex)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= Host.s_buildScenes.Length)
			{
				Debug.LogError("Cannot load scene: invalid scene index " + sceneBuildIndex + " (build settings hold " + Host.s_buildScenes.Length + ").");
				return;
			}
			Host.ActiveScene = Path.GetFileNameWithoutExtension(Host.s_buildScenes[sceneBuildIndex]);
		}
	}

	public class SceneUtility
	{
		// "" for an index outside the build list, as Unity answers.
		public static string GetScenePathByBuildIndex(int buildIndex)
		{
			return buildIndex >= 0 && buildIndex < Host.s_buildScenes.Length ? Host.s_buildScenes[buildIndex] : "";
		}
	}
}
