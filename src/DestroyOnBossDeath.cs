/*
 * Finds the object named ObjectDestroyName at start and destroys it along with this one.
 */
using UnityEngine;

public class DestroyOnBossDeath : MonoBehaviour {

	public GameObject explosion;

    GameObject Gate;
    public string ObjectDestroyName;
    void Start()
    {
        Gate = GameObject.Find(ObjectDestroyName);
    }
    void OnDestroy () {
        if(Gate)
            Destroy(Gate);
    }
}
