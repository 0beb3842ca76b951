/*
 * Shows a Dialogue one line at a time in a left or right panel, driven by an Animator. NextLine
 * takes the next line, fires the open trigger for its panel, sets the localized text and speaker,
 * offsets the panel and swaps the support object. Once the lines run out, it pops the page.
 * Next_Click only fires the close trigger. The next NextLine call comes from DialoguePage_Idle
 * when the animator enters its state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DialoguePage: TransitionPage
{
    public Dialogue Dialogue;

    public Button NextButton;
    public DialoguePanel LeftPanel;
    public DialoguePanel RightPanel;
    public Sprite DocBohdieImage;
    public Sprite DirectorScarlettImage;

    private int m_NextLineIndex;
    private Line m_CurrentLine;
    private GameObject m_SupportGameObject;

    protected override void Awake()
    {
        base.Awake();
        NextButton.onClick.AddListener(Next_Click);
    }

    public override void Show()
    {
        base.Show();
        m_NextLineIndex = 0;
        m_CurrentLine = null;
    }

    public override void Hide()
    {
        base.Hide();

        // Hiding deactivates the current support object, so it does not stay visible after the
        // page is gone.
        if (m_SupportGameObject != null)
        {
            m_SupportGameObject.SetActive(false);
        }
        m_SupportGameObject = null;
    }

    protected override void Update()
    {
        base.Update();

        if (Core.Instance.EnableCheats && Input.GetKeyDown(KeyCode.Space))
        {
            TransitionToPop();
        }
    }

    public void NextLine ()
    {
        // An empty Lines array pops the page on the first call.
        if (m_NextLineIndex == Dialogue.Lines.Length)
        {
            TransitionToPop();
        }
        else
        {
            m_CurrentLine = Dialogue.Lines[m_NextLineIndex++];
            DialoguePanel panel;
            if (m_CurrentLine.PanelType == PanelType.LeftCharacter)
            {
                panel = LeftPanel;
                GetComponent<Animator>().SetTrigger("OpenLeftPanel");
            }
            else
            {
                panel = RightPanel;
                GetComponent<Animator>().SetTrigger("OpenRightPanel");
            }

            // Text is used as a localization term key, not as the text that is displayed.
            panel.DialogueText.GetComponent<I2.Loc.Localize>().SetTerm(m_CurrentLine.Text);

            // Work happens only when the support object changes. The old object is deactivated,
            // and the new one is activated a frame later. Restarting the coroutine drops any
            // activation still pending for an earlier object.
            if (m_CurrentLine.SupportGameObject != m_SupportGameObject)
            {
                if (m_SupportGameObject != null)
                {
                    m_SupportGameObject.SetActive(false);
                }
                m_SupportGameObject = m_CurrentLine.SupportGameObject;
                if (m_SupportGameObject != null)
                {
                    StopCoroutine("Co_ActivateSupportObject");
                    StartCoroutine("Co_ActivateSupportObject");
                }
            }
            // The offset is added to the position recorded in DialoguePanel.Awake, so offsets from
            // earlier lines do not pile up.
            panel.transform.localPosition = panel.StartPosition_Dialogue + m_CurrentLine.Position;


            // Any character other than DocBohdie gets the director's name term and image.
            if (m_CurrentLine.Character == Character.DocBohdie)
            {
                panel.NameText.GetComponent<I2.Loc.Localize>().SetTerm("Dialogue/Common/DocBohdie");
                panel.CharacterImage.sprite = DocBohdieImage;
            }
            else
            {
                panel.NameText.GetComponent<I2.Loc.Localize>().SetTerm("Dialogue/Common/DirScarlett");
                panel.CharacterImage.sprite = DirectorScarlettImage;
            }
        }
    }

    IEnumerator Co_ActivateSupportObject()
    {
        // Wait a frame, then enable the current SupportGameObject
        yield return null;
        m_SupportGameObject.SetActive(true);
    }

    private void Next_Click ()
    {
        if (m_CurrentLine.PanelType == PanelType.LeftCharacter)
        {
            GetComponent<Animator>().SetTrigger("CloseLeftPanel");
        }
        else
        {
            GetComponent<Animator>().SetTrigger("CloseRightPanel");
        }
    }
}
