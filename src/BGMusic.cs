using UnityEngine;

/// <summary>
/// Starts the background music once when the scene loads; muting is done in SettingsManager.
/// </summary>
public class BGMusic : MonoBehaviour
{
    public AudioSource BGMusicSource;
    public AudioClip bgMusicClip;
    // Start is called before the first frame update
    void Start()
    {
        BGMusicSource.clip = bgMusicClip;
        BGMusicSource.Play();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
