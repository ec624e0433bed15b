// Stand-in for UnityEngine.SceneManagement: the scripts only import the namespace, so it holds one empty type.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}
