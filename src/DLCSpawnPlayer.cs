/*
 * Half a second after Awake, instantiates the saved player characters. Each prefab is loaded from
 * Resources by the name stored in PlayerPrefs, which SelectCharacter writes as the character id.
 */
using UnityEngine;

public class DLCSpawnPlayer : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        Invoke("Spawn",0.5f);
	}
    void Spawn()
    {
        if (!StaticClass.is2Player)
        {
            string name_single_character = PlayerPrefs.GetString("P_S_Player1");
            // Only single-player falls back to character 1 when nothing is saved; the two-player
            // path uses the stored names as they are.
            if (string.IsNullOrEmpty(name_single_character))
            {
                name_single_character = "1";
            }
            SpawnPlayers(name_single_character, false);
        }
        else
        {
            string name_1 = PlayerPrefs.GetString("P_S_Player1");
            SpawnPlayers(name_1, false);
            string name_2 = PlayerPrefs.GetString("P_S_Player2");
            SpawnPlayers(name_2, true);
        }
    }

    void SpawnPlayers(string name,bool isplayer2)
    {
        GameObject player;
        // From level 2 on, players appear at this spawner's position; earlier levels use the fixed
        // point (0, 0, -18). Both cases use a 35 degree X tilt.
        if (StaticClass.currentLevel >= 2)
        {
            player = Instantiate(Resources.Load("characters/character_prefab/player_prefab/" + name), transform.position, Quaternion.Euler(35, 0, 0)) as GameObject;   
        }
        else
        {
            player = Instantiate(Resources.Load("characters/character_prefab/player_prefab/" + name), new Vector3(0,0,-18), Quaternion.Euler(35, 0, 0)) as GameObject;   
        }
        
        // Only the second player is flagged; the first keeps whatever isPlayer2 value the prefab
        // holds.
        if (isplayer2)
        {
            player.GetComponent<PlayerControlller>().isPlayer2 = true;
        }
    }
}
