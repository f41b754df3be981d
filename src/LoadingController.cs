/*
 * Full-screen loading overlay, kept as one instance across scenes and created from a Resources
 * prefab the first time Instance is read. LoadScene shows it, loads a scene asynchronously, runs
 * the optional callback and then hides it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingController : MonoBehaviour
{
    private const string PREFAB_PATH = "Managers/LoadingController";

    [SerializeField]
    private GameObject _container;

    [SerializeField]
    private Text _message;

    private static LoadingController _instance;

    public static LoadingController Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = Instantiate(Resources.Load(PREFAB_PATH)) as GameObject;
                _instance = go.GetComponent<LoadingController>();
            }

            return _instance;
        }
    }

    private void Awake()
    {
        // A second copy is destroyed at once, while the first hides its overlay before registering
        // so that it starts invisible.
        if (_instance != null && _instance != this)
        {
            DestroyImmediate(this.gameObject);
        }
        else
        {
            Hide();
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    public void Hide()
    {
        _container.SetActive(false);
    }

    public void Show(string pMessage = "")
    {
        _container.SetActive(true);
        // An empty message hides the text element, so a bare Show leaves only the container
        // visible.
        if (pMessage == "")
        {
            _message.gameObject.SetActive(false);
        } else
        {
            _message.text = pMessage;
            _message.gameObject.SetActive(true);
        }
    }

    // Movers

    public void LoadScene(string pSceneName, Action pOnSceneLoaded = null)
    {
        Show();
        StartCoroutine(LoadSceneRoutine(pSceneName, pOnSceneLoaded));
    }

    // Coroutines

    private IEnumerator LoadSceneRoutine(string pSceneName, Action pOnSceneLoaded = null)
    {
        AsyncOperation loading = SceneManager.LoadSceneAsync(pSceneName);
        // Polls once per frame, and the coroutine keeps running through the scene swap because
        // this object is kept across loads. The callback then runs while the overlay is still
        // shown.
        while (!loading.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        if (pOnSceneLoaded != null)
        {
            pOnSceneLoaded();
        }
        Hide();
    }
}
