// Stand-in for UnityEngine.SceneManagement: the scripts only import the namespace.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
	}
}
