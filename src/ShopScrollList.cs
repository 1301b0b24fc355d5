/*
 * Builds the shop's two scrollable button lists, one for positions and one for locations, from
 * serialized item lists. Each item's unlock flag is stored in PlayerPrefs under "PositionUnlocked"
 * or "LocationUnlocked" plus its list index. The tab buttons switch which panel is visible, then
 * call RefreshDisplay, which returns every button to the shared pool and rebuilds both lists. A
 * purchase spends sm.Score, saves the flag and the new score, shows the purchase panel and
 * rebuilds. MakeDiceList gathers the unlocked items, and once every item is unlocked,
 * PreventScoring zeroes the score and marks everything as unlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections; 

/// <summary>
/// Serialized shop entry. Its unlocked value is 0 while locked; MakeDiceList treats any value above
/// 0 as unlocked.
/// </summary>
[System.Serializable]
public class Position
{
    
    public string itemName;
    public string diceDisplayName;
    public float price;
    public Sprite positionSprite;
    /// <summary>
    /// This is overwritten from PlayerPrefs each time the buttons or the dice lists are rebuilt, so
    /// the saved flag always wins over an inspector value.
    /// </summary>
    public int unlocked;
}

[System.Serializable]
public class Location
{

	public string itemName;
	public string diceDisplayName;
	public float price;
	public Sprite locationSprite;
	public int unlocked;

}


public class ShopScrollList : MonoBehaviour
{
    public ScoreManager sm;
    public AudioPlay ap;
    public DiceManager dm;
    
    

    
    /// <summary>
    /// An item's index here is the suffix of its PlayerPrefs key, so reordering this list changes
    /// which saved flag each item reads.
    /// </summary>
    public List<Position> positionList;

    public List<Location> locationList;
    
    

    public Transform contentPanel;

    public Transform locationPanel;
    public GameObject locationPanelGO;
    public Transform positionPanel;
    public GameObject positionPanelGO;

   


    public SimpleObjectPool buttonObjectPool;

    public GameObject positionButton;
    public GameObject locationButton;

    public GameObject UnlockAllBuyButton;

    public GameObject[] gameObjectPosition;
    public GameObject[] gameObjectLocation;

    public bool positionStoreOpen;

    /// <summary>
    /// Cleared and refilled by every MakeDiceList call.
    /// </summary>
    public List<Position> unlockedPositionList;
    public List<Location> unlockedLocationList;

    public Sprite whiteButtonSprite;
    public Sprite blackButtonSprite;
    

    /// <summary>
    /// Lowest price among locked items across both lists, capped at 100 and saved as "PriceBump".
    /// For example, locked positions at 50 and 200 and a locked location at 80 give posPriceBump
    /// 50, locPriceBump 80 and priceBump 50.
    /// </summary>
    public float priceBump;
    private float posPriceBump;
    private bool posSet;
    private float locPriceBump;
    private bool locSet;

    
    public GameObject UnlockEverythingButton;

    public Text purchasedItemText;
    public GameObject PurchasePanel;
    public Text locposText;

   

    public Image purchasedItemImage;
    private Sprite purchasedItemSprite;

    public GameObject ClosePanelButton;

    /// <summary>
    /// Bounds of the last purchased item's sprite, set by the Unlock methods and read by Resize.
    /// </summary>
    private float height;
    private float width;

    
    

    void Start()
    {

        
        // Opening the position tab also runs the first RefreshDisplay, so the position list is
        // shown by default.
        PositionButton();

        MakeDiceList();

        // A saved everythingUnlocked of 1 keeps the unlock-everything button hidden on later
        // launches.
        if (sm.everythingUnlocked == 1)
        {
            UnlockEverythingButton.SetActive(false);
        }
        else
        {
            UnlockEverythingButton.SetActive(true);
        }

        PurchasePanel.SetActive(false);
        
    }


    public void LocationButton()
	{
        positionPanelGO.SetActive(false);
        locationPanelGO.SetActive(true);
        UnlockAllBuyButton.SetActive(true);

        positionStoreOpen = false;

        locationButton.GetComponent<Image>().sprite = blackButtonSprite;
        positionButton.GetComponent<Image>().sprite = whiteButtonSprite;

        RefreshDisplay();
	}

	public void PositionButton()
	{

		positionPanelGO.SetActive(true);
        locationPanelGO.SetActive(false);
        UnlockAllBuyButton.SetActive(true);

        positionStoreOpen = true;

        locationButton.GetComponent<Image>().sprite = whiteButtonSprite;
        positionButton.GetComponent<Image>().sprite = blackButtonSprite;

        RefreshDisplay();
    }

    public void RefreshDisplay()
	{
		// Buttons are returned before new ones are made; otherwise each refresh would add a second
		// copy of every button.
		RemoveButtons();
		MakeAllButtons();
	}

	public void MakeAllButtons()
	{

        // Reset to 100 on each rebuild, so items bought since the last rebuild no longer hold the
        // minimum down.
        posPriceBump = 100;
        locPriceBump = 100;
        priceBump = 100;


        for (int i = 0; i < positionList.Count; i++)
        {
            var position = positionList[i];
            position.unlocked = PlayerPrefs.GetInt("PositionUnlocked" + i);

            if (position.unlocked == 0 && position.price <= posPriceBump)
            {
                posPriceBump = position.price;
            }
            

            GameObject newButton = buttonObjectPool.GetObject();
            // GetObject hands back an instance with no parent. Scale and rotation are reset, and
            // SetParent with false keeps these local values under the panel.
            newButton.transform.localScale = new Vector3(1, 1, 1);
            newButton.transform.eulerAngles = new Vector3(0, 0, 0);
            newButton.transform.SetParent(positionPanel, false);

            ButtonDetails buttonDetails = newButton.GetComponent<ButtonDetails>();
            buttonDetails.SetupPosition(position, this);
            


        }


        for (int i = 0; i < locationList.Count; i++)
        {
            var location = locationList[i];
            location.unlocked = PlayerPrefs.GetInt("LocationUnlocked" + i);

            if (location.unlocked == 0 && location.price <= locPriceBump)
            {
                locPriceBump = location.price;
            }

            GameObject newButton = buttonObjectPool.GetObject();
            newButton.transform.localScale = new Vector3(1, 1, 1);
            newButton.transform.eulerAngles = new Vector3(0, 0, 0);
            newButton.transform.SetParent(locationPanel, false);

            ButtonDetails buttonDetails = newButton.GetComponent<ButtonDetails>();
            buttonDetails.SetupLocation(location, this);
            

        }


        // Refreshes the unlocked lists for the dice. This may also trigger PreventScoring if
        // nothing is left locked.
        MakeDiceList();

       
        if (posPriceBump <= locPriceBump)
        {
            priceBump = posPriceBump;
        }
        else
        {
            priceBump = locPriceBump;
        }

        PlayerPrefs.SetFloat("PriceBump", priceBump);

    }

	public void RemoveButtons()
	{
		// Always takes child 0. ReturnObject moves that child under the pool's own transform,
		// which lowers childCount until the panel is empty.
		while (positionPanel.childCount > 0)
		{
			GameObject toRemove = positionPanel.transform.GetChild(0).gameObject;

			buttonObjectPool.ReturnObject(toRemove);
		}

        while (locationPanel.childCount > 0)
        {
            GameObject toRemove = locationPanel.transform.GetChild(0).gameObject;

            buttonObjectPool.ReturnObject(toRemove);
        }
    }


	public void UnlockPosition(Position position)
	{




		// When the score is below the price, nothing is spent or saved and no feedback is given.
		if (sm.Score >= position.price)
		{

			//IF THE PLAYER HAS ENOUGH MONEY TO BUY THE POSITION DO THIS....

			sm.Score = sm.Score - position.price;
			PlayerPrefs.SetFloat("Score", sm.Score);
			sm.ScoreText.text = sm.Score.ToString("0");
            

			// The item's list index becomes the key suffix, matching the keys that MakeAllButtons
			// and MakeDiceList read.
			int designIndex = positionList.IndexOf(position);

			PlayerPrefs.SetInt("PositionUnlocked" + designIndex, 1);



            
            purchasedItemText.text = position.itemName;
            purchasedItemSprite = position.positionSprite;

            // Captured here because OpenPurchasePanel calls Resize, which uses these sizes to
            // shape the preview image.
            height = purchasedItemSprite.bounds.size.y;
            width = purchasedItemSprite.bounds.size.x;

            purchasedItemText.color = new Color(1f, 0.04f, 0.5f, 1f);
            locposText.text = "Postion";

            OpenPurchasePanel();
            // Rebuilding after the flag is saved makes the button show its unlocked state and
            // recomputes priceBump.
            RefreshDisplay();


        }
		else
		{
		}

	}


	public void UnlockLocation(Location location)
	{

        if (sm.Score >= location.price)
        {

            //IF THE PLAYER HAS ENOUGH MONEY TO BUY THE LOCATION DO THIS....

            sm.Score = sm.Score - location.price;
            PlayerPrefs.SetFloat("Score", sm.Score);
            sm.ScoreText.text = sm.Score.ToString("0");
            
            int designIndex = locationList.IndexOf(location);

            PlayerPrefs.SetInt("LocationUnlocked" + designIndex, 1);

           


            purchasedItemText.text = location.itemName;
            purchasedItemSprite = location.locationSprite;

            height = purchasedItemSprite.bounds.size.y;
            width = purchasedItemSprite.bounds.size.x;


            purchasedItemText.color = new Color(0.11f, 0.71f, 0.96f, 1f);
            locposText.text = "Action";


            OpenPurchasePanel();
            RefreshDisplay();

        }
        else
        {
        }

    }


    /// <summary>
    /// Both lists are cleared first, so repeated calls never collect the same item twice.
    /// </summary>
    public void MakeDiceList()
    {

       
        unlockedLocationList.Clear();
        unlockedPositionList.Clear();

		for (int i = 0; i < locationList.Count; i++) //CREATES A LIST OF THE UNLOCKED LOCATIONS TO USE FOR THE DICE
		{
			var location = locationList[i];
			location.unlocked = PlayerPrefs.GetInt("LocationUnlocked" + i);

			if (location.unlocked > 0)
			{
                
				unlockedLocationList.Add(location);

               
            }


			
		
		}

		for (int i = 0; i < positionList.Count; i++) //CREATES A LIST OF THE UNLOCKED POSITIONS TO USE FOR THE DICE
		{
			var position = positionList[i];
			position.unlocked = PlayerPrefs.GetInt("PositionUnlocked" + i);

			if (position.unlocked > 0)
			{
				unlockedPositionList.Add(position);

                
            }

         
			
		}

        // Equal counts mean every item is unlocked. If both source lists are empty, the counts
        // also match (0 and 0), so PreventScoring still runs.
        if(positionList.Count == unlockedPositionList.Count && locationList.Count == unlockedLocationList.Count)
        {

            PreventScoring();

        }

    }

    /// <summary>
    /// Called from IAPManager.ProcessPurchase for the unlock-all product. It sets the flag for
    /// every index, then rebuilds, which refreshes the dice lists.
    /// </summary>
    public void UnlockAll()
    {

        

        for (int i = 0; i < positionList.Count; i++) //MARKS EVERY POSITION AS UNLOCKED
        {
            PlayerPrefs.SetInt("PositionUnlocked" + i, 1);
        }


        for (int i = 0; i < locationList.Count; i++) //MARKS EVERY LOCATION AS UNLOCKED
        {
            PlayerPrefs.SetInt("LocationUnlocked" + i, 1);

        }

      

        RefreshDisplay();
       

        PreventScoring();
    }

   /// <summary>
   /// Marks the game as fully unlocked in memory and in PlayerPrefs, zeroes and saves the score,
   /// and hides the unlock-everything button. Start reads the saved flag to keep that button
   /// hidden.
   /// </summary>
   public void PreventScoring()
   {

        sm.everythingUnlocked = 1;

        PlayerPrefs.SetInt("EverythingUnlocked", sm.everythingUnlocked);

        sm.Score = 0;
        sm.ScoreText.text = sm.Score.ToString("0");
        PlayerPrefs.SetFloat("Score", sm.Score);

        UnlockEverythingButton.SetActive(false);


    }

    public void OpenPurchasePanel()
    {

        PurchasePanel.SetActive(true);
        purchasedItemImage.sprite = purchasedItemSprite;
        Resize();

        ap.PurchasedItemPlay();

        // The close button is hidden until ClosePurchasePanelWait re-enables it two seconds later,
        // so the panel stays up for at least that long.
        ClosePanelButton.SetActive(false);

        StartCoroutine(ClosePurchasePanelWait());

    }

    

    public void ClosePurchasePanel()
    {

        // Only the panel is hidden. ClosePanelButton stays active until the next OpenPurchasePanel
        // hides it again.
        PurchasePanel.SetActive(false);
        
        

    }

    IEnumerator ClosePurchasePanelWait()
    {
        yield return new WaitForSeconds(2);
        ClosePanelButton.SetActive(true);

    }

    /// <summary>
    /// Scales the preview image to the sprite's aspect ratio. A tall 2x4 sprite gives newRatio 0.5,
    /// ratioX 0.375 and ratioY 1. A wide 4x2 sprite gives ratioX 1 and ratioY 0.75. A square sprite
    /// takes the else branch and gives ratioX 1 and ratioY 1.5.
    /// </summary>
    void Resize()
    {

       

        float ratioX;
        float ratioY;


        if (height > width)
        {



            float newRatio = width / height;

            ratioY = 1;

            ratioX = newRatio * 0.75f;

        }
        else
        {



            float newRatio = height / width;

            ratioY = newRatio * 1.5f;

            ratioX = 1;


        }





        // The Vector2 converts implicitly to a Vector3 with z set to 0.
        purchasedItemImage.transform.localScale = new Vector2(ratioX, ratioY);

    }


  
  


}
