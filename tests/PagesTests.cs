/*
 * Exercises the page stack directly, without the scripted program. Pages are built under one root
 * that carries a PageSet, and each page's Shown and Hidden callbacks append +name or -name to a
 * shared log. That lets the order of show and hide calls be compared as one string. The first test
 * covers pushing, dialogs, popping, locked input and PopAll, and the second covers timed
 * transitions, their end events, the back key and the show enumerator.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class PagesTests
{
    /// <summary>
    /// Every page's callbacks write to this log, and each test clears it before the steps it
    /// checks.
    /// </summary>
    private static string s_Log;

    /// <summary>
    /// stay sets StayActiveInStack, which keeps a page shown under others: C is never hidden when B
    /// goes on top, while A is hidden as soon as C is pushed.
    /// </summary>
    private static T Add<T>(Transform set, string name, bool stay = false) where T : Page
    {
        T page = U.Add<T>(name, set, typeof(CanvasGroup));
        page.StayActiveInStack = stay;
        page.Shown = p => s_Log += "+" + p.name;
        page.Hidden = p => s_Log += "-" + p.name;
        return page;
    }

    private static string Input(params Page[] pages)
    {
        return string.Concat(pages.Select(p => p.gameObject.activeSelf ? (p.EnableInput ? "I" : "o") : "_"));
    }

    [Fact]
    public void PageSetPushesDialogsAndPopsByItsRules()
    {
        s_Log = "";
        GameObject root = U.Go("Pages");
        Page a = Add<Page>(root.transform, "A"), b = Add<Page>(root.transform, "B");
        Page c = Add<Page>(root.transform, "C", true);
        InstructionsPage d = Add<InstructionsPage>(root.transform, "D");
        PageSet set = root.AddComponent<PageSet>();
        System.Func<string> state = () => Input(a, b, c, d);
        Assert.Equal("____", state());
        Assert.True(set.GetPage<InstructionsPage>() == d && set.GetPage("B") == b && set.GetPage("InstructionsPage") == d);

        a.Push();
        set.Push(c);
        set.Push(b);
        // Pushing B a second time logs nothing, so a page already on top is not shown again.
        set.Push(b);
        d.PushDialog();
        Assert.Equal("+A-A+C+B+D", s_Log);
        Assert.Equal("_ooI", state());
        b.Pop();
        Assert.Same(d, set.CurrentPage);
        d.Pop();
        Assert.Equal("_II_", state());

        // A page already in the stack moves to the top; a dialog pushed as a page takes others down.
        s_Log = "";
        set.Push(c);
        Assert.Equal(new Page[] { a, b, c }, set.Stack);
        set.Pop();
        set.PushDialog(d);
        set.Push(d);
        Assert.Equal("-B-C+B+D-B", s_Log);
        Assert.Equal("___I", state());
        set.Pop();

        // Locked input holds for the pages in the stack, not for the ones pushed meanwhile.
        set.InputEnabled = false;
        Assert.Equal("_o__", state());
        d.PushDialog();
        Assert.Equal("_o_I", state());
        d.Pop();
        Assert.Equal("_o__", state());
        set.InputEnabled = true;
        Assert.Equal("_I__", state());
        d.PushDialog();
        s_Log = "";
        set.PopAll();
        // PopAll hides from the top down, first the dialog D and then B, and leaves no current
        // page.
        Assert.Equal("-D-B", s_Log);
        Assert.Null(set.CurrentPage);
        Assert.Equal("____", state());
        U.Kill(root);
    }

    [Fact]
    public void TransitionsRaiseTheirEndEventsAfterPlaying()
    {
        s_Log = "";
        GameObject root = U.Go("Pages");
        TransitionPage t = Add<TransitionPage>(root.transform, "T");
        InstructionsPage d = Add<InstructionsPage>(root.transform, "D");
        PageSet set = root.AddComponent<PageSet>();
        foreach (TransitionPage page in new[] { t, d })
        {
            page.TransitionInEnd += p => s_Log += " in" + p.name;
            page.TransitionOutEnd += p => s_Log += " out" + p.name + set.Stack.Contains(p);
        }

        t.Push();
        Engine.Run(0.2f);
        Assert.Equal("+T", s_Log);
        // Entering takes between 0.2 and 0.3 seconds: the in event has not fired at 0.2 but has by
        // 0.3.
        Engine.Run(0.1f);
        Assert.Equal("+T inT", s_Log);

        // Unscaled: a paused game still ends its transitions; the dialog comes after the way out.
        Time.timeScale = 0f;
        t.TransitionToDialog<InstructionsPage>(false);
        Engine.Run(0.2f);
        Assert.Same(t, set.CurrentPage);
        Engine.Run(0.1f);
        Time.timeScale = 1f;
        Assert.Equal("+T inT+D outTTrue", s_Log);
        Assert.True(d.AsDialog && set.CurrentPage == d && t.gameObject.activeSelf);

        // A newer transition stops the running one.
        s_Log = "";
        d.TransitionToPop();
        Engine.Run(0.1f);
        d.TransitionIn();
        Engine.Run(0.4f);
        Assert.Equal(" inD", s_Log);

        // The back key pops the top page only.
        t.EnableBackKey = d.EnableBackKey = true;
        Engine.HoldKeys(KeyCode.Escape);
        Engine.Frame();
        Engine.HoldKeys();
        Engine.Run(0.3f);
        // Escape pops only D, the top page, and D's out event fires after it has left the stack,
        // hence False.
        Assert.Equal(" inD-D outDFalse", s_Log);
        Assert.Same(t, set.CurrentPage);

        s_Log = "";
        IEnumerator shown = d.ShowPageEnumerator();
        // The enumerator keeps yielding while D is up, and once D's pop transition has run
        // MoveNext returns false.
        Assert.True(shown.MoveNext());
        Assert.True(shown.MoveNext());
        d.TransitionToPop();
        Engine.Run(0.3f);
        Assert.False(shown.MoveNext());
        Assert.Equal("-T+D-D+T outDFalse", s_Log);

        // A page that is not up ends its transition at once.
        s_Log = "";
        d.TransitionOut();
        Assert.Equal(" outDFalse", s_Log);
        U.Kill(root);
    }
}
