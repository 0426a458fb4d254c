/// <summary>
/// Reloads the active scene by its build index.
/// </summary>
public static class SceneManager {

	public static void resetCurrentScene()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
	}
}
