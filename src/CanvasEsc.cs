/*
 * Drives the in-game pause menu. Escape or joystick button 7 opens it, and joystick button 1
 * closes it or steps back out of a submenu. Opening sets Time.timeScale to 0 and closing sets it
 * back to 1, so gameplay is frozen while the option menu is up. The is_custom flag tracks whether
 * a submenu is open over the main pause page, so a back input returns to that page first rather
 * than closing everything. The public btn_ methods set or clear that flag as they open or close
 * submenus, and Update also shows the game-over panel when StaticClass.game_over is raised.
 */
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine;

public class CanvasEsc : MonoBehaviour {
    /// <summary>
    /// Assigned in Start, so reads made before this object's Start runs see whatever it held
    /// before.
    /// </summary>
    public static CanvasEsc instance;
    public GameObject control_panel;
    public GameObject option_menu_go, setting_menu_go, confirm_menu_go, game_over_go;
    public GameObject Inven, Shop, Craft, Skill, Build, Story, Map, Amor, Conver, Guild; 
    public GameObject forcusMain, forcusOption, forcusExit;
    /// <summary>
    /// True while the settings, exit-confirm or control submenu is open over the main pause page.
    /// </summary>
    bool is_custom = false;

    void Start()
    {
        instance = this;
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton7))
        {
            // Escape is ignored while any of the ten gameplay panels is open, so the pause menu
            // never opens over them.
            if (!(Inven.activeSelf) && !(Shop.activeSelf) &&!(Craft.activeSelf) && !(Skill.activeSelf) && !(Build.activeSelf) &&
                !(Story.activeSelf) && !(Map.activeSelf) && !(Amor.activeSelf) && !(Conver.activeSelf) && !(Guild.activeSelf))
            {
                if (!(option_menu_go.activeSelf))
                {
                    option_menu_go.SetActive(true);
                    EventSystem.current.SetSelectedGameObject(forcusMain);
                    Time.timeScale = 0;
                }
                else
                {
                    // With a submenu open, the first press only returns to the main pause page and
                    // keeps the game paused; a second press closes the menu and unpauses.
                    if (!is_custom)
                    {
                        option_menu_go.SetActive(false);
                        Time.timeScale = 1;
                    }
                    else
                    {
                        btn_back_option();
                    }
                    // Runs after either branch, so an open custom-input GUI is toggled off
                    // whenever the menu steps back or closes.
                    if (cGUI.showInputCustom)
                    {
                        cGUI.ToggleGUI();
                    }
                }
            }

        }
    
        // Button 1 only acts as back: it never opens the menu, and it repeats the Escape close
        // path.
        if (Input.GetKeyDown(KeyCode.JoystickButton1))
        {
            if (option_menu_go.activeSelf)
            {
                if (!is_custom)
                {
                    option_menu_go.SetActive(false);
                    Time.timeScale = 1;
                }
                else
                {
                    btn_back_option();
                }
                if (cGUI.showInputCustom)
                {
                    cGUI.ToggleGUI();
                }
            }
        }

        if(StaticClass.game_over)
        {
            game_over_go.SetActive(true);
            // Clearing the flag makes each raise show the panel once instead of every frame.
            StaticClass.game_over = false;
        }
    }

    public void OnActiceControl()
    {
        if(!(control_panel.activeSelf))
        {
            control_panel.SetActive(true);
        }
    }
    public void OffActiceControl()
    {
        if (control_panel.activeSelf)
        {
            control_panel.SetActive(false);
        }
    }
    /// <summary>
    /// Leaves option_menu_go and timeScale alone, so the game stays paused on the main pause page.
    /// </summary>
    public void btn_back_option()
    {
        setting_menu_go.SetActive(false);
        confirm_menu_go.SetActive(false);
        EventSystem.current.SetSelectedGameObject(forcusMain);
        is_custom = false;
    }
    public void btn_control_click()
    {
        cGUI.ToggleGUI();
        is_custom = true;
    }
    public void btn_resume_click()
    {
        option_menu_go.SetActive(false);
        Time.timeScale = 1;
        is_custom = false;
    }
    public void btn_setting_click()
    {
        setting_menu_go.SetActive(true);
        EventSystem.current.SetSelectedGameObject(forcusOption);
        is_custom = true;
    }
    public void btn_exit_click()
    {
        confirm_menu_go.SetActive(true);
        EventSystem.current.SetSelectedGameObject(forcusExit);
        is_custom = true;
    }
    public void btn_ok_exit_game()
    {
        Application.Quit();
    }
    public void btn_to_desktop()
    {
        Application.LoadLevel("MainMenu");
    }
}
