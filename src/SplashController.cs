using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashController : MonoBehaviour
{
    private AsyncOperation asyncLoadLevel;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Has no caller in this class, so it is presumably triggered from outside, such as by an
    /// animation event or an Invoke.
    /// </summary>
    void GameLoader()
    {
        StartCoroutine(LoadLevel_MM());
    }


    IEnumerator LoadLevel_MM()
    {
        // Single mode unloads the splash scene when "Main" finishes loading.
        asyncLoadLevel = SceneManager.LoadSceneAsync("Main", LoadSceneMode.Single);
        while (!asyncLoadLevel.isDone)
        {
            yield return null;
        }
    }

}
