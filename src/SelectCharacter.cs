/*
 * Drives the character select panel: a five-slot carousel of characters with ids 1 to 5, one pick
 * per player for one or two players, and the hand-off to the loading scene. Arrow buttons shift
 * character_select, write it into the player being edited and refill _array_number with the ids
 * around it. The public ChangeSprite and ChangeInfo then draw those ids as sprites, icon and text.
 * FixedUpdate watches the animator so clicks are ignored while the carousel animates. The play
 * button stores the picks in PlayerPrefs and StaticClass, then loads the next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class SelectCharacter : MonoBehaviour {

    public Texture2D imageBackground;
    GUITexture _guiTexture;
    public Text txt_name, txt_des;
    Animator animator;
    Sprite[] sprites;
    [HideInInspector]
    public int[] _array_number;    
    public Image[] myImageComponent;
    Sprite[] mySprites,mySprites_icon;
    bool _isChange;
    /// <summary>
    /// Ids run 1 to 5. character_select is the id centred in the carousel, and the per-player
    /// fields keep each player's pick; player 2 is -1 in single-player.
    /// </summary>
    int character_select = 1,character_select_player_1 = 1,character_select_player_2 = 2;
    bool is_select_player_1 = true;
    public Image icon_player_01, icon_player_02;
    public GameObject select_1, select_2, arrow_1, arrow_2,player_2;
    public GameObject error_panel;
    public AudioClip click_audio, flip_audio;
    AudioSource audios;
    int joystickNumberConnect;
    void Awake()
    {        
        animator = this.gameObject.GetComponent<Animator>();
        // The GUITexture is added at runtime and only LoadMap gives it content, as a full-screen
        // background.
        _guiTexture = this.gameObject.AddComponent<GUITexture>();
        audios = GetComponent<AudioSource>();
        // The sprite at index id - 1 of each array is used for that id, so both arrays need at
        // least five entries.
        mySprites = Resources.LoadAll<Sprite>("characters/art");
        mySprites_icon = Resources.LoadAll<Sprite>("characters/art/icon_character");        
        Fill_Array(character_select);
    }

    /// <summary>
    /// This reset runs each time the panel is shown; player 1 takes the character the carousel
    /// shows. In single-player, player 2 gets -1 so it can never match player 1 and the duplicate
    /// check in btn_play_click passes.
    /// </summary>
    void OnEnable()
    {
        character_select_player_1 = character_select;
        character_select_player_2 = 2;
        is_select_player_1 = true;
        arrow_1.SetActive(true);
        arrow_2.SetActive(false);

        if (StaticClass.is2Player)
        {
            player_2.SetActive(true);
        }
        else
        {
            player_2.SetActive(false);
            character_select_player_2 = -1;
        }
    }

    void FixedUpdate()
    {
        // _isChange is true while either carousel transition state plays on layer 0. The arrow,
        // back, player-switch and non-DLC play handlers ignore clicks then.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("to_top") || animator.GetCurrentAnimatorStateInfo(0).IsName("to_bottom"))
        {
            _isChange = true;
        }
        else
        {
            _isChange = false;
        }
    }

    public void ChangeSprite()
    {
        for (int i = 0; i < 5; i++)
        {            
            // Maps carousel ids to sprites at index id - 1; for example, id 4 uses mySprites[3].
            myImageComponent[i].sprite = mySprites[_array_number[i] - 1];
        }
    }

    public void btn_to_top_click()
    {
        if (!_isChange)
        {
            PlayAudio(flip_audio);
            animator.SetTrigger("top");
            // Moving up wraps from 1 to 5, and moving down wraps from 5 to 1.
            character_select--;
            if (character_select <= 0)
            {
                character_select = 5;
            }

            // The new id goes to the player being edited, and the other player's pick stays.
            if (is_select_player_1)
            {
                character_select_player_1 = character_select;
            }
            else
            {
                character_select_player_2 = character_select;
            }
            Fill_Array(character_select);
        }
    }

    public void btn_to_bottom_click()
    {
        if (!_isChange)
        {
            PlayAudio(flip_audio);
            animator.SetTrigger("bottom");
            character_select++;
            if (character_select >= 6)
            {
                character_select = 1;
            }
            if (is_select_player_1)
            {
                character_select_player_1 = character_select;
            }
            else
            {
                character_select_player_2 = character_select;
            }
            Fill_Array(character_select);
        }
    }
    void ChangeImageBtn(Image img,int id)
    {
        img.overrideSprite = mySprites_icon[id - 1];
    }
    public void btn_back_click()
    {
        if (!_isChange)
        {
            PlayAudio(click_audio);
            this.gameObject.SetActive(false);
        }
    }
    public void btn_play_click()
    {
        // Outside DLC, the click is blocked while the carousel animates, and two players may not
        // share an id. The DLC path skips the animation, joystick and duplicate checks and loads a
        // different scene.
        if (!StaticClass.dlc)
        {
            if (!_isChange)
            {
                PlayAudio(click_audio);
                CheckJoyskickConnect();
                if (character_select_player_1 == character_select_player_2)
                {
                    error_panel.SetActive(true);
                }
                else
                {
                    // Ids are saved as strings, so single-player saves player 2 as "-1".
                    // currentLevel is player 1's saved level, for example P_I_Level_3 for id 3, or
                    // 0 when none is saved. DLCSpawnPlayer uses it to choose where players appear.
                    PlayerPrefs.SetInt("P_I_Continue", character_select_player_1);
                    PlayerPrefs.SetString("P_S_Player1", character_select_player_1.ToString());
                    PlayerPrefs.SetString("P_S_Player2", character_select_player_2.ToString());
                    StaticClass.currentLevel = PlayerPrefs.GetInt("P_I_Level_" + PlayerPrefs.GetString("P_S_Player1"));
                    Application.LoadLevel("Loading");
                }
            }
        }
        else
        {
            PlayerPrefs.SetInt("P_I_Continue", character_select_player_1);
            PlayerPrefs.SetString("P_S_Player1", character_select_player_1.ToString());
            PlayerPrefs.SetString("P_S_Player2", character_select_player_2.ToString());
            StaticClass.currentLevel = PlayerPrefs.GetInt("P_I_Level_" + PlayerPrefs.GetString("P_S_Player1"));
            Application.LoadLevel("LoadingScene");
        }

    }

    public void btn_ok_error()
    {
        PlayAudio(click_audio);
        error_panel.SetActive(false);
    }

    public void ChangeInfo()
    {
        if (is_select_player_1)
        {
            ChangeImageBtn(icon_player_01, character_select);
        }
        else
        {
            ChangeImageBtn(icon_player_02, character_select);
        }
        Info(character_select);
    }

    void Info(int id)
    {
        // Sets the name and description text for ids 1 to 5. Any other id, such as player 2's -1
        // in single-player, leaves the text unchanged.
        switch (id)
        {
            case 1:
                {
                    txt_name.text = "武士";
                    txt_des.text = "聪明，高贵，和残忍。武士是人类最好的战士之一。当你看到他们的武士刀的锋利的刀锋，一定要确保你是站在他们那边的。";
                    break;
                }
            case 2:
                {
                    txt_name.text = "骑士";
                    txt_des.text = "人类军队中最崇高的战士之一。骑士已经宣誓保护弱者，和无助的人。他们是保护我们的生存的护盾。他们的内心和他们的钢甲一样坚强。";
                    break;
                }
            case 3:
                {
                    txt_name.text = "维京人";
                    txt_des.text = "维京人的本性因其可怕的文化，最适合用来面对地狱军队。据说维京人的战斗方式如同来自最高层的恶魔一般凶猛。";
                    break;
                }
            case 4:
                {
                    txt_name.text = "雷击者";
                    txt_des.text = "魔法大师。雷击者经常对地狱军队造成致命打击并使他们的队伍瘫痪。尽管与其他战士相比，他们具有更低的抗伤害能力，但是他们所拥有的巨大的力量弥补了其他一切。他们的能力确实是值得担心的事情。";
                    break;
                }
            case 5:
                {
                    txt_name.text = "风行者";
                    txt_des.text = "眼睛和心灵像他们的箭一样敏锐，风行者用速度和游击的战斗风格令恶魔们烦恼。如果正规兵害怕乌鸦，那么恶魔们也会分享同样的感受，生活在对风行者的不断的恐惧中。";
                    break;
                }
        }
    }

    public void btn_player_click(bool is_player_01)
    {
        if (!_isChange)
        {
            // Switching players does not move character_select, so the next arrow press steps from
            // the id shown in the carousel. With player 1 on 3 and player 2 on 2, pressing down
            // gives player 2 id 4.
            is_select_player_1 = is_player_01;
            if (is_player_01)
            {
                select_1.SetActive(true);
                select_2.SetActive(false);
                arrow_1.SetActive(true);
                arrow_2.SetActive(false);
                Info(character_select_player_1);
            }
            else
            {
                select_1.SetActive(false);
                select_2.SetActive(true);

                arrow_1.SetActive(false);
                arrow_2.SetActive(true);
                Info(character_select_player_2);
            }
        }

    }

    /// <summary>
    /// Hides this object by moving it away and scaling it to zero, and shows imageBackground across
    /// the screen. It then yields each frame until the scene named in StaticClass.currentSceneName
    /// has loaded.
    /// </summary>
    IEnumerator LoadMap()
    {
        transform.position = new Vector3(0, 0, 100);
        transform.localScale = Vector3.zero;
        _guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
        _guiTexture.texture = imageBackground;
        AsyncOperation asyncOp = Application.LoadLevelAsync(StaticClass.currentSceneName);
        while (!asyncOp.isDone)
        {
            yield return null;
        }
    }


    void Fill_Array(int number)
    {
        // Writes the ids from two above to two below number, then wraps out-of-range values into 1
        // to 5. Number 1 gives -1, 0, 1, 2, 3, which become 4, 5, 1, 2, 3, and number 5 gives 3,
        // 4, 5, 1, 2. Only inputs 1 to 5 wrap fully.
        _array_number[0] = number - 2;
        _array_number[1] = number - 1;
        _array_number[2] = number;
        _array_number[3] = number + 1;
        _array_number[4] = number + 2;
        for (int i = 0; i < 5; i++)
        {
            if (_array_number[i] == 0)
            {
                _array_number[i] = 5;
            }
            if (_array_number[i] == -1)
            {
                _array_number[i] = 4;
            }
            if (_array_number[i] == 6)
            {
                _array_number[i] = 1;
            }
            if (_array_number[i] == 7)
            {
                _array_number[i] = 2;
            }
        }
    }

    void PlayAudio(AudioClip audio_clip)
    {
        // A missing clip is skipped, and the volume comes from the effect volume in StaticClass.
        if (audio_clip)
        {
            audios.PlayOneShot(audio_clip, StaticClass.volume_sound_effect_current);
        }
    }

    void CheckJoyskickConnect()
    {
        joystickNumberConnect = 0;
            
        // Only non-empty names count as connected pads.
        foreach (string joystickName in Input.GetJoystickNames())
        {
            if (joystickName != string.Empty)
            {
                joystickNumberConnect += 1;
            }
        }
        // With exactly one pad in two-player mode, player 1 is set off the joystick and player 2
        // on it; every other count turns both on. is2JoystickConnect is set only for exactly two
        // pads.
        if (joystickNumberConnect == 1)
        {
            if (StaticClass.is2Player)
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

        if (joystickNumberConnect == 2)
        {
            StaticClass.is2JoystickConnect = true;
        }
        else
        {
            StaticClass.is2JoystickConnect = false;
        }
    }
}
