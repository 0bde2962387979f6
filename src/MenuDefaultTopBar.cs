/*
 * Top-bar button handlers that forward back and options presses to MenuControl.instance.
 */
using UnityEngine;

public class MenuDefaultTopBar : MonoBehaviour
{
    public TextMesh label;

    void BackAction()
    {
        MenuControl.instance.GoBack();
    }

    void OptionsAction()
    {
        MenuControl.instance.ShowOptions();
    }
}
