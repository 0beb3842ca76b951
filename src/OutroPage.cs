/*
 * Message page that slides in right to left, shows text, and transitions out and pops when
 * Continue is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutroPage : TransitionPage
{
    public OutroPage()
    {
    }

    //---------------------------------------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();

        Button button = transform.FindChild("Continue").GetComponent<Button>();
        button.onClick.AddListener(Continue_Click);

        PageTransition.Add(TransitionType.RightToLeft, transform, true, true);
    }

    //---------------------------------------------------------------------------------------------
    public void SetMessage(string message)
    {
        Text text = transform.FindChild("Background/Text").GetComponent<Text>();
        // A literal backslash followed by n in the message becomes a real line break, so "Well
        // done\nBye" written with a plain backslash shows on two lines.
        text.text = message.Replace("\\n", "\n");
    }

    //---------------------------------------------------------------------------------------------
    public void Continue_Click()
    {
        TransitionToPop();
    }
}
