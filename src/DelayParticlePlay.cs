/*
 * Reveals children 1 to number_child - 1 one after another, while child 0 is left as it is.
 */
using UnityEngine;
using System.Collections;

public class DelayParticlePlay : MonoBehaviour {

    float time;
    public int number_child;
    public float time_delay = 0.1f;
    void Awake () {
        for (int i = 1; i < number_child; i++)
        {
            StartCoroutine("SkillDelay",i);
        }
	}

    IEnumerator SkillDelay(int i)
    {
        // Each coroutine runs this line before its first yield, inside Awake's loop, so the waits
        // add up: with 0.1, child 1 shows at 0.1 s and child 2 at 0.2 s.
        time += time_delay;
        yield return new WaitForSeconds(time);        
        gameObject.transform.GetChild(i).gameObject.SetActive(true);
    }
}
