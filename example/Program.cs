// The start: does the Unity player's part for the game's first scene, the main menu, on the engine
// stand-in. Each line of standard input names a MainMenu button handler, with its argument if it
// has one (e.g. "btn_play_click true"); after each, the menu's state is printed. When the game loads
// another scene, the program says which and ends. The saved prefs live in the file named by the
// environment variable GAME_PREFS (default: game.prefs in the current folder).
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the main menu object by object, calls its button handlers by name through reflection, and
/// sums up its state in one line. Main ties these together: it points the prefs at a file, builds
/// the scene, runs one frame, and then for each input line calls Press, runs a frame and prints
/// Describe. Build creates every object between Host.BeginScene and Host.EndScene before it hands
/// back the MainMenu. The loop ends once Application.Loads gains an entry, a quit is requested or
/// input runs out.
/// </summary>
public static class MainMenuScene
{
    static GameObject Make(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        // With no parent the object stays at the root; the panels' buttons are nested under their
        // panels this way.
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    /// <summary>Builds the main-menu scene as the scene file wires it, and loads it (Awake, OnEnable).</summary>
    public static MainMenu Build()
    {
        Application.SetLoadedLevel("MainMenu");
        Host.BeginScene();
        GameObject init = Make("InitializePlayerPrefs");
        init.AddComponent<InitOption>();
        init.AddComponent<InitializePlayerPrefs>();
        EventSystem.current = Make("EventSystem").AddComponent<EventSystem>();
        Terrain.activeTerrain = Make("Terrain").AddComponent<Terrain>();

        GameObject canvas = Make("Canvas");
        canvas.AddComponent<Animator>();
        canvas.AddComponent<AudioSource>();
        MainMenu menu = canvas.AddComponent<MainMenu>();
        menu.click_audio = new AudioClip { name = "click" };
        menu.btn_select_default = Make("btn_play", canvas.transform).AddComponent<Button>();
        menu.btn_continue = Make("btn_continue", canvas.transform);
        menu.btn_continue.AddComponent<Button>();
        // forcusMain is the play button's own object, not a separate one.
        menu.forcusMain = menu.btn_select_default.gameObject;
        menu.forcusSelectPlayer = Make("btn_character", canvas.transform);
        menu.forcusOption = Make("slider_music", canvas.transform);
        menu.forcuslanguage = Make("btn_flag_EN", canvas.transform);
        menu.credit_panel = Make("credit_panel", canvas.transform);
        menu.forcusCreadit = Make("btn_close_credit", menu.credit_panel.transform);
        menu.leader_board_panel = Make("leader_board_panel", canvas.transform);
        menu.reset_GO = Make("reset_panel", canvas.transform);
        menu.forcusReset = Make("btn_reset_ok", menu.reset_GO.transform);
        // The three panels start hidden, with their focus buttons already inside them.
        menu.credit_panel.SetActive(false);
        menu.leader_board_panel.SetActive(false);
        menu.reset_GO.SetActive(false);
        menu.windows_mode = Make("toggle_windowed", canvas.transform).AddComponent<Toggle>();
        menu.drop = Make("dropdown_resolution", canvas.transform);
        menu.dropdownMenu = menu.drop.AddComponent<Dropdown>();

        OptionMainMenu option = Make("option_panel", canvas.transform).AddComponent<OptionMainMenu>();
        option.txt_graphics = Make("txt_graphics", option.transform).AddComponent<Text>();
        // The music slider sits on the forcusOption object itself, so the option focus lands on
        // that slider.
        option.slider_music = menu.forcusOption.AddComponent<Slider>();
        option.slider_effect = Make("slider_effect", option.transform).AddComponent<Slider>();
        option.slider_grass = Make("slider_grass", option.transform).AddComponent<Slider>();

        GameObject music = Make("Music");
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicMainMenu>().music_bg = new AudioClip { name = "menu_music" };
        Host.EndScene();
        return menu;
    }

    /// <summary>One line of the menu's state.</summary>
    public static string Describe(MainMenu menu)
    {
        GameObject selected = EventSystem.current.currentSelectedGameObject;
        // load shows only the newest entry of Application.Loads, for example "Game" after Loads
        // becomes ["Game"]; continue reads "- (scene unloaded)" when btn_continue compares equal
        // to null.
        return "state=" + menu.GetComponent<Animator>().GetInteger("state")
            + " selected=" + (selected == null ? "-" : selected.name)
            + " continue=" + (menu.btn_continue == null ? "- (scene unloaded)" : menu.btn_continue.activeSelf ? "shown" : "hidden")
            + " load=" + (Application.Loads.Count == 0 ? "-" : Application.Loads[Application.Loads.Count - 1])
            + " quit=" + (Host.QuitRequested ? "yes" : "no");
    }

    /// <summary>Calls the named handler of the menu with its argument, if it takes one.</summary>
    public static void Press(MainMenu menu, string line)
    {
        // At most two parts: "btn_play_click true" gives ["btn_play_click", "true"], and "a b c"
        // gives ["a", "b c"]. Main skips blank lines, so words[0] exists.
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        // Only public instance methods are found; a name with overloads makes GetMethod throw
        // AmbiguousMatchException.
        MethodInfo m = typeof(MainMenu).GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance);
        if (m == null) throw new ArgumentException("no button handler named " + words[0]);
        ParameterInfo[] ps = m.GetParameters();
        // Only the first parameter gets a value. With no argument word, "" is converted, which
        // works for a string but throws FormatException for bool or int.
        object[] args = ps.Length == 0 ? null : new[] { Convert.ChangeType(words.Length > 1 ? words[1] : "", ps[0].ParameterType) };
        // An exception inside the handler arrives wrapped in TargetInvocationException; Main
        // prints its inner exception.
        m.Invoke(menu, args);
    }
}

public static class Program
{
    public static void Main()
    {
        // The default applies only when the variable is unset; an empty value is used as it is.
        PlayerPrefs.File = Environment.GetEnvironmentVariable("GAME_PREFS") ?? "game.prefs";
        // This check runs before Build, so it shows only what earlier runs saved.
        Console.WriteLine("prefs: " + PlayerPrefs.File + (PlayerPrefs.HasKey("P_I_FirstPlay") ? " (saved defaults read back: P_I_FirstPlay=" + PlayerPrefs.GetInt("P_I_FirstPlay") + ")" : " (none saved yet: first play)"));
        MainMenu menu = MainMenuScene.Build();
        // One frame runs before any input, and the first prefs read and Describe line come after
        // it.
        Host.Frame();
        Console.WriteLine("after start-up: P_S_Player1=" + PlayerPrefs.GetString("P_S_Player1") + " (first-play defaults write Player_01)");
        Console.WriteLine(MainMenuScene.Describe(menu));
        string line;
        // Loads and quit are checked before reading, so a scene load or quit ends the loop without
        // taking further input.
        while (Application.Loads.Count == 0 && !Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            // On an error, no frame runs and no state line is printed for that input.
            try { MainMenuScene.Press(menu, line); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); continue; }
            Host.Frame();
            Console.WriteLine(MainMenuScene.Describe(menu));
        }
        foreach (string error in Host.Errors) Console.WriteLine("logged error: " + error);
        // Only the last scene requested is named.
        if (Application.Loads.Count > 0) Console.WriteLine("the game loads scene \"" + Application.Loads[Application.Loads.Count - 1] + "\": not built here, the example ends");
        Host.Shutdown();
    }
}
