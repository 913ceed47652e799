/*
 * Loads a scene by build index; the load takes effect on the next frame.
 */
using UnityEngine.SceneManagement;

public class ChooseLevel
{
    public static void LoadLevel(int sceneIndex)
    {
        SceneManager.LoadScene(sceneIndex);
    }
}
