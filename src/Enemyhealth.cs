/*
 * Shows a health bar for a few seconds after each hit and keeps it from mirroring when the parent
 * flips. HealthEnemyUpdate scales the bar child to the given fraction and makes this object
 * visible, and a 3-second timer hides it again by zeroing its x scale. Update gives this object's
 * x scale the same sign as the parent's, so their product stays positive.
 */
using UnityEngine;

public class Enemyhealth : MonoBehaviour 
{
    private GameObject healthBar;
    private GameObject owner;

    void Awake ()
    {
        healthBar = gameObject.transform.GetChild(1).gameObject;
        healthBar.transform.localScale = new Vector3(1f, 1f, 1f);
        owner = gameObject.transform.parent.gameObject;
        // Recorded before OffHealth zeroes the x scale, so OnHealth can restore the visible width.
        localScale_x = gameObject.transform.localScale.x;
        OffHealth();
    }

    private float localScale_x;

    public void HealthEnemyUpdate(float fraction)
    {
        OnHealth();
        // Cancelling first restarts the countdown, so repeated hits keep the bar visible until 3
        // seconds after the last one.
        CancelInvoke("OffHealth");
        Invoke("OffHealth",3f);
        if(fraction <= 0)
        { 
            healthBar.gameObject.transform.parent.gameObject.SetActive(false); 
        }
        healthBar.transform.localScale = new Vector3(fraction, 1f, 1f);
    }


    public void HealthEnemyAlive()
    {
        healthBar.transform.localScale = new Vector3(1f, 1f, 1f);
        healthBar.gameObject.transform.parent.gameObject.SetActive(true);
    }

    void Update ()
    {
        if(owner.transform.localScale.x > 0)
        {
            gameObject.transform.localScale = new Vector3(Mathf.Abs(gameObject.transform.localScale.x), gameObject.transform.localScale.y, gameObject.transform.localScale.z);
        }
        else
        {
            // A hidden bar has x scale 0, and Abs(0) * -1 is still 0, so flipping never reveals
            // it.
            gameObject.transform.localScale = new Vector3( Mathf.Abs(gameObject.transform.localScale.x) * -1, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
        }
    } 
    private void OffHealth()
    {
        gameObject.transform.localScale = new Vector3(0f, gameObject.transform.localScale.y, gameObject.transform.localScale.z);

    }
    private void OnHealth()
    {
        gameObject.transform.localScale = new Vector3(localScale_x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
    }
}
