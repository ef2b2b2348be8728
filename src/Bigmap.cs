using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves the player marker on the map child and flips the map's own visibility with Tab. The map is
/// hidden by scaling, so this component keeps updating and Tab can reopen it.
/// </summary>
public class Bigmap : MonoBehaviour
{
    private RectTransform player_map;
    private Transform player;
    private Vector2 position_player_map = new Vector2();
    private bool isopen = false;

    void Awake()
    {
        player_map = gameObject.transform.GetChild(1).GetComponent<RectTransform>();
    }

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Tab))
        {
            isopen = !isopen;
            transform.localScale = isopen ? Vector3.one : Vector3.zero;
        }
        PlayerPosition();
    }
    void PlayerPosition()
    {
        if(player != null)
        {
            // World X/Z map onto the marker's anchored X/Y. For example, player at x=65.04, z=66
            // gives a marker at (41, 41).
            position_player_map.x = player.position.x/3.252f + 21;
            position_player_map.y = player.position.z/3.3f + 21;
            player_map.anchoredPosition = position_player_map;
        }
        else
        {
            // Retries the lookup while the player is missing.
            GameObject found = GameObject.FindGameObjectWithTag("Player");
            player = found != null ? found.transform : null;
        }
    }
}
