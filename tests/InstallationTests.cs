/*
 * Drives the installation screens through the Lua entry points and checks the result in the scene,
 * the model's parts and the camera. The helpers find UI under the canvas and compute screen
 * targets from the model's hidden marker children. DragTo combines these into a simulated finger
 * drag. Each test loads the model first and then enters a mode from Lua, so the list, tip and
 * parts exist before any drag. The last test checks camera orbit and pinch zoom after entering
 * ChaiJie.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InstallationTests
{
    /// <summary>
    /// Transform.Find also reaches inactive children, while GameObject.Find returns only active
    /// objects. This lets the tests read activeSelf of hidden panels, provided the canvas itself is
    /// active.
    /// </summary>
    private static GameObject Ui(string path)
    {
        return GameObject.Find("Canvas").transform.Find(path).gameObject;
    }

    /// <summary>
    /// List elements are named "Part,step", with the step number after the comma.
    /// </summary>
    private static GameObject Element(string name)
    {
        return Ui("InstallList/Content/" + name);
    }

    /// <summary>Where the part's marker shows on the screen.</summary>
    private static Vector2 Marker(string part)
    {
        var model = GameObject.Find("Pump(Clone)").transform;
        // The marker is the model's child named "fake" whose local position equals the part's
        // original position recorded in TargetsOrigColl. The result keeps x and y of
        // WorldToScreenPoint and drops its depth.
        var fake = model.Cast<Transform>().First(t => t.name == "fake" && t.localPosition == GameData.Instance.TargetsOrigColl[App.Part(part)]);
        return Camera.main.WorldToScreenPoint(fake.position);
    }

    /// <summary>A drag from the element, first upward out of the list, then to the point.</summary>
    private static void DragTo(string element, Vector2 to)
    {
        var go = Element(element);
        var up = new Vector2(0, 40);
        // Example: an element at (100, 50) dragged to (400, 300) first moves (0, 40), then takes
        // steps covering (300, 210), so the drag ends on the target. The opening vertical step
        // makes it a part drag rather than a list scroll.
        Host.UiDrag(go, new[] { up }.Concat(Host.Steps(to - Host.ScreenPoint(go) - up)).ToArray());
    }

    [Fact]
    public void AnZhuang_PutsThePartsBackInStepOrder()
    {
        App.Model();
        Host.Lua("ProcessManager.Instance:OnClickAnZhuang()");
        Assert.True(Ui("InstallList").activeSelf);
        Assert.False(Ui("SeparationPanel").activeSelf);
        // Skip(1) leaves out the content's first child. The names are compared in child order, not
        // in step order.
        Assert.Equal(new[] { "Impeller,3", "Base,0", "Cover,4", "Motor,1", "Shaft,2" },
            Ui("InstallList/Content").transform.Cast<Transform>().Skip(1).Select(t => t.name));
        // Step 0 installs itself.
        Assert.True(App.Part("Base").gameObject.activeSelf);
        // The step-0 element hides once its part is installed.
        Assert.False(Element("Base,0").activeSelf);
        Assert.False(App.Part("Motor").gameObject.activeSelf);
        Assert.Equal("Seat the motor on the base.", Ui("Tip").GetComponent<Text>().text);

        // Dragging an element up shows its part, which follows the finger, and the drag frame on its marker.
        var motor = App.Part("Motor");
        var go = Element("Motor,1");
        // Dropped 90 px from the marker, beyond the 80 that snap, it hides again for another try; the frame stops.
        DragTo("Motor,1", Marker("Motor") + new Vector2(90, 0));
        Assert.False(motor.gameObject.activeSelf);
        Assert.False(Ui("DragFrame").activeSelf);
        Assert.True(go.activeSelf);

        // The offset (50, 50) is about 70.7 px from the marker, within the 80 that snap. The part
        // shows at its original local position, the element hides and the tip moves to the next
        // step.
        DragTo("Motor,1", Marker("Motor") + new Vector2(50, 50));
        Assert.True(motor.gameObject.activeSelf);
        Assert.Equal(new Vector3(-2.5f, 0, 0), motor.localPosition);
        Assert.False(go.activeSelf);
        Assert.False(Ui("DragFrame").activeSelf);
        Assert.Equal("Push the shaft in.", Ui("Tip").GetComponent<Text>().text);

        DragTo("Shaft,2", Marker("Shaft"));
        DragTo("Impeller,3", Marker("Impeller"));
        DragTo("Cover,4", Marker("Cover"));
        // After the remaining drags, every part in TargetsOrigColl is back at its recorded local
        // position and shown.
        Assert.All(GameData.Instance.TargetsOrigColl, kv => Assert.Equal(kv.Value, kv.Key.localPosition));
        Assert.All(GameData.Instance.TargetsOrigColl.Keys, t => Assert.True(t.gameObject.activeSelf));
    }

    [Fact]
    public void AnZhuang_WhileDragging_ThePartFollowsTheFinger_AndTheFrameSitsOnTheMarker()
    {
        App.Model();
        Host.Lua("ProcessManager.Instance:OnClickAnZhuang()");
        var go = Element("Motor,1");
        // The delta (0, 10) points upward, so OnBeginDrag treats this as a part drag, not a
        // scroll.
        var data = new UnityEngine.EventSystems.PointerEventData(null) { pointerDrag = go, delta = new Vector2(0, 10) };
        Host.Touch(TouchPhase.Began, Host.ScreenPoint(go));
        go.GetComponent<UIDrag>().OnBeginDrag(data);
        Host.Touch(TouchPhase.Moved, new Vector2(600, 600));
        // The part tracks the touch: its projected screen point equals the moved finger.
        Assert.Equal(new Vector2(600, 600), (Vector2)Camera.main.WorldToScreenPoint(App.Part("Motor").position));
        Assert.True(Ui("DragFrame").activeSelf);
        Assert.Equal(Marker("Motor"), (Vector2)Ui("DragFrame").transform.position);
    }

    [Fact]
    public void AnZhuang_AHorizontalDragScrollsTheList_AndALaterStepCannotBeTaken()
    {
        App.Model();
        Host.Lua("ProcessManager.Instance:OnClickAnZhuang()");
        var content = (RectTransform)Ui("InstallList/Content").transform;
        // The offset (-200, 30) is mostly horizontal, so the content scrolls by its x only, to
        // -200, and no part appears.
        Host.UiDrag(Element("Motor,1"), Host.Steps(new Vector2(-200, 30)));
        Assert.Equal(-200, content.anchoredPosition.x, 3);
        Assert.False(App.Part("Motor").gameObject.activeSelf);

        // Shaft is step 2 while step 1 is still pending. The drop on its marker is refused, the
        // element stays and the tip still asks for the motor.
        DragTo("Shaft,2", Marker("Shaft"));
        Assert.False(App.Part("Shaft").gameObject.activeSelf);
        Assert.True(Element("Shaft,2").activeSelf);
        Assert.Equal("Seat the motor on the base.", Ui("Tip").GetComponent<Text>().text);
    }

    [Fact]
    public void InstallPrac_BeginsEveryStep_Shuffled_AndAWrongStepHidesWithTheWrongTip()
    {
        App.Model();
        Host.Lua("ProcessManager.Instance:OnClickInstallPrac()");
        Assert.False(Ui("Tip").activeSelf);
        Assert.Equal("AnZhuang", Ui("TutorialBtn").GetComponent<Text>().text);
        // Practice shuffles the list, so the names are sorted before comparing. Step 0 still
        // installs itself.
        Assert.Equal(new[] { "Base,0", "Cover,4", "Impeller,3", "Motor,1", "Shaft,2" },
            Ui("InstallList/Content").transform.Cast<Transform>().Skip(1).Select(t => t.name).OrderBy(n => n));
        Assert.True(App.Part("Base").gameObject.activeSelf);

        // Every step can be taken, but only the expected one installs.
        DragTo("Shaft,2", Marker("Shaft"));
        Assert.False(App.Part("Shaft").gameObject.activeSelf);
        // The wrong tip sits on the shaft's marker for about two seconds, so after 2.1 s it is
        // gone.
        Assert.True(Ui("WrongTip").activeSelf);
        Assert.Equal(Marker("Shaft"), (Vector2)Ui("WrongTip").transform.position);
        Host.Wait(2.1f);
        Assert.False(Ui("WrongTip").activeSelf);

        DragTo("Motor,1", Marker("Motor"));
        Assert.True(App.Part("Motor").gameObject.activeSelf);
        Assert.False(Element("Motor,1").activeSelf);
        DragTo("Shaft,2", Marker("Shaft"));
        Assert.True(App.Part("Shaft").gameObject.activeSelf);

        // Entered again, the list comes in other orders.
        var orders = new HashSet<string>();
        // Each re-entry reshuffles. TakeLast(5) reads the five step elements, and at least two
        // different orders are expected over four entries.
        for (int i = 0; i < 4; i++)
        {
            Host.Lua("ProcessManager.Instance:OnClickInstallPrac()");
            orders.Add(string.Join(" ", Ui("InstallList/Content").transform.Cast<Transform>().TakeLast(5).Select(t => t.name)));
        }
        Assert.True(orders.Count > 1);
    }

    [Fact]
    public void Camera_OneFingerOrbits_APinchZoomsWithinRange_StillWhileAPartIsDragged()
    {
        App.Model();
        var cam = Camera.main.transform;
        Assert.Equal(new Vector3(0, 0, -10), cam.position);
        Host.Lua("ProcessManager.Instance:OnClickChaiJie()");
        // In ChaiJie a swipe that starts on the Cover drags the part, so the camera stays at (0,
        // 0, -10).
        Host.Swipe(Host.ScreenPoint("Cover"), new Vector2(900, 200));
        Assert.Equal(new Vector3(0, 0, -10), cam.position);

        // 100 px to the right on empty space turns the camera 20 degrees around the model.
        Host.Swipe(new Vector2(100, 650), new Vector2(200, 650));
        // The camera orbits the origin at radius 10. Turning (0, 0, -10) by 20 degrees about y
        // gives (-10 sin 20, 0, -10 cos 20) = (-3.420, 0, -9.397), with yaw 20.
        Assert.Equal(-3.420f, cam.position.x, 3);
        Assert.Equal(-9.397f, cam.position.z, 3);
        Assert.Equal(20, cam.rotation.eulerAngles.y, 3);

        // Fingers 200 px further apart bring it 4 closer; the range stops it at 5.
        Host.Pinch(200, 400);
        // From a distance of 10, 4 closer leaves 6.
        Assert.Equal(6, Vector3.Distance(cam.position, Vector3.zero), 3);
        // The fingers now open 400 px wider, which is 8 closer. That would take the distance from
        // 6 to -2, so the lower bound holds it at 5.
        Host.Pinch(200, 600);
        Assert.Equal(5, Vector3.Distance(cam.position, Vector3.zero), 3);
    }
}
