/*
 * Destroys its game object about six seconds after start: a five-second Invoke, then a one-second
 * Destroy delay.
 */
using UnityEngine;

public class ConveyFinish : MonoBehaviour {
    private int id;
    public float time = 1800f;
	// Use this for initialization
	void Start () {        
        Invoke("ResestNewQuest", 5);
    }
	
    void ResestNewQuest()
    {
        Destroy(gameObject, 1);
    }
}
