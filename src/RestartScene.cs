/*
 * Reloads the scene at build index 1 and restores normal time speed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RestartScene : MonoBehaviour
{
    public void restartScene()
    {
        SceneManager.LoadScene(1);
        Time.timeScale = 1f;
    }
}
