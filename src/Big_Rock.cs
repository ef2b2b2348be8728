/*
 * Drops this object onto a target after time_delay seconds, then plays a one-time impact effect.
 * Start schedules PLay by its name string. Once isPlay is set, Update moves the object toward
 * ground at time_speed, 25 units per second.
 */
using UnityEngine;
using System.Collections;

public class Big_Rock : MonoBehaviour {

	// Use this for initialization
    public float time_delay = 1f;
    public Transform ground;
    public GameObject hit_particle;
    bool isHit;
    bool isPlay;
    float time_speed = 25f;
	void Start () {
        Invoke("PLay", time_delay);
    }
    void Update()
    {
        if (isPlay)
        {
            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, ground.position, time_speed * Time.deltaTime);
            // MoveTowards returns the exact target once it is within one step, so this equality
            // holds on arrival. isHit stops the impact from repeating while the rock rests there.
            if (gameObject.transform.position == ground.position && !isHit)
            {
                gameObject.transform.GetChild(0).gameObject.SetActive(false);
                hit_particle.SetActive(true);
                // Hides hit_particle again 0.7 seconds after the impact.
                StartCoroutine("OffCollider");
                isHit = true;
            }
        }
    }
    void PLay()
    {
        isPlay = true;
    }
    IEnumerator OffCollider()
    {
        yield return new WaitForSeconds(0.7f);
        hit_particle.SetActive(false);
    }
}
