/*
 * Begins loading the DollList scene asynchronously when this component starts, replacing the
 * current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class IntroScreen : MonoBehaviour
{
	void Start ()
	{
		StartCoroutine(LoadScene());
	}

	IEnumerator LoadScene()
	{
		AsyncOperation operation = SceneManager.LoadSceneAsync("DollList");
		while(!operation.isDone) {
			// Polls once per physics step until loading completes.
			yield return new WaitForFixedUpdate();
		}
	}
}
