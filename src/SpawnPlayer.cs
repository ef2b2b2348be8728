/*
 * Half a second after Awake, loads one or two player prefabs from Resources by the character names
 * saved in PlayerPrefs. In two-player mode the second instance is flagged as player 2.
 */
using UnityEngine;

public class SpawnPlayer : MonoBehaviour
{

    void Awake()
    {
        Invoke("Spawn", 0.5f);
    }

    void Spawn()
    {
        if (!StaticClass.is2Player)
        {
            string player1 = PlayerPrefs.GetString("P_S_Player1");
            // GetString returns an empty string when the key is missing; character "1" is the default.
            if (string.IsNullOrEmpty(player1))
            {
                player1 = "1";
            }
            SpawnPlayers(player1, false);

        }
        else
        {
            // In two-player mode no default is applied, so both saved names must exist.
            string player1 = PlayerPrefs.GetString("P_S_Player1");
            SpawnPlayers(player1, false);
            string player2 = PlayerPrefs.GetString("P_S_Player2");
            SpawnPlayers(player2, true);
        }
    }

    void SpawnPlayers(string name, bool isplayer2)
    {
        GameObject player;

        // Without the DLC flag, levels below 2 use the fixed point (0, 0, -18) instead of this
        // object's position. Every branch uses the same 35° tilt.
        if (!StaticClass.dlc)
        {
            if (StaticClass.currentLevel >= 2)
            {
                // The saved name is used as the prefab file name under player_prefab.
                player = Instantiate(Resources.Load("characters/character_prefab/player_prefab/" + name),
                transform.position, Quaternion.Euler(35, 0, 0)) as GameObject;
            }
            else
            {
                player = Instantiate(Resources.Load("characters/character_prefab/player_prefab/" + name),
                new Vector3(0f, 0f, -18f), Quaternion.Euler(35, 0, 0)) as GameObject;
            }
        }
        else
        {
            player = Instantiate(Resources.Load("characters/character_prefab/player_prefab/" + name),
             transform.position, Quaternion.Euler(35, 0, 0)) as GameObject;
        }

        // The flag is only written for player 2; player 1 keeps the prefab's value.
        if (isplayer2)
        {
            player.GetComponent<PlayerControlller>().isPlayer2 = isplayer2;
        }
    }
}
