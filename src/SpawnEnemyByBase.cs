/*
 * Runs timed raids. Start plays a warning after 5 seconds and then every timeSpawn seconds. Each
 * warning spawns a random prefab 15 seconds later at a random listed point, shows an announcement
 * panel for 5 seconds, and loads the enemy's icon from Resources by prefab name.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpawnEnemyByBase : MonoBehaviour
{
    public Transform[] listTranform;

    public GameObject[] enemies;

    public GameObject panelAnoument;

    public Text anoument;

    public Image enemyIcon;

    AudioSource warningClip;

    public int timeSpawn = 100;

    void Start()
    {
        warningClip = gameObject.GetComponent<AudioSource>();
        InvokeRepeating("Warning", 5, timeSpawn);
    }

    void Warning()
    {
        warningClip.Play();
        Invoke("Spawn", 15);
    }

    void Spawn()
    {
        panelAnoument.SetActive(true);
        Invoke("ClosePanel", 5);
        int ran = Random.Range(0, listTranform.Length);
        Vector3 offset = Vector3.zero;
        // Each axis gets its own integer offset from -3 to 2, so the spawn lands up to 3 units
        // from the chosen point on x and on z.
        offset.x += Random.Range(-3, 3);
        offset.z += Random.Range(-3, 3);
        int ranPre = Random.Range(0, enemies.Length);
        Instantiate(enemies[ranPre], listTranform[ran].position + offset, Quaternion.identity);

        Announce(enemies[ranPre].name, listTranform[ran].name);
    }

    void Announce(string enemyName, string positionName)
    {
        enemyIcon.sprite = Resources.Load<Sprite>("Arts/IconBoss/" + enemyName + "Icon");
        anoument.text = enemyName + " has spawn at " + positionName + " !";
    }

    void ClosePanel()
    {
        panelAnoument.SetActive(false);
    }
}
