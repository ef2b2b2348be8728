/*
 * Routes menu keys and controller buttons to the UI panels: each LateUpdate it toggles the build
 * list, inventory, skill, map, story and guild panels, opens shop or craft beside the inventory,
 * closes everything on Escape, and moves a highlight along ten bag slots with the right stick. The
 * isOpen flags track the shop and craft toggles apart from the panels' active state, and
 * CloseAllEsc resets them. Panels that open set the EventSystem selection so a controller can move
 * through them. The guild panel stops time while open, and Escape starts it again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OpenListBuilding : MonoBehaviour
{
    /// <summary>
    /// btnBuild gates the B key: the build list only toggles while btnBuild is active.
    /// </summary>
    public GameObject btnBuild, listBuilding;
    public GameObject bag;
    public GameObject forcusInven;
    public GameObject forcusShop;
    public GameObject forcusSkill;
    public GameObject forcusCraft;
    public GameObject forcusStory;
    public GameObject forcusAmor;
    public GameObject forcusMap;
    public GameObject focusGuild;

    public GameObject Inven;
    public GameObject Shop;
    public GameObject Craft;
    public GameObject Skill;
    public GameObject Build;
    public GameObject Story;
    public GameObject Map;
    public GameObject Amor;
    public GameObject Guild;
    /// <summary>
    /// Indices 0 and 1 belong to the inventory panel and 2 and 3 to the skill panel, as OpenInven
    /// and OpenSkill hide them.
    /// </summary>
    public GameObject[] description;
    public GameObject pnShopBuy;

    /// <summary>
    /// OpenShop and OpenCraft choose which panel the E key opens beside the inventory; when both
    /// are set, the craft branch runs first and the shop branch second in the same press.
    /// </summary>
    public bool OpenShop = false;
    public bool OpenCraft = true;
    /// <summary>
    /// These flags hold what the last shop/craft toggle set, not what is shown; Escape clears them.
    /// </summary>
    bool isOpenInven;
    bool isOpenCraft;
    bool isOpenShop;
    bool isOpenSkill;
    public static OpenListBuilding instance;

    /// <summary>
    /// Only index 0 is played here, as the click sound for every toggle.
    /// </summary>
    public AudioClip[] listclipsound;
    /// <summary>
    /// Seconds since the last mouse movement or click; past 10 the cursor is hidden and locked.
    /// </summary>
    float idleTime;
    float stickAxis;
    /// <summary>
    /// Index of the highlighted bag slot, 0 to 9, moved by NaviGationItem.
    /// </summary>
    private int selectedSlot = 0;
    /// <summary>
    /// Set while the right stick rests at 0, so one push moves the highlight by a single slot.
    /// </summary>
    private bool isProcess;
    private AudioSource audios;

    public void Awake()
    {
        instance = this;
        audios = GetComponent<AudioSource>();
    }

    public void Open()
    {
        listBuilding.SetActive(true);
    }

    void LateUpdate()
    {
        // Any mouse movement or button press frees and shows the cursor and restarts the idle
        // count; with only a controller in use the cursor is hidden after 10 seconds.
        if (Input.GetAxis("Mouse X") != 0 || Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.Mouse1))
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            idleTime = 0;
        }
        else
        {
            idleTime += Time.deltaTime;
            if (idleTime > 10)
            {
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
            }
        }

        // The click sound plays even when btnBuild is inactive and nothing toggles.
        if (Input.GetKeyDown(KeyCode.B))
        {
            audios.PlayOneShot(listclipsound[0], StaticClass.volume_sound_effect_current);
            if (btnBuild.activeSelf)
            {
                if (!listBuilding.activeSelf)
                {
                    listBuilding.SetActive(true);
                }
                else
                {
                    listBuilding.SetActive(false);
                }
            }
        }

        // cInput.GetKeyDown takes an action name rather than a key; shoulder buttons 4 and 5 give
        // a controller the same inventory and skill toggles.
        if (cInput.GetKeyDown("物品栏") || Input.GetKeyDown(KeyCode.JoystickButton4))
        {
            OpenInven();
        }
        if (cInput.GetKeyDown("技能") || Input.GetKeyDown(KeyCode.JoystickButton5))
        {
            OpenSkill();
        }
        if (cInput.GetKeyDown("WorldMap"))
        {
            OpenMap();
        }
        if (cInput.GetKeyDown("Story"))
        {
            OpenStory();
        }
        if (Input.GetKeyDown(KeyCode.F1))
        {
            OpenGuild();
        }
        // E and controller button 2 both go through ShopAndCraftOpen.
        if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.JoystickButton2))
        {
            ShopAndCraftOpen();
        }
        // Escape is handled after the toggles, so pressing it together with a toggle key in the
        // same frame leaves the panels closed unless a craft is in progress.
        CloseAllEsc();
        NaviGationItem();
        // The submit button acts on the slot chosen by selectedSlot: 0 to 3 use a bag item, and 4 to 9 open
        // a panel or the teleport.
        if (Input.GetKeyDown(KeyCode.JoystickButton9))
        {
            if (selectedSlot < 4)
            {
                // Slots 0 to 3 need an ItemBag component on the matching bag child.
                bag.transform.GetChild(selectedSlot).GetComponent<ItemBag>().UseItem();
            }
            if (selectedSlot == 4)
            {
                OpenInven();
            }
            if (selectedSlot == 5)
            {
                OpenSkill();
            }
            if (selectedSlot == 6)
            {
                OpenStory();
            }
            if (selectedSlot == 7)
            {
                OpenTele();
            }
            if (selectedSlot == 8)
            {
                OpenMap();
            }
            if (selectedSlot == 9)
            {
                OpenGuild();
            }
        }
    }

    /// <summary>
    /// Toggles the inventory together with the shop or craft panel. For craft, isOpenInven copies
    /// isOpenCraft, so both panels flip as one: with craft closed, the inventory and craft open and
    /// isOpenCraft becomes true; the next press closes both. When neither OpenCraft nor OpenShop is
    /// set, the press only closes shop and craft.
    /// </summary>
    public void ShopAndCraftOpen()
    {
        audios.PlayOneShot(listclipsound[0], StaticClass.volume_sound_effect_current);
        if (OpenCraft || OpenShop)
        {
            // As with Escape, the panels stay while a craft is in progress.
            if (Inventory.instance.isCraft) return;
            if (OpenCraft)
            {
                EventSystem.current.SetSelectedGameObject(forcusCraft);
                isOpenInven = isOpenCraft;
                Inven.SetActive(!isOpenInven);
                isOpenInven = !isOpenInven;
                Craft.SetActive(!isOpenCraft);
                isOpenCraft = !isOpenCraft;
            }
            if (OpenShop)
            {
                EventSystem.current.SetSelectedGameObject(forcusShop);
                isOpenInven = isOpenShop;
                Inven.SetActive(!isOpenInven);
                isOpenInven = !isOpenInven;
                Shop.SetActive(!isOpenShop);
                isOpenShop = !isOpenShop;
                HideShopBuy();
            }
        }
        else
        {
            Shop.SetActive(false);
            Craft.SetActive(false);
            isOpenCraft = isOpenShop = false;
            HideShopBuy();
        }
    }

    /// <summary>
    /// Needs an object tagged Player with a PlayerTele component; it flags that component to start
    /// and sets StaticClass.telePos to 0.
    /// </summary>
    public void OpenTele()
    {
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerTele>().isProcess = true;
        StaticClass.telePos = 0;
    }

    /// <summary>
    /// Only opens: on controller button 2 it shows the inventory plus whichever of craft and shop
    /// is enabled, leaving the isOpen flags untouched.
    /// </summary>
    public void ShopCraftControllerOpen()
    {
        if (Input.GetKeyDown(KeyCode.JoystickButton2))
        {
            audios.PlayOneShot(listclipsound[0], StaticClass.volume_sound_effect_current);
            if (OpenCraft || OpenShop)
            {
                Inven.SetActive(true);
                if (OpenCraft)
                {
                    Craft.SetActive(true);
                    EventSystem.current.SetSelectedGameObject(forcusCraft);
                }
                if (OpenShop)
                {
                    Shop.SetActive(true);
                    EventSystem.current.SetSelectedGameObject(forcusShop);
                }

            }
        }
    }

    /// <summary>
    /// Closes every panel on Escape or controller button 1, skipped entirely while Inventory
    /// reports a craft in progress. Time scale goes back to 1 only if some panel was open, so a
    /// pause set elsewhere survives an Escape with nothing showing.
    /// </summary>
    public void CloseAllEsc()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1))
        {
            if (!Inventory.instance.isCraft)
            {
                audios.PlayOneShot(listclipsound[0], StaticClass.volume_sound_effect_current);
                // Read before the panels are hidden; read afterwards it would always be false.
                bool anyOpen = Inven.activeSelf || Shop.activeSelf || Craft.activeSelf || Skill.activeSelf || Build.activeSelf || Story.activeSelf || Map.activeSelf || Amor.activeSelf || Guild.activeSelf;
                Inven.SetActive(false);
                Shop.SetActive(false);
                Craft.SetActive(false);
                Skill.SetActive(false);
                Build.SetActive(false);
                Story.SetActive(false);
                Map.SetActive(false);
                Amor.SetActive(false);
                Guild.SetActive(false);
                // Resets the toggle flags so the next E press opens rather than closes.
                isOpenInven = isOpenCraft = isOpenShop = false;
                HideDescripion();
                HideShopBuy();
                if (anyOpen)
                {
                    Time.timeScale = 1;
                }
            }
        }
    }

    void HideShopBuy()
    {
        pnShopBuy.SetActive(false);
    }

    /// <summary>
    /// Controller version that closes the inventory and the enabled shop or craft panel on button
    /// 1, without the craft check or any flag change.
    /// </summary>
    public void ShopCraftControllerClose()
    {
        if (Input.GetKeyDown(KeyCode.JoystickButton1))
        {
            audios.PlayOneShot(listclipsound[0], StaticClass.volume_sound_effect_current);
            if (OpenCraft || OpenShop)
            {
                Inven.SetActive(false);
                if (OpenCraft)
                {
                    Craft.SetActive(false);
                }
                if (OpenShop)
                {
                    Shop.SetActive(false);
                }

            }
        }
    }

    /// <summary>
    /// Same toggle as ShopAndCraftOpen for the E key alone, with focus set after the panels change
    /// instead of before, and no closing branch when neither flag is set.
    /// </summary>
    public void KeyBoardShopCraft()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            audios.PlayOneShot(listclipsound[0], StaticClass.volume_sound_effect_current);
            if (OpenCraft || OpenShop)
            {
                if (!Inventory.instance.isCraft)
                {
                    if (OpenCraft)
                    {
                        isOpenInven = isOpenCraft;
                        Inven.SetActive(!isOpenInven);
                        isOpenInven = !isOpenInven;
                        Craft.SetActive(!isOpenCraft);
                        isOpenCraft = !isOpenCraft;
                        EventSystem.current.SetSelectedGameObject(forcusCraft);
                    }
                    if (OpenShop)
                    {
                        isOpenInven = isOpenShop;
                        Inven.SetActive(!isOpenInven);
                        isOpenInven = !isOpenInven;
                        Shop.SetActive(!isOpenShop);
                        isOpenShop = !isOpenShop;
                        HideShopBuy();
                        EventSystem.current.SetSelectedGameObject(forcusShop);
                    }
                }

            }
        }
    }

    /// <summary>
    /// Runs the same toggle with no key check or sound; called while the flags are false it opens
    /// the panels rather than closing them.
    /// </summary>
    public void CloseShopOrCraft()
    {
        if (OpenCraft || OpenShop)
        {
            if (!Inventory.instance.isCraft)
            {
                if (OpenCraft)
                {
                    isOpenInven = isOpenCraft;
                    Inven.SetActive(!isOpenInven);
                    isOpenInven = !isOpenInven;
                    Craft.SetActive(!isOpenCraft);
                    isOpenCraft = !isOpenCraft;
                }
                if (OpenShop)
                {
                    isOpenInven = isOpenShop;
                    Inven.SetActive(!isOpenInven);
                    isOpenInven = !isOpenInven;
                    Shop.SetActive(!isOpenShop);
                    isOpenShop = !isOpenShop;
                    HideShopBuy();
                }
            }
        }
    }

    /// <summary>
    /// Hides only the shop and its buy panel; the inventory and isOpenShop stay as they are, so the
    /// next E press then hides the inventory rather than reopening the shop.
    /// </summary>
    public void CloseShop()
    {
        Shop.SetActive(false);
        HideShopBuy();
    }

    /// <summary>
    /// Toggles from the inventory's active state, not from isOpenInven; closing also hides
    /// description panels 0 and 1.
    /// </summary>
    public void OpenInven()
    {
        audios.PlayOneShot(listclipsound[0], StaticClass.volume_sound_effect_current);
        if (Inven.activeSelf)
        {
            Inven.SetActive(false);
            description[0].SetActive(false);
            description[1].SetActive(false);
        }
        else
        {
            Inven.SetActive(true);
            EventSystem.current.SetSelectedGameObject(forcusInven);
        }
    }

    public void OpenSkill()
    {
        audios.PlayOneShot(listclipsound[0], StaticClass.volume_sound_effect_current);
        if (Skill.activeSelf)
        {
            Skill.SetActive(false);
            description[2].SetActive(false);
            description[3].SetActive(false);
        }
        else
        {
            // InitSkill runs before the panel shows, on every opening.
            SkillManager.intance.InitSkill();
            Skill.SetActive(true);
            GuildArrowSkill.instance.HideArrowGuildSkill();

            EventSystem.current.SetSelectedGameObject(forcusSkill);
        }
    }

    public void OpenStory()
    {
        audios.PlayOneShot(listclipsound[0], StaticClass.volume_sound_effect_current);
        if (Story.activeSelf)
        {
            Story.SetActive(false);
        }
        else
        {
            Story.SetActive(true);
            EventSystem.current.SetSelectedGameObject(forcusStory);
        }
    }
    /// <summary>
    /// The only panel in this class that stops time: timeScale is 0 while open and 1 again on close
    /// or Escape.
    /// </summary>
    public void OpenGuild()
    {
        audios.PlayOneShot(listclipsound[0], StaticClass.volume_sound_effect_current);
        if (Guild.activeSelf)
        {
            Guild.SetActive(false);
            Time.timeScale = 1f;
        }
        else
        {
            Guild.SetActive(true);
            Time.timeScale = 0;
            EventSystem.current.SetSelectedGameObject(focusGuild);
        }
    }

    public void OpenMap()
    {
        audios.PlayOneShot(listclipsound[0], StaticClass.volume_sound_effect_current);
        if (Map.activeSelf)
        {
            Map.SetActive(false);
        }
        else
        {
            Map.SetActive(true);
            EventSystem.current.SetSelectedGameObject(forcusMap);
        }
    }

    public void HideDescripion()
    {
        description[0].SetActive(false);
        description[1].SetActive(false);
        description[2].SetActive(false);
        description[3].SetActive(false);
    }

    public void Open(bool isOpen, GameObject obj)
    {
        if (isOpen)
        {
            obj.SetActive(true);
        }
        else
        {
            obj.SetActive(false);
        }
    }

    /// <summary>
    /// Steps the bag highlight one slot per push of the right stick; the axis has to return to
    /// exactly 0 before the next step. Pushing right at slot 9 or left at slot 0 uses up the push
    /// without moving.
    /// </summary>
    private void NaviGationItem()
    {
        stickAxis = Input.GetAxis("HorizontalInputRight");
        if (stickAxis == 0)
        {
            isProcess = true;
        }
        if (stickAxis > 0 && isProcess)
        {
            isProcess = false;
            // selectedSlot stays within 0..9, so the bag needs at least ten children, each with a highlight
            // at child 0.
            if (selectedSlot < 9)
            {
                ++selectedSlot;
                // After ++selectedSlot the old slot is selectedSlot - 1: moving from 3 to 4 turns
                // off child 3's highlight and turns on child 4's.
                bag.transform.GetChild(selectedSlot - 1).GetChild(0).gameObject.SetActive(false);
                bag.transform.GetChild(selectedSlot).GetChild(0).gameObject.SetActive(true);
            }
        }
        if (stickAxis < 0 && isProcess)
        {
            isProcess = false;
            if (selectedSlot > 0)
            {
                --selectedSlot;
                bag.transform.GetChild(selectedSlot + 1).GetChild(0).gameObject.SetActive(false);
                bag.transform.GetChild(selectedSlot).GetChild(0).gameObject.SetActive(true);
            }
        }
    }
}
