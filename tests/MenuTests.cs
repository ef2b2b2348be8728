/*
 * Drives the main menu that MainMenuScene.Build returns through its button handlers. After each
 * step it checks the menu animator's integer "state", the object the event system has selected,
 * the StaticClass flags, PlayerPrefs, Screen and the scenes asked to load. Both tests run one
 * Host.Frame before their first assert, because the continue button's visibility and the first
 * selection are only expected after that frame. The second test seeds a save before building, so
 * the continue button shows and continuing copies the saved character and level into the static
 * game state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// A null selection throws here, so each call also checks that something is selected.
    /// </summary>
    static string Selected() { return EventSystem.current.currentSelectedGameObject.name; }

    [Fact]
    public void J1_MainMenu()
    {
        MainMenu menu = MainMenuScene.Build();
        Host.Frame();
        Animator animator = menu.GetComponent<Animator>();
        Assert.False(menu.btn_continue.activeSelf);
        Assert.Equal("btn_play", Selected());

        // The animator state values the asserts pin down are 1 for options, 2 for language, 0 with
        // btn_play selected after Cancel, and 3 after play.
        menu.btn_option_click();
        Assert.Equal(1, animator.GetInteger("state"));
        Assert.Equal("slider_music", Selected());
        menu.btn_language_click();
        Assert.Equal(2, animator.GetInteger("state"));
        Input.Press("Cancel");
        Host.Frame();
        Assert.Equal(0, animator.GetInteger("state"));
        Assert.Equal("btn_play", Selected());
        menu.btn_play_click(true);
        Assert.Equal(3, animator.GetInteger("state"));
        Assert.True(StaticClass.is2Player);
        Assert.False(StaticClass.dlc);
        menu.btn_dlc();
        Assert.True(StaticClass.dlc);
        // The test expects five one-shot sounds from the steps above, so adding or removing a
        // sound in any of these handlers changes this count.
        Assert.Equal(5, menu.GetComponent<AudioSource>().oneShots.Count);

        menu.btn_credit_click();
        Assert.True(menu.credit_panel.activeSelf);
        menu.btn_close_credit();
        Assert.False(menu.credit_panel.activeSelf);
        menu.btn_leader_click();
        Assert.True(menu.leader_board_panel.activeSelf);
        menu.btn_close_leader();
        Assert.False(menu.leader_board_panel.activeSelf);

        // The windowed checkbox and the resolution dropdown move together: windowed leaves the
        // dropdown interactable, and fullscreen locks it.
        menu.windows_mode.isOn = true;
        menu.FullScreen();
        Assert.False(Screen.fullScreen);
        Assert.True(menu.dropdownMenu.interactable);
        menu.windows_mode.isOn = false;
        menu.FullScreen();
        Assert.True(Screen.fullScreen);
        Assert.False(menu.dropdownMenu.interactable);

        // Quest keys and money are seeded so the quest reset can be shown to zero only the quest
        // keys while P_I_Money keeps 500.
        PlayerPrefs.SetInt("P_I_Quest7", 1);
        PlayerPrefs.SetInt("P_I_Quest_Step7", 2);
        PlayerPrefs.SetInt("P_I_NumberQuest", 3);
        PlayerPrefs.SetInt("P_I_Money", 500);
        menu.btn_reset_click();
        Assert.Equal("btn_reset_ok", Selected());
        menu.btn_reset_quest_click();
        Assert.Equal(0, PlayerPrefs.GetInt("P_I_Quest7"));
        Assert.Equal(0, PlayerPrefs.GetInt("P_I_Quest_Step7"));
        Assert.Equal(0, PlayerPrefs.GetInt("P_I_NumberQuest"));
        Assert.Equal(500, PlayerPrefs.GetInt("P_I_Money"));
        Assert.False(menu.reset_GO.activeSelf);

        menu.btn_LeaderBoard_click();
        Assert.Equal(new[] { "LeaderBoard" }, Application.Loads);
    }

    [Fact]
    public void J1_MainMenu_ContinueAndResetSave()
    {
        // Continue slot 3 with a saved level 7 for that slot, so continuing is expected to write
        // "3" into P_S_Player1 and 7 into currentLevel.
        PlayerPrefs.SetInt("P_I_FirstPlay", 1);
        PlayerPrefs.SetInt("P_I_Continue", 3);
        PlayerPrefs.SetInt("P_I_Level_3", 7);
        // The joystick list holds one named pad and one empty name; the test expects both players
        // on joystick but is2JoystickConnect false.
        Input.SetJoysticks("pad", "");
        MainMenu menu = MainMenuScene.Build();
        Host.Frame();
        Assert.True(menu.btn_continue.activeSelf);
        menu.btn_continue_click();
        Assert.Equal("3", PlayerPrefs.GetString("P_S_Player1"));
        Assert.Equal(7, StaticClass.currentLevel);
        Assert.False(StaticClass.is2Player);
        Assert.True(StaticClass.useJoystick1 && StaticClass.useJoystick2);
        Assert.False(StaticClass.is2JoystickConnect);
        Assert.Equal(new[] { "Loading" }, Application.Loads);

        // Reset wipes the save but keeps the purchase flag as it stood, then quits.
        PlayerPrefs.SetInt("MuaGame", 1);
        menu.btn_reset_ok_click();
        Assert.False(PlayerPrefs.HasKey("P_I_Continue"));
        Assert.Equal(1, PlayerPrefs.GetInt("MuaGame"));
        Assert.True(Host.QuitRequested);
    }
}
