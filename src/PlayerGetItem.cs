/*
 * Collects items the player touches. A PlayerItem is disabled and animated at once, then destroyed
 * a second later. It is credited to the inventory by its CreateItem id and amount when its name
 * contains ItemInven, otherwise through a PlayerPrefs counter chosen by its exact clone name.
 * Touching a StoryItem sets the same story flag that ActiveStoryById writes.
 */
using UnityEngine;

public class PlayerGetItem : MonoBehaviour
{

	private ItemBag itemUI;

	private Transform parentItem;

	// Use this for initialization
	void Start ()
	{
		parentItem = GameObject.Find ("Bag").transform;

        
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (other.CompareTag ("PlayerItem")) {
			// Turning off the collider first keeps the item from being collected again during the
			// second before it is destroyed.
			other.GetComponent<SphereCollider> ().enabled = false;
			other.GetComponent<Animator> ().SetTrigger ("get");
            if (other.name.Contains("ItemInven")) {
                CreateItem item = other.GetComponent<CreateItem>();
                GetItem(item.id, item.amount);
            }
            else
            {
                GetItemDrop(other.name);
            }
			Destroy (other.gameObject, 1f);
		}

        if (other.CompareTag("StoryItem")) {
            int id = other.gameObject.GetComponent<ActiveStoryById>().id;
            PlayerPrefs.SetInt("P_I_Story"+id, 1);
        }
	}

	void GetItem (int id, int amount)
	{
        Inventory.instance.Pickup_Item(id, amount);
	}

    void GetItemDrop(string itemName) {
        switch (itemName)
        {
            case "health_item1(Clone)":
                PlayerPrefs.SetInt("P_I_ItemBag1", PlayerPrefs.GetInt("P_I_ItemBag1") + 1);
                Inventory.instance.UpdateText();
                break;
            case "health_item2(Clone)":
                PlayerPrefs.SetInt("P_I_ItemBag3", PlayerPrefs.GetInt("P_I_ItemBag3") + 1);
                Inventory.instance.UpdateText();
                break;
            case "food_item1(Clone)":
                int ammuFood = PlayerPrefs.GetInt("P_I_ItemBag2");
                ammuFood++;
                PlayerPrefs.SetInt("P_I_ItemBag2", ammuFood);
                // This case writes the new count straight into the second child of the Bag object
                // instead of calling UpdateText. Names matching no case credit nothing.
                parentItem.GetChild(1).GetComponent<ItemBag>().itemQuantity.text = ammuFood.ToString();  
          break;
            case "speed_item2(Clone)":
                PlayerPrefs.SetInt("P_I_ItemBag4", PlayerPrefs.GetInt("P_I_ItemBag4") + 1);
                Inventory.instance.UpdateText();
                break;
        }
    }
}
