using UnityEngine;

public class LoadingScene : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        // Loads whichever scene StaticClass.checkPoint names as soon as this scene starts.
        Application.LoadLevel(StaticClass.checkPoint);
	}
}
