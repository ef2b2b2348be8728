/*
 * Unlocks teleport point teleId the first time the player enters its trigger. It saves a 1 under
 * "P_I_Tele" + teleId, lights the point, refreshes the menu through TeleUI.instance and shows a
 * message. While the player stays inside, E or joystick button 2 toggles the dropdown and
 * refreshes its buttons; leaving closes it.
 */
using UnityEngine;

public class UnlockTelePort : MonoBehaviour
{
    public int teleId;
    private int unlocked;
    public GameObject pointLight;
    public GameObject btnTele;
    public GameObject dropdownTele;
    bool isOpen, isStay = false;
    // Use this for initialization
    void Start()
    {
        // With no saved key, unlocked stays 0 and the light stays off.
        if (PlayerPrefs.HasKey("P_I_Tele" + teleId))
        {
            unlocked = PlayerPrefs.GetInt("P_I_Tele" + teleId);
        }

        if (unlocked > 0)
        {
            pointLight.SetActive(true);
        }

        // Before level 2 the extra button is hidden whenever it is assigned.
        if (StaticClass.currentLevel < 2 && btnTele)
        {
            btnTele.SetActive(false);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isStay = true;
            // Saves only on the first entry. Later entries just set isStay.
            if (unlocked < 1)
            {
                unlocked = 1;
                PlayerPrefs.SetInt("P_I_Tele" + teleId, 1);
                pointLight.SetActive(true);
                TeleUI.instance.Check();
                ShowText.instance.AddText("传送已解锁");
            }
        }
    }

    void Update()
    {
        if ((Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.JoystickButton2)))
        {
            if (isStay)
            {
                if (!isOpen)
                {
                    isOpen = true;
                    dropdownTele.transform.localScale = new Vector3(1f, 1f, 1f);
                    dropdownTele.gameObject.GetComponent<TeleUI>().Check();
                }
                else
                {
                    isOpen = false;
                    dropdownTele.transform.localScale = Vector3.zero;
                }
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isStay = false;
            isOpen = false;
            dropdownTele.transform.localScale = Vector3.zero;
        }
    }
}
