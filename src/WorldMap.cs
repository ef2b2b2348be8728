/*
 * Four public handlers, each copying one toggle's isOn state onto the active state of its matching
 * description object on the world map: NPC, enemy, teleport and land name.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldMap : MonoBehaviour {

    public Toggle tg_npc, tg_enemy, tg_tele_port, tg_land_name;
    public GameObject des_npc, des_enemy, des_tele_port, des_land_name;
    /// <summary>
    /// isOn is read at call time, so the toggle must already hold its new value when a handler
    /// runs.
    /// </summary>
    public void Tg_NPC_click()
    {
        if (tg_npc.isOn)
        {
            des_npc.SetActive(true);
        }
        else
        {
            des_npc.SetActive(false);
        }
    }

    public void Tg_Enemy_click()
    {
        if (tg_enemy.isOn)
        {
            des_enemy.SetActive(true);
        }
        else
        {
            des_enemy.SetActive(false);
        }
    }

    public void Tg_Tele_click()
    {
        if (tg_tele_port.isOn)
        {
            des_tele_port.SetActive(true);
        }
        else
        {
            des_tele_port.SetActive(false);
        }
    }

    public void Tg_Land_Name_click()
    {
        if (tg_land_name.isOn)
        {
            des_land_name.SetActive(true);
        }
        else
        {
            des_land_name.SetActive(false);
        }
    }
}
