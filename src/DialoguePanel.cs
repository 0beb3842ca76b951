/*
 * Holds a dialogue panel's name text, line text and character image. Awake records the panel's
 * starting local position, which DialoguePage uses as the base for line offsets.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialoguePanel : MonoBehaviour
{
    public Text NameText;
    public Text DialogueText;
    public Image CharacterImage;

    [HideInInspector]
    public Vector3 StartPosition_Dialogue;

    [HideInInspector]
    public Vector3 StartPosition_Image;
    
    void Awake()
    {
        StartPosition_Dialogue = transform.localPosition;
    }
}
