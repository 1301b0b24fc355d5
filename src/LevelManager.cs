/*
 * Loads a scene by name on request, and quits the app when Escape is released.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{

    public void LoadLevel(string name)
    {
        SceneManager.LoadScene(name);
    }

    public void Update()
    {
        // GetKeyUp is true only on the frame the key is released.
        if (Input.GetKeyUp("escape"))
        {
            Application.Quit();
        }
    }
}
