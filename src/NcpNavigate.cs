/*
 * Reacts to a Player-tagged collider in this object's trigger: on enter it shows a help image,
 * fires the "state2" animator trigger and raises a craft or shop flag on
 * OpenListBuilding.instance; on exit it lowers that flag, calls ShopAndCraftOpen while either
 * panel is active, then hides the help image.
 */
using UnityEngine;

public class NcpNavigate : MonoBehaviour
{
    /// <summary>
    /// Zero selects the craft flag; any other value selects the shop flag.
    /// </summary>
    public int i;
    public GameObject imgHelp;
    public GameObject Craft;
    public GameObject Shop;
    private Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }
 
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
            imgHelp.SetActive(true);
            animator.SetTrigger("state2");
            if(i == 0)
            {
                OpenListBuilding.instance.OpenCraft = true;
            }
            else
            {
                OpenListBuilding.instance.OpenShop = true;
            }

        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            if (i == 0)
            {
                OpenListBuilding.instance.OpenCraft = false;
            }
            else
            {
                OpenListBuilding.instance.OpenShop = false;
            }
            if(Shop.activeSelf || Craft.activeSelf)
            {
                OpenListBuilding.instance.ShopAndCraftOpen();
            }
            imgHelp.SetActive(false);
        }
    }

}
