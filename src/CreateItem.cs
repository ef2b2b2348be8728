/*
 * On start, looks up this object's item by id and shows its sprite on the first child's renderer.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateItem : MonoBehaviour
{
	public int id;

	private Sprite image;

	public int amount = 1;

	private void Start()
	{
		Item_Data.Item item = Item_Data.instance.Get_Item(id);
		base.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = item.item_Img;
	}
}
