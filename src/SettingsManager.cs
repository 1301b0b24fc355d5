using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the settings panel, the reset of saved progress, and the sound and music mute toggles. The
/// toggles are not saved and turn back on at each start.
/// </summary>
public class SettingsManager : MonoBehaviour
{
    //Score Manager gets code related to score
    public ScoreManager sm;
    public ShopScrollList ssl;
    public DiceManager dm;
    public AudioPlay ap;
    public BGMusic bm;
    public StoreManager storem;

    //Settings Panel
    public GameObject SettingsPanel;

    //Setting Switches
    public Text sfxText;
    public Text musicText;
    public bool sfxControl;
    public bool musicControl;

    //Start of settings
    // Start is called before the first frame update
    void Start()
    {
        sfxText.text = "On";
        musicText.text = "On";
        sfxControl = true;
        musicControl = true;
        ap.rollButtonSound.mute = false;
        bm.BGMusicSource.mute = false;
    }

    //Clear Saved Values - prefs
    public void ClearPrefabs()
    {
        //Make score = 0
        sm.Score = 0;
        sm.ScoreText.text = sm.Score.ToString("0");
        PlayerPrefs.SetFloat("Score", sm.Score);

        //Clear Lists
        //Position List - all to lock
        //Clear Position Unlocked
        for(int i = 0; i < ssl.positionList.Count; i++)
        {
            PlayerPrefs.SetInt("PositionUnlocked"+i, 0);
        }
        //Clear Location Unlocked
        for(int i = 0; i < ssl.locationList.Count; i++)
        {
            PlayerPrefs.SetInt("LocationUnlocked"+i, 0);
        }

        //Set Die SetUp to 0
        PlayerPrefs.SetInt("DieSetUp", 0);
        //Set Everything Unlocked to 0
        PlayerPrefs.SetInt("EverythingUnlocked", 0);
        //Set Ads Availble to 0
        PlayerPrefs.SetInt("AdsAvailable", 0);



    }

    //Open and Close Prefab
    public void OpenSettingPanel()
    {
        // Settings cannot open while dice are rolling. Opening them also closes the store, so only
        // one panel is up.
        if(!dm.rollsComplete)
        {
            return;
        }
        SettingsPanel.SetActive(true);
        ap.ButtonClick();

        // Closes the Store
        storem.StorePanel.SetActive(false);

    }
    public void CloseSettingsPanel()
    {
        SettingsPanel.SetActive(false);
        
    }

    public void SfxSwitch()
    {
        if (sfxControl)
        {
            SfxOff();
        }
        else
        {
            SfxOn();
        }
    }

    public void SfxOn()
    {
        sfxText.text = "On";
        // Muting the shared source silences every sound effect in AudioPlay.
        ap.rollButtonSound.mute = false;
        sfxControl = true;
    }
    public void SfxOff()
    {
        sfxText.text = "Off";
        ap.rollButtonSound.mute = true;
        sfxControl = false;

    }

    public void MusicSwitch()
    {
        if (musicControl)
        {
            MusicOff();
        }
        else
        {
            MusicOn();
        }
    }

    public void MusicOn()
    {
        musicText.text = "On";
        bm.BGMusicSource.mute = false;
        musicControl = true;
    }
    public void MusicOff()
    {
        musicText.text = "Off";
        bm.BGMusicSource.mute = true;
        musicControl = false;

    }

}
