/*
 * Drives an inventory slot button for mouse and controller: hovering or selecting shows a
 * description panel, and clicking or submitting opens a use panel and records the item in
 * Inventory. The item id is read as text from the parent's first child and the amount from its
 * third child; an id of 0 or less counts as empty and hides the panels.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class btnPosition : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, ISubmitHandler
{
    public GameObject disCription;
    public GameObject btn_PanenUsing;
    public Text name, description;
    public Image imgItemDes;

    public void OnPointerDown(PointerEventData eventData)
    {
        ClickItem();
    }

    public void DisablePanel()
    {
        btn_PanenUsing.SetActive(false);
        disCription.SetActive(false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        SelectItem();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        disCription.SetActive(false);
    }

    public void OnSelect(BaseEventData eventData)
    {
        SelectItem();
    }

    public void OnSubmit(BaseEventData eventData)
    {
        ClickItem();
    }

    public void SelectItem()
    {
        // int.Parse throws if the label text is not a whole number.
        int id = int.Parse(transform.parent.GetChild(0).GetComponent<Text>().text);
        if (id > 0)
        {
            GetDesCription(id);
            Equip(disCription,true);
            disCription.SetActive(true);
        }
        else
        {
            disCription.SetActive(false);
        }
    }

    public void ClickItem()
    {
        int id = int.Parse(transform.parent.GetChild(0).GetComponent<Text>().text);
        if (id > 0)
        {
            Inventory.instance.idItem = id;
            Inventory.instance.amount = int.Parse(transform.parent.GetChild(2).GetComponent<Text>().text);
            Equip(btn_PanenUsing, false);
            btn_PanenUsing.SetActive(true);
            disCription.SetActive(false);
            // Moves controller focus to the use panel's first child, so the panel can be worked
            // without a mouse.
            EventSystem.current.SetSelectedGameObject(btn_PanenUsing.transform.GetChild(0).gameObject);
        }
        else
        {
            DisablePanel();
        }
    }

    public void GetDesCription(int id)
    {
        if(id > 0)
        {
            Item_Data.Item item = Item_Data.instance.Get_Item(id);
            description.text = item.description;
            name.text = item.item_Name;
            imgItemDes.sprite = item.item_Img;
        }
    }

    public void Equip(GameObject panel,bool isdescript)
    {
        // Within 300 pixels of the right edge the description is placed 200 to the left, while the
        // use panel always goes 20 right and 20 up. Example: a slot at x 1700 on a 1920-wide
        // screen puts the description at x 1500.
        if(transform.position.x > Screen.width - 300 && isdescript)
        {
            panel.GetComponent<RectTransform>().position = new Vector3(transform.position.x - 200, transform.position.y + 20);
        }
        else
        {
            panel.GetComponent<RectTransform>().position = new Vector3(transform.position.x + 20, transform.position.y + 20);
        }
    }
}
