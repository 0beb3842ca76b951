/*
 * Credits page that scrolls a content rect upward at ScrollSpeed units per second and plays
 * background music while shown. The content jumps back to its start once it has moved ScrollLength
 * units. Back pops the page with a transition.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsPage: TransitionPage
{
    public Button Back;
    public RectTransform CreditsScroll;
    public AudioClip BackgroundMusic;

    public float ScrollSpeed = 50;
    public float ScrollLength = 1000; 

    private Vector3 m_StartPos;

    protected override void Awake()
    {
        base.Awake();
        // The start position is captured once here; Show and the wrap in Update both return to it.
        m_StartPos = CreditsScroll.transform.localPosition;
        Back.onClick.AddListener(Back_Click);

        PageTransition.Add(TransitionType.Bottom, transform, true, true);
    }

    public override void Show()
    {
        base.Show();
        CreditsScroll.transform.localPosition = m_StartPos;

        AudioManager.Instance.Music.PlayUnique(BackgroundMusic, true);
    }

    public override void Hide()
    {
        base.Hide();
        AudioManager.Instance.Stop(BackgroundMusic);
    }

    protected override void Update()
    {
        base.Update();

        CreditsScroll.transform.localPosition += new Vector3(0, ScrollSpeed * Time.deltaTime, 0);

        // With ScrollSpeed 50 and ScrollLength 1000, the content wraps after about 20 seconds.
        if (Mathf.Abs(m_StartPos.y - CreditsScroll.transform.localPosition.y) >= ScrollLength)
        {
            CreditsScroll.transform.localPosition = m_StartPos;
        }
    }

    public void Back_Click()
    {
        TransitionToPop();
    }
}
