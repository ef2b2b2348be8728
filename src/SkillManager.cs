/*
 * Runs the skill-assignment screen. It lists the skills a player has unlocked, lets a list button
 * pick a skill id, and saves that id into one of three quick slots in PlayerPrefs under
 * "P_I_Skill{n}_" plus the player name. InitSkill runs on Start and on each later enable, and
 * rebuilds the names, the list and the slot icons from PlayerPrefs. Both slot-assigning methods
 * end in LoadSkillDisplay, which reloads the icons and the full cooldown lengths st1/st2 that
 * Update uses to turn t1/t2 into fill amounts. PlayerSkillKey looks skills up by id through the
 * static intance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
public class SkillManager : MonoBehaviour
{
	public GameObject skillListWindow;
	public GameObject pnskillPlayer1;
  public GameObject pnPlayerID;
  public GameObject pnSkillBody;
  public GameObject forcusSkill;

  /// <summary>
  /// Set to 0 or 1; picks whose row and name prefix a chosen skill is written to. InitSkill resets
  /// it to 0 and ButtonPlayer changes it.
  /// </summary>
  private int Currentplayerid;
  public Text txtName;
  public Text txtPlayerId1;
  public Text txtPlayerId2;
  private bool is2player;

  /// <summary>
  /// Full skill table set in the editor. Every lookup searches it, and the first match wins if ids
  /// repeat.
  /// </summary>
  public List<SkillCharactors> listSkillInit = new List<SkillCharactors>();
  private List<SkillCharactors> listSkill = new List<SkillCharactors>();

  public static SkillManager intance;
  private bool active;

  /// <summary>
  /// Numeric player selection parsed from "P_S_Player1" or "P_S_Player2". int.Parse throws if the
  /// stored string is not a number.
  /// </summary>
  public int loadPlayerID = 1;
  private int[] listskillactive = new int[20];
  private int level = 1;
  /// <summary>
  /// Remaining cooldown per player-1 slot; st1 holds each slot's full length for the fill. Both
  /// need at least three entries.
  /// </summary>
  public float[] t1;
	public float[] st1;

  public string player1Name = "Player0";
  public string player2Name = "Player1";
  public GameObject disCription;
  public GameObject btn_PanenUsing;
  [HideInInspector]
  public int idSkillIdchoose;

  /// <summary>
  /// Skips OnEnable's InitSkill on the first enable, because Start runs InitSkill right after it.
  /// </summary>
  private bool isfirst = true;

  public float[] t2 = new float[3];
  public float[] st2 = new float[3];
  /// <summary>
  /// Index 0 to 2 is player 1's slots and 3 to 5 is player 2's, as set by ButtonSkillClick.
  /// </summary>
  public bool[] isButtonSkill = new bool[6];
  void Awake()
  {
    intance = this;
  }

  // Use this for initialization
  void Start()
  {
    InitSkill();
  }
  public void InitSkill()
  {
    player1Name = "Player" + PlayerPrefs.GetString("P_S_Player1");
    // In one-player games player2Name keeps whatever value it had before.
    if (StaticClass.is2Player)
      player2Name = "Player" + PlayerPrefs.GetString("P_S_Player2");
    is2player = StaticClass.is2Player;
    // The list shows player 1's skills, so the choice goes to player 1 as well.
    Currentplayerid = 0;
    loadPlayerID = int.Parse(PlayerPrefs.GetString("P_S_Player1"));
    LoadItemSkill(loadPlayerID);
    if (is2player == true)
    {
      // Child 1 of the slot panel is player 2's row. It and the player switcher show only in
      // two-player games.
      pnskillPlayer1.transform.GetChild(1).gameObject.SetActive(true);
      pnPlayerID.SetActive(true);

    }
    else
    {
      pnskillPlayer1.transform.GetChild(1).gameObject.SetActive(false);
      pnPlayerID.SetActive(false);

    }
    GetSkillTime();
    LoadSkillDisplay();
  }
  private void OnEnable()
  {
    if (isfirst == false)
    {
      InitSkill();
    }
    isfirst = false;
  }

  void Update()
  {
    for (int i = 0; i < 3; i++)
    {

      if (t1[i] > 0)
      {
        t1[i] -= Time.deltaTime;
        // The fill grows toward 1 as time runs out, e.g. t1 of 0.5 with st1 of 2 gives 0.75.
        pnskillPlayer1.transform.GetChild(0).GetChild(i).GetChild(1).GetComponent<Image>().fillAmount = 1 - t1[i] / st1[i];

      }

      if (is2player == true)
      {
        if (t2[i] > 0)
        {
          t2[i] -= Time.deltaTime;
          pnskillPlayer1.transform.GetChild(1).GetChild(i).GetChild(1).GetComponent<Image>().fillAmount = 1 - t2[i] / st2[i];

        }
      }
    }
  }
  public void LoadItemSkill(int playerID)
  {

    // Entry j fills list child j, so the window needs at least as many children as there are
    // matches.
    listSkill = GetSkillByPlayerID(playerID);
    for (int j = 0; j < listSkill.Count; j++)
    {
      skillListWindow.transform.GetChild(j).gameObject.SetActive(true);
      skillListWindow.transform.GetChild(j).GetChild(0).GetComponent<Image>().sprite = listSkill[j].icon;
      skillListWindow.transform.GetChild(j).GetChild(2).GetComponent<Text>().text = listSkill[j].skillName;
      skillListWindow.transform.GetChild(j).GetChild(2).GetComponent<Text>().text = listSkill[j].ID.ToString();
      int id = listSkill[j].ID;
      // Copying the id into a per-iteration local gives each listener its own value instead of the
      // shared loop variable.
      skillListWindow.transform.GetChild(j).GetComponent<Button>().onClick.AddListener(delegate { idSkillIdchoose = id; });
    }
    // Hides leftover children, e.g. 4 matches in a 6-child window turns off children 4 and 5.
    if (listSkill.Count < skillListWindow.transform.childCount)
    {
      for (int i = listSkill.Count; i < skillListWindow.transform.childCount; i++)
      {
        skillListWindow.transform.GetChild(i).gameObject.SetActive(false);
      }
    }
  }

  public List<SkillCharactors> GetSkillByPlayerID(int _playerId)
  {
    // The level is stored per numeric player id and defaults to 1 when unset, so only level-1
    // unlocks show at first.
    level = PlayerPrefs.GetInt("P_I_Level_" + _playerId.ToString(), 1);

    // FindAll returns an empty list when nothing matches, which hides every list child.
    return listSkillInit.FindAll(delegate (SkillCharactors m) { return m.playerID == _playerId && m.levelUnlock <= level; });
  }
  public SkillCharactors GetSkillID(int _id)
  {
    // Returns null when no skill has this id; the callers in this class check for that.
    return listSkillInit.Find(delegate (SkillCharactors m) { return m.ID == _id; });
  }
  public SkillCharactors GetSkillByPlayerID_SkillID(int _id, int _playID)
  {
    return listSkillInit.Find(delegate (SkillCharactors m) { return (m.ID == _id && m.playerID == _playID); });
  }
	/// <summary>
	/// đổi skill
	/// </summary>
  public void ButtonSkillClickChooseSkill(int idButton)
  {

    // Only the pressed slot changes. Its icon and player-specific key get the chosen id, e.g. slot
    // 1 for "Player0" saves "P_I_Skill2_Player0".
    for (int i = 0; i < 3; i++)
    {
      if (i == idButton)
      {
        SkillCharactors skill = GetSkillID(idSkillIdchoose);
        if (skill != null)
        {
          pnskillPlayer1.transform.GetChild(Currentplayerid).GetChild(idButton).GetChild(1).GetComponent<Image>().sprite = skill.icon;
          if (Currentplayerid == 0)
          {
            PlayerPrefs.SetInt("P_I_Skill" + (i + 1) + "_" + player1Name, idSkillIdchoose);
          }
          else
          {
            PlayerPrefs.SetInt("P_I_Skill" + (i + 1) + "_" + player2Name, idSkillIdchoose);
          }
        }
      }
    }
    btn_PanenUsing.SetActive(false);
    GetSkillTime();
    LoadSkillDisplay();
  }
	/// <summary>
	/// dùng thanh skill nhanh chọn skill
	/// </summary>
  public void ChooseSkill(int idButton)
  {
    // Saves the id into the pressed slot and zeroes any other slot of the same player that holds
    // it, so an id sits in at most one slot. E.g. choosing 7 for slot 0 while slot 2 holds 7
    // leaves slot 2 at 0, which shows no icon.
    SkillCharactors skill = GetSkillID(idSkillIdchoose);
    if (skill != null)
    {
      if (idButton == 0)
      {
        if (Currentplayerid == 0)
        {
          PlayerPrefs.SetInt("P_I_Skill1_" + player1Name, idSkillIdchoose);
          if (idSkillIdchoose == PlayerPrefs.GetInt("P_I_Skill2_" + player1Name))
          {
            PlayerPrefs.SetInt("P_I_Skill2_" + player1Name, 0);
          }
          if (idSkillIdchoose == PlayerPrefs.GetInt("P_I_Skill3_" + player1Name))
          {
            PlayerPrefs.SetInt("P_I_Skill3_" + player1Name, 0);
          }
        }
        else
        {
          PlayerPrefs.SetInt("P_I_Skill1_" + player2Name, idSkillIdchoose);
          if (idSkillIdchoose == PlayerPrefs.GetInt("P_I_Skill2_" + player2Name))
          {
            PlayerPrefs.SetInt("P_I_Skill2_" + player2Name, 0);
          }
          if (idSkillIdchoose == PlayerPrefs.GetInt("P_I_Skill3_" + player2Name))
          {
            PlayerPrefs.SetInt("P_I_Skill3_" + player2Name, 0);
          }
        }
      }
      else if (idButton == 1)
      {
        if (Currentplayerid == 0)
        {
          PlayerPrefs.SetInt("P_I_Skill2_" + player1Name, idSkillIdchoose);
          if (idSkillIdchoose == PlayerPrefs.GetInt("P_I_Skill1_" + player1Name))
          {
            PlayerPrefs.SetInt("P_I_Skill1_" + player1Name, 0);
          }
          if (idSkillIdchoose == PlayerPrefs.GetInt("P_I_Skill3_" + player1Name))
          {
            PlayerPrefs.SetInt("P_I_Skill3_" + player1Name, 0);
          }

        }
        else
        {
          PlayerPrefs.SetInt("P_I_Skill2_" + player2Name, idSkillIdchoose);
          if (idSkillIdchoose == PlayerPrefs.GetInt("P_I_Skill1_" + player2Name))
          {
            PlayerPrefs.SetInt("P_I_Skill1_" + player2Name, 0);
          }
          if (idSkillIdchoose == PlayerPrefs.GetInt("P_I_Skill3_" + player2Name))
          {
            PlayerPrefs.SetInt("P_I_Skill3_" + player2Name, 0);
          }
        }
      }
      else
      {
        if (Currentplayerid == 0)
        {
          PlayerPrefs.SetInt("P_I_Skill3_" + player1Name, idSkillIdchoose);
          if (idSkillIdchoose == PlayerPrefs.GetInt("P_I_Skill1_" + player1Name))
          {
            PlayerPrefs.SetInt("P_I_Skill1_" + player1Name, 0);
          }
          if (idSkillIdchoose == PlayerPrefs.GetInt("P_I_Skill2_" + player1Name))
          {
            PlayerPrefs.SetInt("P_I_Skill2_" + player1Name, 0);
          }
        }
        else
        {
          PlayerPrefs.SetInt("P_I_Skill3_" + player2Name, idSkillIdchoose);
          if (idSkillIdchoose == PlayerPrefs.GetInt("P_I_Skill1_" + player2Name))
          {
            PlayerPrefs.SetInt("P_I_Skill1_" + player2Name, 0);
          }
          if (idSkillIdchoose == PlayerPrefs.GetInt("P_I_Skill2_" + player2Name))
          {
            PlayerPrefs.SetInt("P_I_Skill2_" + player2Name, 0);
          }
        }
      }
    }

    btn_PanenUsing.SetActive(false);
    // Returns UI focus to forcusSkill once the selection panel closes.
    EventSystem.current.SetSelectedGameObject(forcusSkill);
    GetSkillTime();
    LoadSkillDisplay();
  }
  public void ButtonPlayer(int id)
  {
    // Reloads only the list for the newly picked player; the slot icons stay as LoadSkillDisplay
    // left them.
    if (Currentplayerid != id)
    {
      Currentplayerid = id;
      if (id == 0)
      {
        loadPlayerID = int.Parse(PlayerPrefs.GetString("P_S_Player1"));
      }
      else
      {
        loadPlayerID = int.Parse(PlayerPrefs.GetString("P_S_Player2"));
      }
      LoadItemSkill(loadPlayerID);

    }
  }
  public void GetSkillTime()
  {
  }
	/// <summary>
	/// load skill dùng
	/// </summary>
  public void LoadSkillDisplay()
  {
    for (int i = 0; i < 3; i++)
    {
      int id1 = PlayerPrefs.GetInt("P_I_Skill" + (i + 1) + "_" + player1Name, 0);
      SkillCharactors sk1 = GetSkillID(id1);
      // Falls back to 1 for an empty slot or a cooldown of 0 or less, so Update's t1/st1 does not
      // divide by zero.
      st1[i] = sk1 != null && sk1.cooldown > 0 ? sk1.cooldown : 1;
      // An empty slot (id 0, no such skill) shows no icon.
      pnskillPlayer1.transform.GetChild(0).GetChild(i).GetChild(1).GetComponent<Image>().sprite = sk1 != null ? sk1.icon : null;
      if (is2player == true)
      {
        // Player 2's slots use the same key pattern with player2Name, which InitSkill updates only
        // in two-player games.
        int id2 = PlayerPrefs.GetInt("P_I_Skill" + (i + 1) + "_" + player2Name, 0);
        SkillCharactors sk2 = GetSkillID(id2);
        st2[i] = sk2 != null && sk2.cooldown > 0 ? sk2.cooldown : 1;
        pnskillPlayer1.transform.GetChild(1).GetChild(i).GetChild(1).GetComponent<Image>().sprite = sk2 != null ? sk2.icon : null;

      }

    }
  }
	/// <summary>
	/// sử dụng skill
	/// </summary>
  public void ButtonSkillClick(int i)
  {
    // Buttons 3 to 5 map to player 2's slots in t2, e.g. button 4 checks t2[1]. The flag is set
    // only once that countdown is at or below 0.
    if (i > 2)
    {
      if (t2[i - 3] <= 0)
      {
        isButtonSkill[i] = true;
      }
    }
    else
    if (t1[i] <= 0)
    {

      isButtonSkill[i] = true;
    }
  }

  public void CloseSkillPanel()
  {
    // Hides the body, the selection panel and the description together.
    pnSkillBody.SetActive(false);
    btn_PanenUsing.SetActive(false);
    disCription.SetActive(false);
  }

}
