/*
 * Shows a splash scene for splashScreenLength seconds, then loads the scene with build index
 * scene. Meanwhile Start sets up Google Play services and signs in, unless a refused sign-in was
 * recorded. LoadGame stops this component's coroutines before loading.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameLoadScript : MonoBehaviour {

    public int scene;
    public string sceneName;

    public float splashScreenLength;

    AsyncOperation gameLoading;

    void Start()
    {
        // Invoke finds LoadGame by its name string, so renaming that method silently stops the
        // load.
        Invoke("LoadGame", splashScreenLength);
        GooglePlayIntegrationScript.SetUpServices();
        if (!GooglePlayIntegrationScript.CheckIfRefusedSignIn())
        {
            GooglePlayIntegrationScript.GameLoadSignIn();
        }
    }

    IEnumerator LoadNewScene()
    {
        float startTime = Time.time;

        while (Time.time - startTime < splashScreenLength)
        {
            yield return null;
        }


        LoadGame();
    }

    void LoadGame()
    {
        //break all coroutines just in case
        StopAllCoroutines();

        SceneManager.LoadScene(scene);
    }
}
