using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The item inventory. Slot i keeps its item id in "P_I_Inven" + i and its count in
/// "P_I_Inven_Amount" + i (id 0 is an empty slot). Each child of listSlot is one slot: child 0 a
/// Text with the item id, child 1 the item Image, child 2 a Text with the count, as btnPosition
/// reads them.
/// </summary>
public class Inventory : MonoBehaviour
{
	public static Inventory instance;

	public Transform listSlot;
	public Sprite spriteEmpty;
	// The quick bar whose ItemBag children show the "P_I_ItemBag" counts.
	public Transform bag;
	// Player one's stats shown in the inventory.
	public Text txtHealth, txtDamage, txtArmor;

	// Set while a craft is in progress; Escape does not close the panels then.
	[HideInInspector]
	public bool isCraft;
	// The item and count of the slot last clicked, for the use panel.
	[HideInInspector]
	public int idItem;
	[HideInInspector]
	public int amount;

	int[] idItems;
	int[] amounts;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		Load();
		LoadInventory();
		UpdateText();
	}

	/// <summary>
	/// Stacks onto the slot that holds the same id, or else takes the first empty slot; with no
	/// room the item is lost.
	/// </summary>
	public void Pickup_Item(int id, int amount)
	{
		Load();
		int slot = -1;
		for (int i = 0; i < idItems.Length; i++)
		{
			if (idItems[i] == id)
			{
				slot = i;
				break;
			}
		}
		if (slot < 0)
		{
			for (int i = 0; i < idItems.Length; i++)
			{
				if (idItems[i] <= 0)
				{
					slot = i;
					amounts[i] = 0;
					break;
				}
			}
		}
		if (slot < 0)
		{
			return;
		}

		idItems[slot] = id;
		amounts[slot] = amounts[slot] + amount;
		PlayerPrefs.SetInt("P_I_Inven" + slot, idItems[slot]);
		PlayerPrefs.SetInt("P_I_Inven_Amount" + slot, amounts[slot]);
		LoadInventory();
	}

	/// <summary>
	/// Reads the saved slots, one per child of listSlot.
	/// </summary>
	public void Load()
	{
		idItems = new int[listSlot.childCount];
		amounts = new int[listSlot.childCount];
		for (int i = 0; i < idItems.Length; i++)
		{
			idItems[i] = PlayerPrefs.GetInt("P_I_Inven" + i);
			amounts[i] = PlayerPrefs.GetInt("P_I_Inven_Amount" + i);
		}
	}

	/// <summary>
	/// Shows the slots as last loaded. Empty slots show id 0, count 0 and spriteEmpty, so
	/// btnPosition still parses them.
	/// </summary>
	public void LoadInventory()
	{
		for (int i = 0; i < idItems.Length; i++)
		{
			Transform slot = listSlot.GetChild(i);
			if (idItems[i] > 0)
			{
				slot.GetChild(0).GetComponent<Text>().text = idItems[i].ToString();
				slot.GetChild(1).GetComponent<Image>().sprite = Item_Data.instance.Get_Item(idItems[i]).item_Img;
				slot.GetChild(2).GetComponent<Text>().text = amounts[i].ToString();
			}
			else
			{
				slot.GetChild(0).GetComponent<Text>().text = "0";
				slot.GetChild(1).GetComponent<Image>().sprite = spriteEmpty;
				slot.GetChild(2).GetComponent<Text>().text = "0";
			}
		}
	}

	/// <summary>
	/// Shows each quick-bar item's saved count; children without an ItemBag are skipped.
	/// </summary>
	public void UpdateText()
	{
		for (int i = 0; i < bag.childCount; i++)
		{
			ItemBag itemBag = bag.GetChild(i).GetComponent<ItemBag>();
			if (itemBag != null)
			{
				itemBag.itemQuantity.text = "" + PlayerPrefs.GetInt("P_I_ItemBag" + itemBag.id);
			}
		}
	}

	/// <summary>
	/// Shows player one's current max health, damage and armor; in two-player mode player one is the
	/// one not flagged isPlayer2.
	/// </summary>
	public void UpdatePlayerInfo()
	{
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		for (int i = 0; i < players.Length; i++)
		{
			PlayerControlller player = players[i].GetComponent<PlayerControlller>();
			if (!player.isPlayer2)
			{
				txtHealth.text = player.health_start.ToString();
				txtDamage.text = player.damage.ToString();
				txtArmor.text = player.armor.ToString();
				break;
			}
		}
	}
}
