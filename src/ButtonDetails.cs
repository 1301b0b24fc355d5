/*
 * A shop row is filled by SetupPosition or SetupLocation with an item's name and price. It shows
 * buttonBundle only while that item is still locked. Start wires the button to HandleClick, which
 * passes the stored item to the shop list. The shop list's positionStoreOpen flag, not which setup
 * ran, decides whether the position or the location is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonDetails : MonoBehaviour
{
    // Gets the button from cloned prefab
     public Button button;

     public Text itemNameText;
     public float price;
     public Text priceText;
     private ShopScrollList scrollList;

     public GameObject buttonBundle;

     private Position position;
     private Location location;

     public AudioSource AudioPlay;
     public AudioClip buttonClick;

    // Start is called before the first frame update
    void Start()
    {
        button.onClick.AddListener(HandleClick);
    }
    
    /// <summary>
    /// Plays through this object's own AudioSource field, not through the AudioPlay component.
    /// </summary>
    public void ButtonClick()
    {
        AudioPlay.clip = buttonClick;
        AudioPlay.Play();
    }

    public void SetupPosition(Position currentItem, ShopScrollList currentScrollList)
    {
        position = currentItem;
        itemNameText.text = position.itemName;
        priceText.text = position.price.ToString();
        // Any unlocked value above zero hides the bundle; for example, 1 hides it and 0 shows it.
        if(position.unlocked > 0)
        {
            buttonBundle.SetActive(false);
        }
        else
        {
            buttonBundle.SetActive(true); 
        }
        // HandleClick reads scrollList, so one of the setup methods must run before the first
        // click.
        scrollList = currentScrollList;
    }
    public void SetupLocation(Location currentItem, ShopScrollList currentScrollList)
    {
        location = currentItem;
        itemNameText.text = location.itemName;
        priceText.text = location.price.ToString();
        if(location.unlocked > 0)
        {
            buttonBundle.SetActive(false);
        }
        else
        {
            buttonBundle.SetActive(true);
        }
        scrollList = currentScrollList;
    }
    public void HandleClick()
    {
        // The shop's current mode picks which of the two stored items is sent.
        if(scrollList.positionStoreOpen)
        {
            
            scrollList.UnlockPosition(position);
        }
        else 
        {
            scrollList.UnlockLocation(location);
        }

    }
}
