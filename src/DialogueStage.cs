/*
 * Stage that shows its Dialogue on the dialogue page and ends when that page's show enumerator
 * finishes. EndStage stops the coroutine and pops any dialogue pages still on top before the base
 * end runs, so ending the stage early also removes the page.
 */
using UnityEngine;
using System.Collections;

public class DialogueStage: Stage
{
    [HideInInspector]
    public Dialogue Dialogue;

    public override void StartStage()
    {
        base.StartStage();

        Core.Instance.GameCamera.transform.rotation = Quaternion.identity;

        StartCoroutine("Co_PlayDialogue");

    }
    public override void EndStage()
    {
        StopCoroutine("Co_PlayDialogue");
        PageSet pageSet = Core.Instance.PageSet;
        // The loop pops for as long as the top page is the dialogue page.
        while (pageSet.CurrentPage == pageSet.GetPage<DialoguePage>())
        {
            pageSet.Pop();
        }

        base.EndStage();
    }

    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Core.Instance.PageSet.GetPage<PausePage>().PushDialog();
        }

        if (Core.Instance.Paused) return;
    }

    private IEnumerator Co_PlayDialogue()
    {
        DialoguePage dialoguePage = Core.Instance.PageSet.GetPage<DialoguePage>();
        dialoguePage.Dialogue = Dialogue;
        // The coroutine waits here until the page's own show sequence completes.
        yield return StartCoroutine(dialoguePage.ShowPageEnumerator());
        EndStage();
    }
}
