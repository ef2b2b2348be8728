/*
 * Runs the main menu. An Animator integer named "state" switches between the main, option,
 * language and character-select screens, and each switch moves controller focus to that screen's
 * first control. Button handlers play a click at the saved effect volume, and Cancel returns to
 * the main screen. Play and continue write the chosen mode, player and level into StaticClass and
 * PlayerPrefs before a scene is loaded. The reset handlers erase saved progress, and continue also
 * counts joysticks to assign them to players.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainMenu : MonoBehaviour 
{
    public GameObject _GO_select_character;
    public Button btn_select_default;
    Animator animator;
    public AudioClip click_audio;

    AudioSource audios;
	/// <summary>
	/// Values written to the Animator's "state" parameter by the screen handlers below.
	/// </summary>
	const int MAIN_MENU = 0;
	const int OPTION_IN = 1;
	const int LANGUAGE_IN = 2;
	const int SELECT_CHARACTER_IN = 3;
    public GameObject forcusSelectPlayer, forcusOption, forcuslanguage, forcusMain, forcusCreadit, forcusReset;

    public GameObject btn_continue;
    public Toggle windows_mode;
    public GameObject credit_panel, leader_board_panel, reset_GO;
    Resolution[] resolutions;
    public Dropdown dropdownMenu;
    public GameObject drop;
    int joystickNumberConnect;

    /// <summary>
    /// Restoring timeScale to 1 keeps the menu running even if this scene was entered while the
    /// game was paused. Continue is shown only when a P_I_Continue save key exists.
    /// </summary>
    void Awake()
    {
        Time.timeScale = 1;
        if (!PlayerPrefs.HasKey("P_I_Continue"))
        {
            btn_continue.SetActive(false);
        }
        else
        {
            btn_continue.SetActive(true);
        }
    }
    void Start () 
    {
		btn_select_default.Select();
		// Both components are read from this GameObject and then used by the handlers without null
		// checks.
		animator = GetComponent<Animator>();
		audios = GetComponent<AudioSource>();
	}
	
	void Update () {
		// Cancel goes back from any screen, and on the main screen it still replays the click and
		// resets focus.
		if(Input.GetButtonDown("Cancel"))
		{
			btn_back_click();
		}

	}

	public void btn_option_click()
	{
		PlayAudio(click_audio);
		animator.SetInteger("state", OPTION_IN);
        EventSystem.current.SetSelectedGameObject(forcusOption);
    }
	
	public void btn_language_click()
	{
		PlayAudio(click_audio);
		animator.SetInteger("state", LANGUAGE_IN);
        EventSystem.current.SetSelectedGameObject(forcuslanguage);
    }

	public void btn_back_click()
	{
		PlayAudio(click_audio);
		animator.SetInteger("state", MAIN_MENU);
        EventSystem.current.SetSelectedGameObject(forcusMain);
    }
    public void btn_LeaderBoard_click()
    {
        PlayAudio(click_audio);
        Application.LoadLevel("LeaderBoard");
    }
	public void btn_play_click(bool is_2_player)
	{
        // dlc is cleared here and set in btn_dlc, so character select always knows which entry
        // path led to it.
        StaticClass.dlc = false;
        PlayAudio(click_audio);
		StaticClass.is2Player = is_2_player;
        animator.SetInteger("state", SELECT_CHARACTER_IN);
        EventSystem.current.SetSelectedGameObject(forcusSelectPlayer);
    }

	void PlayAudio(AudioClip audio_clip)
	{
		// A missing clip is skipped, so the handlers work without a sound assigned.
		if(audio_clip)
		{
			audios.PlayOneShot(audio_clip, StaticClass.volume_sound_effect_current);
		}
	}

	public void btn_quit_game()
	{
		Application.Quit();
	}

    public void btn_close_credit()
    {
        PlayAudio(click_audio);
        credit_panel.SetActive(false);
        EventSystem.current.SetSelectedGameObject(forcusMain);
    }

    public void btn_credit_click()
    {
        PlayAudio(click_audio);
        credit_panel.SetActive(true);
        EventSystem.current.SetSelectedGameObject(forcusCreadit);
    }
    public void btn_close_leader()
    {
        PlayAudio(click_audio);
        leader_board_panel.SetActive(false);
    }
    public void btn_leader_click()
    {
        PlayAudio(click_audio);
        leader_board_panel.SetActive(true);
    }
    public void btn_reset_click()
    {
        PlayAudio(click_audio);
        reset_GO.SetActive(true);
        EventSystem.current.SetSelectedGameObject(forcusReset);
    }

    public void btn_reset_ok_click()
    {
        PlayAudio(click_audio);
        // Wipes all saved data, writes MuaGame back as it was so it outlives the reset, then quits.
        int muaGame = PlayerPrefs.GetInt("MuaGame");
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("MuaGame", muaGame);
        Application.Quit();
    }
    public void btn_dlc()
    {
        PlayAudio(click_audio);
        StaticClass.dlc = true;
        animator.SetInteger("state", SELECT_CHARACTER_IN);
    }

    public void btn_reset_close_click()
    {
        PlayAudio(click_audio);
        reset_GO.SetActive(false);
        EventSystem.current.SetSelectedGameObject(forcusMain);
    }
    public void btn_reset_quest_click()
    {
        PlayAudio(click_audio);
        // Clears quest state for indices 0 to 31 in four key families and zeroes the quest count,
        // leaving all other saved data in place.
        for(int a=0;a<32;a++)
        {
            PlayerPrefs.SetInt("P_I_Quest" + a, 0);
            PlayerPrefs.SetInt("P_I_Quest_Step" + a, 0);
            PlayerPrefs.SetInt("P_I_Quest_CurrentProcess" + a, 0);
            PlayerPrefs.SetInt("P_I_Cu_" + a.ToString(), 0);
        }
        PlayerPrefs.SetInt("P_I_NumberQuest",0);
        reset_GO.SetActive(false);
        EventSystem.current.SetSelectedGameObject(forcusMain);
    }
	public void btn_continue_click()
    {
        PlayAudio(click_audio);
        StaticClass.is2Player = false;
        CheckJoyskickConnect();
        // Stores the continued player's id as text, defaulting to "1" when P_I_Continue is
        // missing. The next line uses that text as the level key suffix. For example, P_I_Continue
        // = 3 gives "3" and reads P_I_Level_3.
        PlayerPrefs.SetString("P_S_Player1", PlayerPrefs.GetInt("P_I_Continue", 1).ToString());
        StaticClass.currentLevel = PlayerPrefs.GetInt("P_I_Level_" + PlayerPrefs.GetString("P_S_Player1"));
        Application.LoadLevel("Loading");
    }
    /// <summary>
    /// A checked toggle means windowed mode, and only windowed mode lets the resolution dropdown be
    /// used.
    /// </summary>
    public void FullScreen()
    {
        if(windows_mode.isOn)
        {
            Screen.fullScreen = false;
            dropdownMenu.interactable = true;
        }
        else
        {
            Screen.fullScreen = true;
            dropdownMenu.interactable = false;
        }
    }

    void ResolutionStart()
    {
        for (int i = 0; i < resolutions.Length; i++)
        {
            dropdownMenu.options[i].text = ResToString(resolutions[i]);
            dropdownMenu.value = i;
            dropdownMenu.onValueChanged.AddListener((int index) =>
            {
                Screen.SetResolution(resolutions[dropdownMenu.value].width, resolutions[dropdownMenu.value].height, true);
                Screen.fullScreen = false;
            });
        }
    }

    string ResToString(Resolution res)
    {
        return res.width + " x " + res.height;
    }

    /// <summary>
    /// Counts connected joysticks by skipping empty names, since Input.GetJoystickNames can list
    /// empty entries for unused slots.
    /// </summary>
    void CheckJoyskickConnect()
    {
        joystickNumberConnect = 0;
        foreach(string name_Joystick in Input.GetJoystickNames())
        {
            if(!(name_Joystick.Equals(string.Empty)))
            {
                joystickNumberConnect++;
            }
        }

        // Joystick 1 is turned off only when exactly one pad is connected in two-player mode,
        // which leaves that pad to player 2. From btn_continue_click, is2Player is already false,
        // so both are enabled.
        if(joystickNumberConnect == 1)
        {
            if(StaticClass.is2Player)
            {
                StaticClass.useJoystick1 = false;
                StaticClass.useJoystick2 = true;
            }
            else
            {
                StaticClass.useJoystick1 = true;
                StaticClass.useJoystick2 = true;
            }
        }
        else
        {
            StaticClass.useJoystick1 = true;
            StaticClass.useJoystick2 = true;
        }

        // True only for exactly two joysticks; three or more also give false.
        if(joystickNumberConnect==2)
        {
            StaticClass.is2JoystickConnect = true;
        }
        else
        {
            StaticClass.is2JoystickConnect = false;
        }
    }
}
