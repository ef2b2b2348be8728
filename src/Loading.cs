using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {
	private float time = 0.0f;
	int nowFram = 0;
	AsyncOperation async = null; // When loading a scene asynchronously


	 public UnityEngine.UI.Image m_pProgress;
	 private int progress;
	
	void Start(){
		StartCoroutine(LoadScenes());
	}

	IEnumerator LoadScenes()
	{
		int nDisPlayProgress = 0;

		// Set up load scene waiting
		async = Application.LoadLevelAsync("SceneGame1");

		// Sceen will not changed in a moment
		async.allowSceneActivation = false;

		// While activation is held back, progress stops at 0.9, so this loop ends there instead of
		// at 1.
		while(async.progress < 0.9f)	// Wait for loading (0.9 is threshold of loading)
		{
			// Calculate number of progress
			progress = (int)(async.progress * 100);

			// Update UI on progress bar
			while(nDisPlayProgress < progress)
			{
				++nDisPlayProgress;
				m_pProgress.fillAmount = nDisPlayProgress / 100.0f;

				// The bar advances at most one percent per frame, e.g. a progress of 0.5 takes 50
				// frames to draw.
				yield return new WaitForEndOfFrame();
			}

			yield return null;
		}

		// Set loading progress to 100%
		progress = 100;

		// 100% update Progress bar
		while(nDisPlayProgress < progress)
		{
			// Fills the rest of the bar to 100% one step per frame before the scene may activate.
			++nDisPlayProgress;
			m_pProgress.fillAmount = nDisPlayProgress / 100.0f;
			
			yield return new WaitForEndOfFrame();
		}

		// Change scene
		async.allowSceneActivation = true;
	}
}
