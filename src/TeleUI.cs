/*
 * Manages the teleport menu. Check reads the five "P_I_Tele1".."P_I_Tele5" unlock flags from
 * PlayerPrefs, creating any missing key as 0, and shows the button for each unlocked point.
 * SelectPositon stores the chosen point in StaticClass.telePos, finds player one's PlayerTele and
 * marks it to process the teleport, then hides the menu. The static instance lets unlock triggers
 * refresh the buttons.
 */
using UnityEngine;

public class TeleUI : MonoBehaviour
{

    public GameObject[] listButton;
    /// <summary>
    /// A missing key leaves its field at its previous value, which starts at 0.
    /// </summary>
    int tele1, tele2, tele3, tele4, tele5;
    public static TeleUI instance;
    // Use this for initialization
    void Start()
    {
        // Set in Start, so the instance is only available after this object's first frame.
        instance = this;
        telePanel = GameObject.Find("TelePanel").transform;
    }

    void OnEnable()
    {
        // OnEnable runs before Start, so this first Check happens before telePanel is looked up.
        Check();
    }

    public void Check()
    {
        if (PlayerPrefs.HasKey("P_I_Tele1"))
        {
            tele1 = PlayerPrefs.GetInt("P_I_Tele1");
        }
        else
        {
            PlayerPrefs.SetInt("P_I_Tele1", 0);
        }

        if (PlayerPrefs.HasKey("P_I_Tele2"))
        {
            tele2 = PlayerPrefs.GetInt("P_I_Tele2");
        }
        else
        {
            PlayerPrefs.SetInt("P_I_Tele2", 0);
        }

        if (PlayerPrefs.HasKey("P_I_Tele3"))
        {
            tele3 = PlayerPrefs.GetInt("P_I_Tele3");
        }
        else
        {
            PlayerPrefs.SetInt("P_I_Tele3", 0);
        }

        if (PlayerPrefs.HasKey("P_I_Tele4"))
        {
            tele4 = PlayerPrefs.GetInt("P_I_Tele4");
        }
        else
        {
            PlayerPrefs.SetInt("P_I_Tele4", 0);
        }

        if (PlayerPrefs.HasKey("P_I_Tele5"))
        {
            tele5 = PlayerPrefs.GetInt("P_I_Tele5");
        }
        else
        {
            PlayerPrefs.SetInt("P_I_Tele5", 0);
        }

        // Buttons are only switched on here, with index 0 matching Tele1. listButton needs at
        // least five entries.
        if (tele1 > 0)
        {
            listButton[0].SetActive(true);
        }

        if (tele2 > 0)
        {
            listButton[1].SetActive(true);
        }

        if (tele3 > 0)
        {
            listButton[2].SetActive(true);
        }

        if (tele4 > 0)
        {
            listButton[3].SetActive(true);
        }

        if (tele5 > 0)
        {
            listButton[4].SetActive(true);
        }
    }
    Transform telePanel;
    GameObject[] player;
    PlayerTele playerTele;
    public void SelectPositon(int pos)
    {
        StaticClass.telePos = pos;
        Search();

        playerTele.isProcess = true;
        // Hidden by scale rather than deactivation, so the object stays active.
        transform.localScale = Vector3.zero;
    }

    public void TeleToMainBase()
    {
        // telePanel is found by the name "TelePanel" in Start.
        telePanel.localScale = new Vector3(1f, 1f, 1f);
    }

    void Search()
    {
        // In single-player mode this uses the first "Player"-tagged object. In two-player mode it
        // uses the one whose isPlayer2 is false. If neither is found, playerTele keeps its
        // previous value.
        if (!StaticClass.is2Player)
        {
            playerTele = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerTele>();
        }
        else
        {
            player = GameObject.FindGameObjectsWithTag("Player");
            foreach (GameObject p in player)
            {
                if (!p.GetComponent<PlayerControlller>().isPlayer2)
                {
                    playerTele = p.GetComponent<PlayerTele>();
                    break;
                }
            }
        }
    }
}
