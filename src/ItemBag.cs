/*
 * Handles one quick-use consumable slot, chosen by id, whose count is stored in PlayerPrefs under
 * "P_I_ItemBag" plus the id. Pressing the slot's cInput action or calling the public UseItem
 * spends one item, but only if the count is above zero and the cooldown has finished. The icon
 * fill then counts the cooldown back up in Update. Ids 1 and 3 heal over time through a repeating
 * AddHealth, id 2 feeds, and id 4 gives a speed buff. Each effect reaches the first one or two
 * Player-tagged objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemBag : MonoBehaviour
{
    public int id;

    public float cooldown;
    float currentCooldown;

    bool isCooldownComplete;

    public Text itemQuantity;

    public Image icon;

    public int itemValue;

    int currentValue;
    int amount;

    GameObject[] player;
    void Start()
    {
        if (PlayerPrefs.HasKey("P_I_ItemBag" + id))
        {
            itemQuantity.text = "" + PlayerPrefs.GetInt("P_I_ItemBag" + id);
        }
        else
        {
            itemQuantity.text = "0";
        }
        isCooldownComplete = true;
    }

    public void UseItem()
    {
        // A missing key reads as 0, so an item never stored cannot be used.
        if (PlayerPrefs.GetInt("P_I_ItemBag" + id) > 0 && isCooldownComplete)
        {
            isCooldownComplete = false;
            PlayerPrefs.SetInt("P_I_ItemBag" + id, PlayerPrefs.GetInt("P_I_ItemBag" + id) - 1);
            itemQuantity.text = "" + PlayerPrefs.GetInt("P_I_ItemBag" + id);
            currentCooldown = cooldown;

            // This calls the private two-argument overload, which applies the effect.
            UseItem(id, itemValue);
        }
    }

    void Update()
    {
        // Each slot answers only to its own action name, so one key press can use only the slot
        // whose id matches.
        if (cInput.GetKeyDown("Healthx1") && id == 1)
        {
            UseItem();
        }

        if (cInput.GetKeyDown("食物") && id == 2)
        {
            UseItem();
        }

        if (cInput.GetKeyDown("Healthx2") && id == 3)
        {
            UseItem();
        }

        if (cInput.GetKeyDown("速度") && id == 4)
        {
            UseItem();
        }
        if (currentCooldown > 0)
        {
            // The fill rises from 0 to 1 as the cooldown runs out; with a cooldown of 10 and 4
            // seconds left, the fill is 0.6.
            icon.fillAmount = 1 - currentCooldown / cooldown;
            currentCooldown -= Time.deltaTime;

            if (currentCooldown < 0)
            {
                isCooldownComplete = true;
            }
        }
        else
        {
            icon.fillAmount = 1;
        }
    }

    void UseItem(int itemtype, int quantity)
    {
        if (itemtype == 1 || itemtype == 3)
        {
            // itemValue is scaled by 5 here as the heal total, and AddHealth divides it back by 5
            // when the heal ends. For id 1 with a value of 10, the unit heals 10 a second for five
            // ticks, 50 in all; for id 3, it heals 30 a second for two ticks, 60 in all.
            itemValue = quantity * 5;

            amount = quantity * itemtype;

            InvokeRepeating("AddHealth", 0, 1);
        }

        if (itemtype == 4)
        {
            AddSpeed();
        }

        if (itemtype == 2)
        {
            // Food adds twice the item value to hunger and stamina.
            AddFood(quantity * itemtype);
        }
    }

    void AddSpeed()
    {
        player = GameObject.FindGameObjectsWithTag("Player");

        if (player.Length > 0)
        {

            if (player.Length < 2)
            {
                player[0].GetComponent<PlayerControlller>().BuffSpeed();
            }
            else
            {

                player[0].GetComponent<PlayerControlller>().BuffSpeed();

                player[1].GetComponent<PlayerControlller>().BuffSpeed();
            }
        }
    }

    void AddFood(int amount)
    {
        player = GameObject.FindGameObjectsWithTag("Player");

        if (player.Length > 0)
        {

            // Only the first two players are served; any further Player-tagged objects are
            // ignored.
            if (player.Length < 2)
            {
                player[0].GetComponent<PlayerControlller>().hungry = player[0].GetComponent<PlayerControlller>().hungry + amount;

                player[0].GetComponent<PlayerControlller>().EffectEatFood();

                StaminaCharacter.instance.AddStamina(amount);
            }
            else
            {
                player[0].GetComponent<PlayerControlller>().hungry = player[0].GetComponent<PlayerControlller>().hungry + amount;

                player[0].GetComponent<PlayerControlller>().EffectEatFood();

                StaminaCharacter.instance.AddStamina(amount);

                player[1].GetComponent<PlayerControlller>().hungry = player[1].GetComponent<PlayerControlller>().hungry + amount;

                player[1].GetComponent<PlayerControlller>().EffectEatFood();

                StaminaCharacterP2.instance.AddStaminaP2(amount);
            }
        }
    }

    void AddHealth()
    {
        player = GameObject.FindGameObjectsWithTag("Player");

        // Each tick adds amount before the check, so the last tick can pass itemValue; the
        // following tick resets the counter and stops the repeat.
        if (currentValue < itemValue)
        {
            currentValue = currentValue + amount;
            if (player.Length > 0)
            {

                if (player.Length < 2)
                {
                    player[0].GetComponent<PlayerControlller>().health = player[0].GetComponent<PlayerControlller>().health + amount;

                    player[0].GetComponent<PlayerControlller>().UpdateBarLevel();

                    player[0].GetComponent<PlayerControlller>().EffectBuffHealth();
                }
                else
                {
                    player[0].GetComponent<PlayerControlller>().health = player[0].GetComponent<PlayerControlller>().health + amount;
                    player[0].GetComponent<PlayerControlller>().UpdateBarLevel();
                    player[0].GetComponent<PlayerControlller>().EffectBuffHealth();

                    player[1].GetComponent<PlayerControlller>().health = player[1].GetComponent<PlayerControlller>().health + amount;

                    player[1].GetComponent<PlayerControlller>().UpdateBarLevel();

                    player[1].GetComponent<PlayerControlller>().EffectBuffHealth();
                }
            }
        }
        else
        {
            currentValue = 0;
            itemValue = itemValue / 5;
            CancelInvoke("AddHealth");
        }
    }
}
