using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// References to the parts of a star button prefab that MapPage fills in.
/// </summary>
public class StarButton : MonoBehaviour
{
    public Text NameText;
    public GameObject Lock;
    public GameObject Attention;
}
