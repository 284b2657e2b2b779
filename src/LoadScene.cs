/*
 * Starts an async load of the scene at index half a second after Start, and writes the percentage
 * to progressText every frame until the load is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class LoadScene : MonoBehaviour
{
    public TextMeshProUGUI progressText;
    public int index;
    void Start()
    {
        LoadLevel(index);
    }
    public void LoadLevel(int sceneIndex)
    {
        StartCoroutine(LoadAsynchronously(sceneIndex));
    }
    IEnumerator LoadAsynchronously(int sceneIndex)
    {
        yield return new WaitForSeconds(0.5f);
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneIndex);
        while (!operation.isDone)
        {
            // Unity's load progress stops at 0.9 until activation, so it is rescaled; 0.45 shows
            // 50%.
            float progress = Mathf.Clamp01(operation.progress / 0.9f);
            progressText.text = ((int)(progress * 100f)) + "%";
            yield return null;
        }
    }
}
