using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds every item definition in separate groups; one instance is kept across scene loads and
/// later copies remove their own object.
/// </summary>
public class Item_Data : MonoBehaviour {

	public static Item_Data instance;

	public List<Item> item_gems_set = new List<Item>();
	public List<Item> item_ring_set = new List<Item>();
	public List<Item> item_Necklege_set = new List<Item>();
	public Item[] item_gold = new Item[1];
	public List<Item> item_quest_set = new List<Item>();
	

	void Awake(){
		if (!instance) {
			instance = this;
		} else {
			// A second copy destroys its object, but DontDestroyOnLoad below still runs on it in
			// the same frame.
			Destroy (gameObject);
		}
		DontDestroyOnLoad (this);
	}

	/// <summary>
	/// Searches necklaces, rings, gems, gold, then quest items and returns the first id match, so a
	/// duplicate id resolves to the earlier group. Returns null when no group holds the id.
	/// </summary>
	public Item Get_Item(int item_id)
	{
		for (int i = 0; i < item_Necklege_set.Count; i++) {
			if (item_id == item_Necklege_set [i].item_ID) {
				return item_Necklege_set [i];
			}
		}
		for (int i = 0; i < item_ring_set.Count; i++) {
			if (item_id == item_ring_set [i].item_ID) {
				return item_ring_set [i];
			}
		}
		for (int i = 0; i < item_gems_set.Count; i++) {
			if (item_id == item_gems_set [i].item_ID) {
				return item_gems_set [i];
			}
		}
		// Every slot of item_gold must hold an item, since an empty slot has no item_ID to
		// compare.
		for (int i = 0; i < item_gold.Length; i++) {
			if (item_id == item_gold [i].item_ID) {
				return item_gold [i];
			}
		}
		for (int i = 0; i < item_quest_set.Count; i++) {
			if (item_id == item_quest_set [i].item_ID) {
				return item_quest_set [i];
			}
		}
		return null;
	}

	[System.Serializable]
	public class Item{
        
		public int item_ID;
		public string item_Name = "道具名称";
		public Itemtype item_Type=  Itemtype.HaftInven;
		[Multiline]
		public string description = "物品栏描述";
		[Multiline]
		public string descriptionCraft = "工艺描述";
		public Sprite item_Img;
		public UnityEngine.UI.SpriteState spriteState;
		// effect when item destroy
		public GameObject item_Effect;
		public AudioClip item_Sfx;
		// public variable for item needed
		public bool gold;
	
		// equipment type   
		public Equipment_Type equipment_Type;
		public ClassType require_Class;
		public bool potion;
		public int requiredLevel; // require level for character to use item
	
		public int priceBuy; // price if player want buy item
		public int priceSell; // price if player want sell item
	
		public int health,damage,armor; // damage and armor add to player 
		public int hungry, warkspeed; // hunger and walk speed add to player 
		public float criPercent; // crit percent add to player
		public float atkSpd; // atk speed add to player
		public float atkRange; // atk range add to player
		public float moveSpd;
	
	}


}
