/*
 * Destroys this object once timeDisapear seconds have been counted down in Update; timeStart keeps
 * the configured value so that each hit can restart the countdown.
 */
using UnityEngine;

public class EnemyDisapear : MonoBehaviour {

    public float timeDisapear = 600;
    public string enemyName;
    float timeStart;
	void Start () {
        timeStart = timeDisapear;
	}
	
	void Update () {
        if (timeDisapear > 0)
        {
            timeDisapear -= Time.deltaTime;

        }
        else
        {
            Disapear();

        }
	}
    void TakeDamage(int amount)
    {
        // Any hit restarts the countdown from the configured time.
        timeDisapear = timeStart;

    }
   
    void Disapear()
    {
      
            Destroy(gameObject);

        
    }
}
