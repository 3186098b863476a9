/*
 * Runs the boot sequence. It shows the "Movie" scene and waits there until other code calls
 * GoNextPhase. It then fades in, swaps to the rain camera if one exists, and loads "Flashback"
 * additively with activation held back. Load progress starts a fade to black, and the new scene
 * may activate only once that fade sets m_fadeDone; "Movie" is then unloaded. The static flag
 * condition_wait_ couples the blocking coroutine with GoNextPhase, while fadeToBlack and fadeIn
 * both drive the same "RainFadeImage" overlay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class BootManager : MonoBehaviour
{
	// Use this for initialization
	void Awake()
	{
		// Keeps this object, and with it the running Start coroutine, alive when LoadScene
		// replaces the active scene.
		DontDestroyOnLoad(transform.gameObject);
	}

	static bool condition_wait_ = false;
	IEnumerator playSceneAndBlock(string scene_name )
	{
		SceneManager.LoadScene(scene_name);

		// The flag is raised after LoadScene is requested, so only a GoNextPhase call made after
		// this point releases the loop below, which yields one frame at a time.
		condition_wait_ = true;

		while (condition_wait_)
		{
			yield return null;
		}
	}

	IEnumerator Start()
	{
		yield return StartCoroutine( playSceneAndBlock("Movie"));
		StartCoroutine(fadeIn());

		yield return new WaitForEndOfFrame();

		m_rainCamera = GameObject.Find("Rain Camera");
		if (m_rainCamera)
		{
			Camera.main.enabled = false;
			m_rainCamera.GetComponent<Camera>().enabled = true;
		}

		bool waitForEndOfSignin = false;

		m_asyncload = SceneManager.LoadSceneAsync("Flashback", LoadSceneMode.Additive);
		// With activation held, Unity stops progress at 0.9 until allowSceneActivation is set,
		// which is why the fade is triggered above 0.85 rather than on completion.
		m_asyncload.allowSceneActivation = false;
		bool fadeStarted = false;
		while (!m_asyncload.isDone)
		{
			if (m_asyncload.progress > 0.85f && !fadeStarted && !waitForEndOfSignin )
			{
				fadeStarted = true;
				StartCoroutine(fadeToBlack());
			}
			// Activation waits for the fade to finish, so the new scene only appears behind a
			// fully black overlay.
			if (m_fadeDone && !m_asyncload.allowSceneActivation)
			{
				m_asyncload.allowSceneActivation = true;
			}
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(0.5f);

		yield return new WaitForSeconds(0.5f);

		SceneManager.UnloadSceneAsync("Movie");
	}

	void OnUserLoginSucceeded()
	{
		Debug.Log("User\tlogged\tin\tsuccessfully.");
		m_signInCompleted = true;
	}

	void OnUserLoginFailed()
	{
		Debug.Log("User\tlogin\tfailed.");
		m_signInCompleted = true;
	}

	public static void GoNextPhase()
	{
		condition_wait_ = false;
	}


	AsyncOperation m_asyncload;
	static GameObject m_rainCamera;
	bool m_fadeDone;
	bool m_signInCompleted;

	/// <summary>
	/// Alpha rises by deltaTime each frame, so the fade takes about one second, followed by a
	/// half-second hold before m_fadeDone is set; with no overlay found it completes after one
	/// frame.
	/// </summary>
	IEnumerator fadeToBlack()
	{
		m_fadeDone = false;
		// Find returns null if the object is absent; the fade is then skipped.
		GameObject fadeObject = GameObject.Find("RainFadeImage");
		Image fadeImage = fadeObject ? fadeObject.GetComponent<Image>() : null;
		if (fadeImage)
		{
			float fadeColor = 0.0f;
			Color color = Color.black;
			color.a = fadeColor;
			while (fadeColor < 1.0f)
			{
				fadeColor += Time.deltaTime;
				color.a = fadeColor;
				fadeImage.color = color;
				yield return new WaitForEndOfFrame();
			}
			color.a = 1.0f;
			fadeImage.color = color;
			yield return new WaitForSeconds(0.5f);
		}
		yield return new WaitForEndOfFrame();
		m_fadeDone = true;
	}
	IEnumerator fadeIn()
	{
		GameObject fadeObject = GameObject.Find("RainFadeImage");
		Image fadeImage = fadeObject ? fadeObject.GetComponent<Image>() : null;
		if (fadeImage)
		{
			float fadeColor = 1.0f;
			Color color = Color.black;
			color.a = fadeColor;
			yield return new WaitForEndOfFrame();
			while (fadeColor > 0.0f)
			{
				// Alpha falls at twice the rate of fadeToBlack, so the overlay clears in about
				// half a second.
				fadeColor -= Time.deltaTime * 2.0f;
				color.a = fadeColor;
				fadeImage.color = color;
				yield return new WaitForEndOfFrame();
			}
			color.a = 0.0f;
			fadeImage.color = color;
		}
		yield return new WaitForEndOfFrame();
	}
}
