/*
 * Exercises the main-menu and in-game scene flow through a test host. The tests build the objects
 * a scene would hold with Make and Child, advance frames or game time through Host, and press keys
 * through Input. They then check PlayerPrefs, StaticClass fields, the level names recorded in
 * Application.Loads and that Host.Errors stays empty. Several panels look up parts of their
 * hierarchy by child index, so the order in which Child attaches objects matters.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs J2-J7: first-run defaults, options, language, character select, scene loading, pause menu.</summary>
public class SceneFlowTests : GameTest
{
    /// <summary>
    /// Creates a named object through Make and reparents it under parent. This builds the
    /// hierarchies that code reads by index: the "check" mark at child 0 of each flag button, and
    /// the main page at child 0 of the pause menu.
    /// </summary>
    static GameObject Child(string name, GameObject parent)
    {
        GameObject go = Make(name);
        go.transform.parent = parent.transform;
        return go;
    }

    [Fact]
    public void J2_FirstRunDefaultsAndOptionStartUp()
    {
        MainMenuScene.Build();
        // The defaults are only checked after one frame, so first-run seeding is expected to have
        // run by the end of that frame rather than inside Build.
        Host.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("P_I_FirstPlay"));
        Assert.Equal("Player_01", PlayerPrefs.GetString("P_S_Player1"));
        Assert.Equal(1, PlayerPrefs.GetInt("P_I_Level_3"));
        Assert.Equal(2, PlayerPrefs.GetInt("P_I_Upgrade"));
        // The music default is read from the runtime global, not the saved key, so startup is
        // expected to copy 0.2 into StaticClass as well.
        Assert.Equal(0.2f, StaticClass.volume_sound_music_current);
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("P_F_Effect"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("P_F_Grass"));

        // A later start keeps what was saved and seeds only what is missing.
        Application.LoadLevel("MainMenu");
        Host.Frame();
        // These values stand for an earlier session. P_F_Grass is deleted so that it counts as
        // missing and is seeded again.
        PlayerPrefs.SetString("P_S_Player1", "3");
        PlayerPrefs.SetInt("P_I_Money", 250);
        PlayerPrefs.SetFloat("P_F_Music", 0.9f);
        PlayerPrefs.SetFloat("P_F_Effect", 0.1f);
        PlayerPrefs.DeleteKey("P_F_Grass");
        StaticClass.grass_current = 0.4f;
        MainMenuScene.Build();
        Host.Frame();
        Assert.Equal("3", PlayerPrefs.GetString("P_S_Player1"));
        Assert.Equal(250, PlayerPrefs.GetInt("P_I_Money"));
        // The saved 0.9 and 0.1 are loaded into the globals instead of being reset to the 0.2 and
        // 0.6 defaults.
        Assert.Equal(0.9f, StaticClass.volume_sound_music_current);
        Assert.Equal(0.1f, StaticClass.volume_sound_effect_current);
        Assert.Equal(1f, StaticClass.grass_current);
        Assert.Equal(1f, PlayerPrefs.GetFloat("P_F_Grass"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J3_Options()
    {
        MainMenuScene.Build();
        Host.Frame();
        Host.Frame();
        // GameObject.Find matches by name, so the built menu must contain objects named exactly
        // "option_panel" and "Music".
        OptionMainMenu option = GameObject.Find("option_panel").GetComponent<OptionMainMenu>();
        AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Equal(0.2f, music.volume);
        Assert.Equal(0.2f, option.slider_music.value);

        option.is_terrain = true; // a scene with terrain: the grass slider sets its density
        option.slider_music.value = 0.7f;
        option.slider_effect.value = 0.3f;
        option.slider_grass.value = 0.5f;
        // One frame lets the music source pick up the slider value before its volume is compared.
        Host.Frame();
        Assert.Equal(0.7f, music.volume);
        Assert.Equal(0.3f, StaticClass.volume_sound_effect_current);
        Terrain terrain = Terrain.activeTerrain;
        Assert.Equal(0.5f, terrain.detailObjectDensity);
        option.is_terrain = false; // a scene without terrain: only the setting moves
        Terrain.activeTerrain = null;
        // No frame follows, so the grass setting is expected to change as soon as the slider value
        // is set.
        option.slider_grass.value = 0.25f;
        Assert.Equal(0.25f, StaticClass.grass_current);
        // The density keeps the earlier 0.5 because the terrain is no longer active and is_terrain
        // is false.
        Assert.Equal(0.5f, terrain.detailObjectDensity);

        Assert.Equal("Simple", option.txt_graphics.text);
        option.btn_graphics_next_click();
        Assert.Equal("Good", option.txt_graphics.text);
        for (int i = 0; i < 4; i++) option.btn_graphics_pre_click();
        Assert.Equal("Fastest", option.txt_graphics.text);

        // Moving the sliders does not save anything. P_F_Music still holds the 0.2 default until
        // the panel is deactivated, and only then are all three values written.
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("P_F_Music"));
        option.gameObject.SetActive(false);
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("P_F_Music"));
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("P_F_Effect"));
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("P_F_Grass"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J4_LanguageCheckMark()
    {
        LanguageMainMenu language = Make("language_panel").AddComponent<LanguageMainMenu>();
        // Ten flag buttons are built, each with its check mark as child 0, which is the object the
        // click is expected to toggle.
        language.btn_flag = new Button[10];
        for (int i = 0; i < 10; i++)
        {
            language.btn_flag[i] = Child("btn_flag" + i, language.gameObject).AddComponent<Button>();
            Child("check", language.btn_flag[i].gameObject);
        }
        language.btn_language_flag_click(3);
        // Exactly one check is active. The later click on 9, the last index, clears 3's mark, so
        // the selection is exclusive.
        Assert.Equal(new[] { 3 }, Enumerable.Range(0, 10).Where(i => language.btn_flag[i].transform.GetChild(0).gameObject.activeSelf));
        language.btn_language_flag_click(9);
        Assert.Equal(new[] { 9 }, Enumerable.Range(0, 10).Where(i => language.btn_flag[i].transform.GetChild(0).gameObject.activeSelf));
        Assert.Empty(Host.Errors);
    }

    // The character-select panel as the main menu's scene wires it, shown when built.
    static SelectCharacter SelectCharacterPanel()
    {
        // Wiring is done between BeginScene and EndScene, and a frame then runs, so the panel's
        // startup sees every field set. J5 builds the panel twice this way.
        Host.BeginScene();
        GameObject panel = Make("select_character", typeof(Animator), typeof(AudioSource), typeof(SelectCharacter));
        SelectCharacter select = panel.GetComponent<SelectCharacter>();
        // The five-slot carousel: index 2 is the character in the middle, the one being chosen.
        select._array_number = new int[5];
        select.txt_name = Child("txt_name", panel).AddComponent<Text>();
        select.txt_des = Child("txt_des", panel).AddComponent<Text>();
        select.select_1 = Child("select_1", panel);
        select.select_2 = Child("select_2", panel);
        select.arrow_1 = Child("arrow_1", panel);
        select.arrow_2 = Child("arrow_2", panel);
        select.player_2 = Child("player_2", panel);
        select.error_panel = Child("error_panel", panel);
        select.error_panel.SetActive(false);
        select.click_audio = new AudioClip { name = "click" };
        Host.EndScene();
        Host.Frame();
        return select;
    }

    [Fact]
    public void J5_CharacterSelect()
    {
        StaticClass.is2Player = true;
        PlayerPrefs.SetInt("P_I_Level_5", 4);
        Input.SetJoysticks("pad", "");
        SelectCharacter select = SelectCharacterPanel();
        Animator animator = select.GetComponent<Animator>();
        // Startup fills the carousel with character 1 in the middle slot.
        Assert.Equal(new[] { 4, 5, 1, 2, 3 }, select._array_number);
        Assert.True(select.player_2.activeSelf);

        select.btn_to_top_click(); // player 1: 1 -> 5
        // One top click rotates the array right by one: {4,5,1,2,3} becomes {3,4,5,1,2}, so the
        // middle changes from 1 to 5.
        Assert.Equal(new[] { 3, 4, 5, 1, 2 }, select._array_number);
        Assert.True(animator.GetBool("top"));
        animator.currentState = "to_top"; // while the flip plays, clicks are ignored
        Host.Frame();
        select.btn_to_bottom_click();
        // The bottom click made during the flip left the middle at 5.
        Assert.Equal(5, select._array_number[2]);
        animator.currentState = "";
        // Clearing the state and running a frame lets the later clicks through.
        Host.Frame();

        select.btn_player_click(false);
        // Switching to player 2 shows that player's marker and arrow and hides player 1's arrow.
        Assert.True(select.select_2.activeSelf && select.arrow_2.activeSelf && !select.arrow_1.activeSelf);
        Assert.Equal("骑士", select.txt_name.text);
        select.btn_to_bottom_click();
        select.btn_to_top_click(); // player 2 on 5 as well
        select.btn_play_click();
        // Both players on character 5 opens the error panel instead of loading.
        Assert.True(select.error_panel.activeSelf);
        Assert.Empty(Application.Loads);
        select.btn_ok_error();
        Assert.False(select.error_panel.activeSelf);
        // A bottom click rotates left: {3,4,5,1,2} becomes {4,5,1,2,3}, putting 1 in the middle.
        select.btn_to_bottom_click(); // player 2: 1
        select.btn_play_click();
        // P_I_Continue takes player 1's character. The ids are saved as strings, and currentLevel
        // equals the P_I_Level_5 value set earlier, the key for player 1's character 5.
        Assert.Equal(5, PlayerPrefs.GetInt("P_I_Continue"));
        Assert.Equal("5", PlayerPrefs.GetString("P_S_Player1"));
        Assert.Equal("1", PlayerPrefs.GetString("P_S_Player2"));
        Assert.Equal(4, StaticClass.currentLevel);
        Assert.True(!StaticClass.useJoystick1 && StaticClass.useJoystick2 && !StaticClass.is2JoystickConnect);
        // A valid play records exactly one load, of "Loading".
        Assert.Equal(new[] { "Loading" }, Application.Loads);
        // Back, then shown again for one player: player 1 chooses, whoever chose last.
        select.btn_back_click();
        StaticClass.is2Player = false;
        select.gameObject.SetActive(true);
        select.btn_to_bottom_click(); // player 1: 1 -> 2
        select.btn_play_click();
        Assert.Equal("2", PlayerPrefs.GetString("P_S_Player1"));
        // With one player, player 2 is saved as "-1". The carousel resumed on 1, the last choice,
        // and one bottom click moved it to 2.
        Assert.Equal("-1", PlayerPrefs.GetString("P_S_Player2"));
        // Shown again and played without moving: player 1 is the character the carousel shows.
        select.btn_back_click();
        select.gameObject.SetActive(true);
        select.btn_play_click();
        Assert.Equal("2", PlayerPrefs.GetString("P_S_Player1"));
        Host.Frame();

        // The DLC scene: one player, no duplicate check, its own loading scene.
        StaticClass.is2Player = false;
        // A SelectDLC object in the scene switches the next panel into DLC mode: StaticClass.dlc
        // is set and player 2's part is hidden.
        Make("dlc", typeof(SelectDLC));
        select = SelectCharacterPanel();
        Assert.True(StaticClass.dlc);
        Assert.False(select.player_2.activeSelf);
        select.btn_play_click();
        Assert.Equal("1", PlayerPrefs.GetString("P_S_Player1"));
        Assert.Equal("-1", PlayerPrefs.GetString("P_S_Player2"));
        // The three earlier plays each recorded "Loading". This play adds "LoadingScene", even
        // though no character was moved from 1.
        Assert.Equal(new[] { "Loading", "Loading", "Loading", "LoadingScene" }, Application.Loads);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J6_SceneLoading()
    {
        Loading loading = Make("loading").AddComponent<Loading>();
        loading.m_pProgress = Make("progress_bar").AddComponent<Image>();
        loading.m_pProgress.fillAmount = 0;
        Host.Frames(30);
        // After 30 frames the bar is expected to be partly filled, between 0.2 and 0.5.
        float part = loading.m_pProgress.fillAmount;
        Assert.True(part > 0.2f && part < 0.5f);
        Assert.Empty(Application.Loads); // held back while the bar fills
        Host.Frames(100);
        Assert.Equal(1f, loading.m_pProgress.fillAmount);
        // Only once the bar reaches 1 is SceneGame1 loaded, and it is loaded once.
        Assert.Equal(new[] { "SceneGame1" }, Application.Loads);

        StaticClass.checkPoint = "dlcScene3";
        Make("loading_scene", typeof(LoadingScene));
        Host.Frame();
        // LoadingScene loads whatever StaticClass.checkPoint names within its first frame.
        Assert.Equal(new[] { "SceneGame1", "dlcScene3" }, Application.Loads);

        NavigateScene gate = Make("to_scene2", typeof(BoxCollider)).AddComponent<NavigateScene>();
        gate.black = Make("black");
        gate.black.SetActive(false);
        gate.sceneName = "dlcScene2";
        GameObject enemy = Make("enemy", typeof(BoxCollider));
        enemy.tag = "Enemy";
        GameObject player = Make("player", typeof(BoxCollider));
        player.tag = "Player";
        gate.gameObject.SendMessage("OnTriggerEnter", enemy.GetComponent<Collider>());
        Host.Run(1.5f);
        // An object tagged Enemy does not trigger the gate, even after 1.5 s.
        Assert.False(gate.black.activeSelf);
        gate.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        // The player shows the black cover at once, but the load is delayed.
        Assert.True(gate.black.activeSelf);
        Host.Run(0.9f);
        // After 0.9 s only the two earlier loads are recorded. The next 0.2 s brings dlcScene2, so
        // the delay lies between 0.9 and 1.1 s.
        Assert.Equal(2, Application.Loads.Count);
        Host.Run(0.2f);
        Assert.Equal("dlcScene2", Application.Loads.Last());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J7_PauseMenu()
    {
        Host.BeginScene();
        EventSystem.current = Make("EventSystem").AddComponent<EventSystem>();
        Make("input_change_key", typeof(InputChangeKey));
        CanvasEsc esc = Make("canvas_esc").AddComponent<CanvasEsc>();
        esc.option_menu_go = Make("menu_pause");
        Child("main_page", esc.option_menu_go);
        esc.setting_menu_go = Child("setting_page", esc.option_menu_go);
        esc.confirm_menu_go = Child("confirm_page", esc.option_menu_go);
        esc.option_menu_go.AddComponent<MenuPause>();
        esc.option_menu_go.SetActive(false);
        // The focus targets are the objects the EventSystem is expected to select when each page
        // opens.
        esc.forcusMain = Child("btn_resume", esc.option_menu_go.transform.GetChild(0).gameObject);
        esc.forcusOption = Child("slider_music", esc.setting_menu_go);
        esc.forcusExit = Child("btn_ok_exit", esc.confirm_menu_go);
        esc.control_panel = Make("control_panel");
        esc.game_over_go = Make("game_over");
        esc.Inven = Make("inventory"); esc.Shop = Make("shop"); esc.Craft = Make("craft"); esc.Skill = Make("skill"); esc.Build = Make("build");
        esc.Story = Make("story"); esc.Map = Make("map"); esc.Amor = Make("armor"); esc.Conver = Make("conversation"); esc.Guild = Make("guild");
        foreach (GameObject panel in new[] { esc.control_panel, esc.game_over_go, esc.Inven, esc.Shop, esc.Craft, esc.Skill, esc.Build, esc.Story, esc.Map, esc.Amor, esc.Conver, esc.Guild })
            panel.SetActive(false);
        Host.EndScene();
        Host.Frame();
        GameObject menu = esc.option_menu_go;

        Input.Press(KeyCode.Escape);
        Host.Frame();
        Assert.True(menu.activeSelf && menu.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(esc.setting_menu_go.activeSelf || esc.confirm_menu_go.activeSelf);
        // Opening the menu stops game time, and selection moves to the resume button.
        Assert.Equal(0f, Time.timeScale);
        Assert.Same(esc.forcusMain, EventSystem.current.currentSelectedGameObject);
        esc.btn_setting_click();
        Assert.Same(esc.forcusOption, EventSystem.current.currentSelectedGameObject);
        Input.Press(KeyCode.Escape); // from a page: back to the main page
        Host.Frame();
        Assert.True(menu.activeSelf && !esc.setting_menu_go.activeSelf);
        Assert.Same(esc.forcusMain, EventSystem.current.currentSelectedGameObject);
        Input.Press(KeyCode.Escape);
        Host.Frame();
        Assert.False(menu.activeSelf);
        // The third Esc closes the menu and restores game time to 1.
        Assert.Equal(1f, Time.timeScale);

        esc.Inven.SetActive(true); // a panel is open: Esc leaves the pause menu shut
        Input.Press(KeyCode.Escape);
        Host.Frame();
        // While any listed panel is open, Esc does not open the pause menu.
        Assert.False(menu.activeSelf);
        esc.Inven.SetActive(false);
        Input.Press(KeyCode.JoystickButton1); // button 1 only closes
        Host.Frame();
        Assert.False(menu.activeSelf);

        Input.Press(KeyCode.Escape);
        Host.Frame();
        esc.btn_control_click();
        Assert.True(cGUI.showInputCustom);
        // The flag is cleared first so that the resume click is seen to set it back to true.
        StaticClass.isChangeVolumeMusic = false;
        esc.btn_resume_click(); // closing MenuPause closes the key window
        Assert.False(menu.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(cGUI.showInputCustom);
        Assert.True(StaticClass.isChangeVolumeMusic);
        Input.Press(KeyCode.Escape); // resume left no sub-page open: Esc opens, the next Esc closes
        Host.Frame();
        Input.Press(KeyCode.Escape);
        Host.Frame();
        Assert.False(menu.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        Input.Press(KeyCode.Escape);
        Host.Frame();
        esc.btn_exit_click();
        Assert.True(esc.confirm_menu_go.activeSelf);
        Assert.Same(esc.forcusExit, EventSystem.current.currentSelectedGameObject);
        esc.btn_ok_exit_game();
        // Confirming the exit asks the host to quit.
        Assert.True(Host.QuitRequested);
        esc.OnActiceControl();
        Assert.True(esc.control_panel.activeSelf);
        esc.OffActiceControl();
        Assert.False(esc.control_panel.activeSelf);

        StaticClass.game_over = true;
        Host.Frame();
        Assert.True(esc.game_over_go.activeSelf);
        // The game-over flag is handled within one frame: the panel is shown and the flag reset,
        // so it is acted on once.
        Assert.False(StaticClass.game_over);

        GameObject panelWithCancel = Make("shop_panel", typeof(CloseController));
        Host.Frame();
        Input.Press("Cancel");
        Host.Frame();
        // CloseController hides its own object when "Cancel" is pressed.
        Assert.False(panelWithCancel.activeSelf);

        esc.btn_to_desktop();
        Assert.Equal(new[] { "MainMenu" }, Application.Loads);
        Assert.Empty(Host.Errors);
    }
}
