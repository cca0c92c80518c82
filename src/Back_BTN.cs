/*
 * Menu button handler that shows the hub and back panels and hides the level and garage panels.
 */
using UnityEngine;

public class Back_BTN : MonoBehaviour
{
    public GameObject BG_Level;
    public GameObject BG_HUB;
    public GameObject BG_Garage;
    public GameObject BG_Back;

    public void OnClick()
    {
        BG_HUB.SetActive(true);
        BG_Level.SetActive(false);
        BG_Garage.SetActive(false);
        BG_Back.SetActive(true);
    }
}
