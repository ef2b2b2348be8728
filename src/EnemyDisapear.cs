using UnityEngine;

/// <summary>
/// Removes the enemy after timeDisapear seconds, 600 by default, with no hits taken.
/// </summary>
public class EnemyDisapear : MonoBehaviour {

    public float timeDisapear = 600;
    public string enemyName;
	void Start () {
      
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
        // Any hit resets the countdown to a fixed 600 seconds, whatever the inspector value.
        timeDisapear = 600;

    }
   
    void Disapear()
    {
      
            Destroy(gameObject);

        
    }
}
