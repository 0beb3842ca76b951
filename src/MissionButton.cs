/*
 * Holds a mission button's UI parts and whether its callout is open, which MapPage toggles.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionButton : MonoBehaviour
{
    public Text NameText;
    public Text FlavorText;
    public GameObject Lock;
    public GameObject Attention;
    public GameObject Callout;
    public Button StartButton;

    [HideInInspector]
    public bool CalloutOpen = false;
}
