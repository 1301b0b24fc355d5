/*
 * Each of the three public methods passes a fixed store-listing address to Application.OpenURL.
 */
using UnityEngine;

public class ExternalLinkManager : MonoBehaviour
{
    public void CuddleBuddyLink()
    {
        Application.OpenURL("market://details?id=com.example.companionapp");
    }
    public void CuddleBuddyPlusLink()
    {
        Application.OpenURL("market://details?id=com.example.companionappplus");
    }
    public void CuddleBuddyXLink()
    {
        Application.OpenURL("market://details?id=com.example.companionappx");
    }

}
