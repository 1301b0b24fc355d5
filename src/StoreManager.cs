/*
 * Opens the store panel only after the dice rolls are complete, showing a banner ad, playing a
 * click and hiding the settings panel. Closing acts only while storeOpen is true.
 */
using UnityEngine;

public class StoreManager : MonoBehaviour {

    public AdManager am;
    public DiceManager dm;
    public AudioPlay ap;

    public SettingsManager setm;

    public bool storeOpen;
    public GameObject StorePanel;

	// Use this for initialization
	void Start () {
        // storeOpen is false by default, so this call hides the panel only if storeOpen was set
        // true in the inspector.
        CloseStoreButton();

    }

    public void OpenStoreButton()
    {
        if(dm.rollsComplete == false)
        {
            return;
        }
        StorePanel.SetActive(true);
        storeOpen = true;

        am.ShowBanner();

        ap.ButtonClick();

        setm.SettingsPanel.SetActive(false);

    }

    public void CloseStoreButton()
    {
        if(storeOpen == true)
        {
            StorePanel.SetActive(false);
            storeOpen = false;
        }
        else
        {
            return;
        }

    }



}
