/*
 * Checks the part labels drawn over the model: their placement on the part, their line lengths,
 * the left/right balancing and the spreading of close labels. It also checks that only ten labels
 * show at once and that an arrow aims from the finger. Random draws are steered by swapping the
 * static random source while the model loads, so every label starts on the right. Labels are found
 * by part name under Canvas/Tags, and their side is read from which child is active.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LabelTests
{
    /// <summary>The labelled parts in the sample's order, which is the labels' order.</summary>
    private static readonly string[] Parts = { "Shaft", "Cover", "Motor", "Impeller" };

    /// <summary>
    /// Transform.Find reaches labels even while they are hidden.
    /// </summary>
    private static Transform Label(string name)
    {
        return GameObject.Find("Canvas").transform.Find("Tags/" + name);
    }

    /// <summary>
    /// A label shows one side at a time. An active Left child means left; anything else counts as
    /// right.
    /// </summary>
    private static string Side(Transform label)
    {
        return label.Find("Left").gameObject.activeSelf ? "Left" : "Right";
    }

    /// <summary>Random draws that always give the lowest value: every label starts on the right.</summary>
    private class Lowest : System.Random
    {
        /// <summary>
        /// The min of Next(int, int) is the inclusive lower bound, so every draw returns the lowest
        /// value allowed.
        /// </summary>
        public override int Next(int min, int max) { return min; }
    }

    [Fact]
    public void Labels_FollowTheirParts_AreBalanced_DrawTheirLines_AndSpreadWhenClose()
    {
        // Without a System import, Random here is UnityEngine.Random. Its private static source
        // field holds Lowest only while the model loads, then a fresh System.Random takes over
        // again.
        var random = typeof(Random).GetField("source", BindingFlags.NonPublic | BindingFlags.Static);
        random.SetValue(null, new Lowest());
        App.Model();
        random.SetValue(null, new System.Random());
        Host.Lua("ProcessManager.Instance:OnClickChaiJie()");
        foreach (var part in Parts)
        {
            var label = Label(part);
            // Each label sits on its part's screen point. The length of its line equals the
            // distance from the anchor on the shown side to the line's position.
            Assert.Equal(Host.ScreenPoint(part), (Vector2)label.position);
            var line = (RectTransform)label.Find(Side(label) + "/Line");
            Assert.Equal(Vector3.Distance(label.Find("Anchor" + Side(label)).position, line.position), line.sizeDelta.x, 3);
        }
        var left = Parts.Where(p => Side(Label(p)) == "Left").ToArray();
        // All four labels start on the right, and balancing moves two of them left, giving two per
        // side.
        Assert.Equal(2, left.Length);

        // Two labels on one side within 60 of each other: the earlier one moves 90 further out.
        var first = Label(left[0]).Find("Left/Text");
        var second = Label(left[1]).Find("Left/Text");
        // Placing the second part on the first brings both left labels within 60 of each other.
        // One frame later the earlier text lies 90 from the later one, at local (-240, 60, 0).
        App.Part(left[1]).position = App.Part(left[0]).position;
        Host.Frames(1);
        Assert.Equal(90, Vector3.Distance(first.position, second.position), 3);
        Assert.Equal(new Vector3(-240, 60, 0), first.localPosition);

        // Another mode shows only its own labels.
        Host.Lua("ProcessManager.Instance:OnClickAnZhuang()");
        Assert.All(Parts, p => Assert.False(Label(p).gameObject.activeSelf));
        Host.Lua("ProcessManager.Instance:OnClickChaiJie()");
        Assert.All(Parts, p => Assert.True(Label(p).gameObject.activeSelf));
    }

    [Fact]
    public void Labels_BeyondTenWaitHidden_AndEachPartTakenOffShowsTheNext()
    {
        App.Model();
        var template = Label("Tag").gameObject;
        var tags = UITagUpdate.Instance;
        // Each extra label is a clone of the template bound to ChaiJie with its transmitter,
        // followed by a new GameObject of the same name bound as its part. With the four sample
        // labels that makes twelve, and only ten show, so Extra0 to Extra5 are visible while
        // Extra6 and Extra7 wait.
        for (int i = 0; i < 8; i++)
        {
            var rect = (RectTransform)((GameObject)Object.Instantiate(template, template.transform.parent)).transform;
            rect.name = "Extra" + i;
            rect.gameObject.SetActive(true);
            tags.AddBind(rect, ProcessType.ChaiJie);
            tags.AddBinderElement(rect, new BindElementTransmitter
            {
                TextObjectLeft = (RectTransform)rect.Find("Left/Text"), TextObjectRight = (RectTransform)rect.Find("Right/Text"),
                LineDynamicLeft = (RectTransform)rect.Find("Left/Line"), LineDynamicRight = (RectTransform)rect.Find("Right/Line"),
                StaticLineLeft = (RectTransform)rect.Find("AnchorLeft"), StaticLineRight = (RectTransform)rect.Find("AnchorRight")
            });
            tags.AddBind(new GameObject("Extra" + i).transform, ProcessType.ChaiJie);
        }
        Host.Lua("ProcessManager.Instance:OnClickChaiJie()");
        Assert.True(Label("Extra5").gameObject.activeSelf);
        Assert.False(Label("Extra6").gameObject.activeSelf);
        Assert.False(Label("Extra7").gameObject.activeSelf);

        // Swiping the Cover off hides its label. This frees one of the ten places, which the next
        // waiting label, Extra6, takes.
        Host.Swipe(Host.ScreenPoint("Cover"), new Vector2(1180, 300));
        Assert.False(Label("Cover").gameObject.activeSelf);
        Assert.True(Label("Extra6").gameObject.activeSelf);
        Assert.False(Label("Extra7").gameObject.activeSelf);
    }

    [Fact]
    public void Arrow_PointsFromTheFingerToAPart_OrToThePanel_UntilStopped()
    {
        App.Model();
        // The touch begins before StartWork, so the arrow starts at the finger.
        Input.SetTouch(0, new Vector2(300, 600), TouchPhase.Began);
        Host.Lua("UIToolArrow.Instance:StartWork(UnityEngine.GameObject.Find('Pump(Clone)').transform:Find('Motor'))");
        var arrow = GameObject.Find("Arrow").transform;
        Assert.Equal(new Vector2(300, 600), (Vector2)arrow.position);
        // The motor shows at (390, 360): 69.4 degrees below the right, so -69.4.
        Assert.Equal(360 - 69.44f, arrow.localEulerAngles.z, 1);

        Host.Lua("UIToolArrow.Instance:StartPointToUI()");
        // The panel's anchored position (1080, 0) on a 1280-wide screen.
        Assert.Equal(360 - 37.57f, arrow.localEulerAngles.z, 1);
        // Another UI target, the tip at (440, 660), is aimed at itself.
        Host.Lua("UIToolArrow.Instance:StartWork(UnityEngine.GameObject.Find('Canvas').transform:Find('Tip'))");
        // (440, 660) - (300, 600) = (140, 60), and atan2 gives +23.2 degrees, which reads back
        // unchanged.
        Assert.Equal(23.2f, arrow.localEulerAngles.z, 1);

        Host.Lua("UIToolArrow.Instance:StopWork()");
        // StopWork hides the arrow.
        Assert.False(arrow.gameObject.activeSelf);
    }
}
