using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Lives on the persistent canvas beside guimanager. Shows the loading panel while a scene loads.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    public GameObject loadingpanel;

    public void ShowLoading(string scene)
    {
        StartCoroutine(Load(scene));
    }

    IEnumerator Load(string scene)
    {
        loadingpanel.SetActive(true);
        AsyncOperation operation = SceneManager.LoadSceneAsync(scene);
        yield return new WaitUntil(() => operation.isDone);
        loadingpanel.SetActive(false);
    }
}
