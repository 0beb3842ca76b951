/*
 * Steps single components through set amounts of engine time and checks their state after each
 * step. The components are the hover cursor, a pooled popup, the laser, the exercise display,
 * letter spacing, the letterbox camera, the three meters, the Kinect wait cursor and button, and
 * the RealSense cursor.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentsTests
{
    // Gives the cursor the hand data that the plug-in's input module would hand it.
    private class WaitCursor : KinectUIWaitCursor
    {
        /// <summary>
        /// Writing the field directly takes the place of the input module. Later the test changes
        /// the same data object, and the cursor sees that change on its next frame.
        /// </summary>
        public KinectUIHandData Data { set { _data = value; } }
    }

    [Fact]
    public void CursorShowsHoverProgressThenCompletesOrCancels()
    {
        GameObject go = U.Go("Cursor");
        // The object stays inactive until the five images and the Cursor are in place, so the
        // cursor is enabled with all of them present.
        go.SetActive(false);
        Image[] images = new[] { "Open", "Closed", "Disabled", "Progress BG", "Progress FG" }.Select(n => U.Add<Image>(n, go.transform)).ToArray();
        Cursor cursor = go.AddComponent<Cursor>();
        go.SetActive(true);
        string log = "";
        cursor.HoverComplete += c => log += " done" + c.HoverTarget.name;
        cursor.HoverCanceled += c => log += " canceled";
        // The string has one digit per image, in the order Open, Closed, Disabled, Progress BG,
        // Progress FG, where 1 means active.
        System.Func<string> shown = () => string.Concat(images.Select(i => i.gameObject.activeSelf ? 1 : 0));

        cursor.CursorState = CursorState.Closed;
        Assert.Equal("01000", shown());
        // Starting a 1.25-second hover turns on both progress images beside the closed hand.
        cursor.StartHover(images[0], 1.25f, true);
        Assert.Equal("01011", shown());
        Engine.Run(0.1f);
        Assert.Equal(0.2667f, images[4].color.a, 2);
        Engine.Run(0.4f);
        Assert.Equal(1f, images[3].color.a);
        Assert.Equal(0.2167f, images[4].fillAmount, 2);
        // At 1.2 seconds nothing has fired. The next 0.1 seconds passes 1.25, which completes the
        // hover, passes the target to HoverComplete and hides the progress images again.
        Engine.Run(0.7f);
        Assert.Equal("", log);
        Engine.Run(0.1f);
        Assert.Equal((" doneOpen", "01000"), (log, shown()));
        Assert.Null(cursor.HoverTarget);
        Engine.Run(0.1f);
        Assert.Equal(0.47f, images[4].color.a, 2);

        // EndHover before the time is up counts as a cancel, as does CancelHover. A zero duration
        // completes at once, without running a frame.
        cursor.StartHover(images[0], 1f, false);
        Engine.Run(0.3f);
        cursor.EndHover();
        cursor.StartHover(images[0], 0.1f, true);
        cursor.CancelHover();
        cursor.StartHover(images[1], 0f, true);
        Assert.Equal(" doneOpen canceled canceled doneClosed", log);
        U.Kill(go);
    }

    [Fact]
    public void PopupTextAndLaserRunForTheirDuration()
    {
        PopupText popup = U.Add<PopupText>("Popup", null, typeof(Text));
        popup.gameObject.SetActive(false);
        popup.Text = popup.GetComponent<Text>();
        Pool pool = new Pool();
        Transform parent = U.Go("Popups").transform;
        pool.Initialize(popup, parent, 1);
        PopupText p = (PopupText)pool.Alloc();
        p.Setup(new Vector3(10f, 0f, 0f), "+5");
        Assert.Equal(("+5", 1f), (p.Text.text, p.Text.color.a));
        U.Near(10f, 40f, p);
        Engine.Run(0.5f);
        // Halfway through, the text alpha is 0.5. After 1.05 seconds in all, the popup has
        // deactivated itself.
        Assert.Equal(0.5f, p.Text.color.a, 2);
        U.Near(10f, 90f, p);
        Engine.Run(0.55f);
        Assert.False(p.gameObject.activeSelf);
        // The pool holds a single instance, so getting the same popup back shows the finished one
        // was returned.
        Assert.Same(p, pool.Alloc());

        Laser laser = U.Add<Laser>("Laser");
        Transform at = U.Go("At").transform;
        at.localPosition = new Vector3(5f, 1f, 0f);
        laser.Spawn(at);
        Engine.Run(0.5f);
        U.Near(10f, 1f, laser);
        Engine.Run(0.4f);
        // A second Spawn at 0.9 seconds restarts the laser's life. It is still active 0.9 seconds
        // later and gone 0.15 seconds after that.
        laser.Spawn(at);
        Engine.Run(0.9f);
        Assert.True(laser.gameObject.activeSelf);
        Engine.Run(0.15f);
        Assert.False(laser.gameObject.activeSelf);
        U.Kill(laser, at, parent, popup);
    }

    [Fact]
    public void ExerciseDisplayCyclesFramesAndFadesTheGoodBadge()
    {
        GameObject go = U.Go("Display");
        Renderer display = U.Add<MeshRenderer>("UI_Exercise_Display", go.transform), status = U.Add<MeshRenderer>("UI_Exercise_Status", go.transform);
        ExerciseDisplay exercise = go.AddComponent<ExerciseDisplay>();
        exercise.FadeInGoodTime = exercise.HoldGoodTime = exercise.FadeOutGoodTime = 0.5f;
        MaterialSet set = new MaterialSet { Frame1 = new Material(status.material), Frame2 = new Material(status.material) };
        exercise.MaterialSet = set;
        Assert.Same(set.Frame1, display.material);
        // The display alternates its two materials: the second shows by 1.1 seconds and the first
        // again one second later.
        Engine.Run(1.1f);
        Assert.Same(set.Frame2, display.material);
        Engine.Run(1f);
        Assert.Same(set.Frame1, display.material);

        Texture good = new Texture2D(4, 4);
        status.material.color = Color.white;
        exercise.Good = good;
        Assert.Equal((good, 0f), (status.material.mainTexture, status.material.color.a));
        exercise.ShowGood();
        Engine.Run(0.25f);
        // A quarter second into the half-second fade-in, alpha is 0.53 rather than 0.5, and the
        // badge is still scaled down to about 0.32.
        Assert.Equal(0.53f, status.material.color.a, 2);
        Assert.Equal(0.32f, status.transform.localScale.x, 2);
        Engine.Run(0.5f);
        // At 0.75 seconds the hold shows the badge fully. One second later the fade-out has ended
        // at zero alpha and full scale.
        Assert.Equal(1f, status.material.color.a);
        Engine.Run(1f);
        Assert.Equal((0f, 1f), (status.material.color.a, Mathf.Round(status.transform.localScale.x)));

        // Cut off by deactivation: hidden again when enabled, and not started while inactive.
        exercise.ShowGood();
        Engine.Run(0.6f);
        exercise.Show(false);
        exercise.ShowGood();
        exercise.Show(true);
        Engine.Run(0.2f);
        Assert.Equal(0f, status.material.color.a);
        U.Kill(go);
    }

    [Fact]
    public void LetterSpacingSpreadsEachLineByItsAlignment()
    {
        Text text = U.Add<Text>("Label");
        text.text = "abc\nde";
        text.fontSize = 40;
        LetterSpacing spacing = text.gameObject.AddComponent<LetterSpacing>();
        spacing.spacing = 10f;
        string offsets = "";
        foreach (TextAnchor anchor in new[] { TextAnchor.MiddleLeft, TextAnchor.UpperCenter, TextAnchor.LowerRight })
        {
            text.alignment = anchor;
            VertexHelper vh = new VertexHelper();
            // The mesh has six quads of six vertices, one per character of "abc\nde". Quad k sits
            // at x = 100k, so any shift reads as an offset from that.
            vh.AddUIVertexTriangleStream(Enumerable.Range(0, 36).Select(i => new UIVertex { position = new Vector3(100f * (i / 6), 0f, 0f) }).ToList());
            spacing.ModifyMesh(vh);
            List<UIVertex> verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);
            Assert.Equal(36, verts.Count);
            // All six vertices of a quad must move together.
            for (int i = 0; i < 36; i++)
                Assert.Equal(verts[i / 6 * 6].position, verts[i].position);
            for (int i = 0; i < 6; i++)
                offsets += (verts[6 * i].position.x - 100f * i) + " ";
        }
        // Characters are spread in steps of 4. Left keeps each line's first character at 0. Centre
        // spreads around the middle (a -4, c +4; d -2, e +2). Right keeps each line's last
        // character at 0. The newline quad is never moved.
        Assert.Equal("0 4 8 0 0 4 -4 0 4 0 -2 2 -8 -4 0 0 -4 0 ", offsets);
        U.Kill(text);
    }

    [Fact]
    public void LetterBoxLeavesASixteenByNineScreenWhole()
    {
        Camera camera = U.Go("Camera", null, typeof(LetterBox)).GetComponent<Camera>();
        // One frame resets the shrunken viewport to the whole screen.
        camera.rect = new Rect(0.1f, 0.1f, 0.5f, 0.5f);
        Engine.Frame();
        Assert.Equal(new Rect(0f, 0f, 1f, 1f), camera.rect);
        U.Kill(camera);
    }

    [Fact]
    public void MetersSetAtOnceStopTheirAnimation()
    {
        FloatMeter floatMeter = U.Add<FloatMeter>("Float", null, typeof(RectTransform));
        RangeMeter rangeMeter = U.Add<RangeMeter>("Range", null, typeof(RectTransform));
        FillMeter fillMeter = U.Add<FillMeter>("Fill");
        floatMeter.Indicator = U.Go("Indicator", floatMeter.transform, typeof(RectTransform)).transform;
        rangeMeter.Indicator = U.Go("Indicator", rangeMeter.transform, typeof(RectTransform)).transform;
        fillMeter.FillImage = U.Add<Image>("Image", fillMeter.transform);
        foreach (Meter meter in new Meter[] { floatMeter, rangeMeter, fillMeter })
        {
            meter.SetValue(1f, 1f);
            Engine.Run(0.2f);
            // The zero second argument makes this set immediate and cancels the animation toward 1
            // begun 0.2 seconds earlier. A second later each meter still shows 0.5: both
            // indicators at y 50 and a fill of 0.5.
            meter.SetValue(0.5f, 0f);
        }
        Engine.Run(1f);
        Assert.Equal((50f, 50f, 0.5f), (floatMeter.Indicator.localPosition.y, rangeMeter.Indicator.localPosition.y, fillMeter.FillImage.fillAmount));
        U.Kill(floatMeter, rangeMeter, fillMeter);
    }

    [Fact]
    public void KinectWaitCursorFillsWhileHoveringAndWaitOverSpreads()
    {
        WaitCursor cursor = U.Add<WaitCursor>("Hand");
        Image image = cursor.GetComponent<Image>();
        Engine.Frame();
        // Its first frame turns the image into an empty radial fill.
        Assert.Equal((Image.Type.Filled, Image.FillMethod.Radial360, 0f), (image.type, image.fillMethod, image.fillAmount));
        KinectUIHandData data = new KinectUIHandData { HandScreenPosition = new Vector3(100f, 200f, 0f), IsHovering = true, WaitOverAmount = 0.4f };
        cursor.Data = data;
        // While hovering, the cursor moves to the hand's screen position and fills by
        // WaitOverAmount. Once hovering stops, the fill drops to zero.
        Engine.Frame();
        Assert.Equal((new Vector3(100f, 200f, 0f), 0.4f), (cursor.transform.position, image.fillAmount));
        data.IsHovering = false;
        Engine.Frame();
        Assert.Equal(0f, image.fillAmount);

        Transform menu = U.Go("Menu").transform;
        Transform a = U.Go("A", menu).transform;
        Transform[] all = { a, U.Go("B", menu).transform, U.Go("A1", a).transform };
        // Added only to the menu, the component spreads within 0.1 seconds to every descendant,
        // nested A1 included, with exactly one on each.
        menu.gameObject.AddComponent<KinectUIWaitOverButton>();
        Engine.Run(0.1f);
        Assert.All(all, t => Assert.Single(t.GetComponents<KinectUIWaitOverButton>()));
        U.Kill(cursor, menu);
    }

    [Fact]
    public void RealSenseCursorPlaysOnceAndFollowsTheHand()
    {
        GameObject root = U.Go("Game");
        root.AddComponent<Core>().enabled = false;
        root.AddComponent<CylavelRealSense>();
        AnimatedUITexture animation = U.Add<AnimatedUITexture>("Cursor", root.transform, typeof(Image));
        animation.Frames = new[] { "0", "1", "2" }.Select(Resources.Load<Sprite>).ToArray();
        animation.gameObject.AddComponent<CursorRealSense>();
        animation.transform.localPosition = new Vector3(5f, 5f, 0f);
        // One frame moves the cursor from (5, 5, 0) to the origin, and half a second later the
        // third frame is shown.
        Engine.Frame();
        Assert.Equal(Vector3.zero, animation.transform.localPosition);
        Engine.Run(0.5f);
        Assert.Same(animation.Frames[2], animation.GetComponent<Image>().sprite);
        U.Kill(root);
    }
}
