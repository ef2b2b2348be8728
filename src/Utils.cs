/*
 * Static helpers shared across gameplay: armor-reduced damage, percentage rolls, nearest-object
 * search, and PlayerPrefs updates for money, crafting gems, a full save and story unlocks.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Utils {

    /// <summary>
    /// Damage never drops below 1: 10 against armor 4 gives 7, and any damage at or under the armor
    /// gives 1.
    /// </summary>
    public static int TakeDamageByArmor(int damage, int armor)
    {
        if (damage > armor)
        {
            return damage - armor + 1;
        }
        return 1;
    }

    /// <summary>
    /// Range(0, 100) yields 0..99 and the test is &lt;=, so percent 30 passes on 31 of 100 values.
    /// Percent 0 still passes one time in 100, and 99 or more always passes.
    /// </summary>
    public static bool RandomPercent(int percent)
    {
        int ran = UnityEngine.Random.Range(0, 100);
        if(ran <= percent)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// listPlayers must be non-empty. The search starts from the first entry and switches only to a
    /// strictly closer entry at non-zero distance, so ties keep the earlier one. The first entry is
    /// kept even at zero distance.
    /// </summary>
    public static GameObject NearestPlayer(Transform transform, GameObject[] listPlayers)
    {
        GameObject nearest = listPlayers[0];
        if (listPlayers.Length > 1)
        {
            float distance = Vector3.Distance(listPlayers[0].transform.position, transform.position);

            for (int i = 1; i < listPlayers.Length; i++)
            {
                float distanceNext = Vector3.Distance(listPlayers[i].transform.position, transform.position);
                if (distance > distanceNext && distanceNext > 0)
                {
                    distance = distanceNext;
                    nearest = listPlayers[i];
                }
            }
        }
        return nearest;
    }

    /// <summary>
    /// Requires a non-empty array. Returns the nearest entry, passing over those at zero distance
    /// (this object itself).
    /// </summary>
    public static GameObject NearestEnemy(Transform transform, GameObject[] listEnemies)
    {
        GameObject nearest = listEnemies[0];
        if (listEnemies.Length > 1)
        {
            if (Vector3.Distance(listEnemies[0].transform.position, transform.position) == 0)
                nearest = listEnemies[1];

            // Example: with distances 0, 5 and 3, the seed becomes entry 1 at 5, then entry 2 at 3
            // wins.
            float distance = Vector3.Distance(nearest.transform.position, transform.position);
           
            for (int i = 1; i < listEnemies.Length; i++)
            {

                float distanceNext = Vector3.Distance(listEnemies[i].transform.position, transform.position);
               
                if (distance > distanceNext && distanceNext > 0)
                {
                    distance = distanceNext;
                    nearest = listEnemies[i];
                }
            }
        }
        return nearest;
    }

 

    /// <summary>
    /// Does nothing until P_I_Money exists. Otherwise it adds the amount, which may be negative,
    /// and floors the stored total at 0, so 50 - 80 saves 0.
    /// </summary>
    public static void AddMoney(int money)
    {
        if (PlayerPrefs.HasKey("P_I_Money"))
        {
            int total = PlayerPrefs.GetInt("P_I_Money");
            total += money;
            if (total > 0)
            {
                PlayerPrefs.SetInt("P_I_Money", total);
            }
            else
            {
                PlayerPrefs.SetInt("P_I_Money", 0);
            }
        }
    }

    /// <summary>
    /// Counts one more gem of the given type; a missing key starts at 0.
    /// </summary>
    public static void AddItemCraft(int type)
    {
        int count = PlayerPrefs.GetInt("P_I_Gem" + type);
        count += 1;
        PlayerPrefs.SetInt("P_I_Gem" + type, count);
    }

    /// <summary>
    /// Writes a single snapshot of stats and position, then PlayerPrefs.Save writes them to disk.
    /// </summary>
    public static void SaveGame(int level, int exp, int mainTBullet, int health, int grenade, int stamina, float x, float y, float z)
    {
        PlayerPrefs.SetInt("P_I_Level", level);
        PlayerPrefs.SetInt("P_I_Exp", exp);
        PlayerPrefs.SetInt("P_I_MainCurrentBullet", mainTBullet);
        PlayerPrefs.SetInt("P_I_Health", health);
        PlayerPrefs.SetInt("P_I_Grenade", grenade);
        PlayerPrefs.SetInt("P_I_Stamina", stamina);
        PlayerPrefs.SetFloat("P_F_PosX", x);
        PlayerPrefs.SetFloat("P_F_PosY", y);
        PlayerPrefs.SetFloat("P_F_PosZ", z);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Only the first unlock of an id shows the message; later calls change nothing.
    /// </summary>
    public static void  UnlockStory(int id)
    {
        if(PlayerPrefs.GetInt("P_I_Story" + id) != 1)
        {
            PlayerPrefs.SetInt("P_I_Story" + id, 1);
            ShowText.instance.AddText("Lore Unlocked");
        }
    }
}
