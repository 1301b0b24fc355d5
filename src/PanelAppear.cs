using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the sub panel once the dice are done rolling; nothing here hides it again.
/// </summary>
public class PanelAppear : MonoBehaviour
{
    public DiceManager dm;
    public GameObject SubPanel;

    // Start is called before the first frame update
    void Start()
    {
        SubPanel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (dm.rollsComplete)
        {
            SubPanel.SetActive(true);
        }

    }
}
