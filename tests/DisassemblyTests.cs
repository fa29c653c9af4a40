using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DisassemblyTests
{
    private static readonly Vector2 InPanel = new Vector2(1180, 300);

    private static GameObject Ui(string path)
    {
        return GameObject.Find("Canvas").transform.Find(path).gameObject;
    }

    private static string Tip { get { return Ui("Tip").activeSelf ? Ui("Tip").GetComponent<Text>().text : null; } }

    /// <summary>A finger takes the part and drags it to the point, lifting there unless told to stay.</summary>
    private static void Drag(string part, Vector2 to, bool lift = true)
    {
        Host.Swipe(Host.ScreenPoint(part), to, 5, lift);
    }

    [Fact]
    public void ChaiJie_TakesThePartsOffInStepOrder()
    {
        App.Model();
        var cover = App.Part("Cover");
        cover.localPosition = new Vector3(1, 1, 0);
        Host.Lua("ProcessManager.Instance:OnClickChaiJie()");
        Assert.Equal(new Vector3(0, -2, 0), cover.localPosition);
        Assert.True(Ui("SeparationPanel").activeSelf);
        Assert.Equal("Take off the cover.", Tip);

        // Taking the current part points the arrow at the panel; the part follows the finger.
        Drag("Cover", new Vector2(900, 200), lift: false);
        Assert.True(UIToolArrow.Instance.gameObject.activeSelf);
        Assert.Equal(new Vector2(900, 200), (Vector2)Camera.main.WorldToScreenPoint(cover.position));
        Host.Touch(TouchPhase.Ended, new Vector2(900, 200));
        Assert.False(GameObject.Find("Arrow"));

        // Released elsewhere it stays there and can be taken again; released over the panel it goes.
        Assert.True(cover.gameObject.activeSelf);
        Assert.Equal(new Vector3(2.6f, -1.6f, 0), cover.position);
        Drag("Cover", InPanel);
        Assert.False(cover.gameObject.activeSelf);
        Assert.True(Ui("SeparationPanel/Toolbar/Cover").activeSelf);
        Assert.False(Ui("Tags/Cover").activeSelf);
        Assert.Equal("Pull out the impeller.", Tip);

        // The same panel with its pivot at its centre takes a release near its top.
        var panel = (RectTransform)Ui("SeparationPanel").transform;
        panel.pivot = new Vector2(0.5f, 0.5f);
        panel.anchoredPosition = new Vector2(1180, 360);
        Host.Lua("ProcessManager.Instance:SetSepContainer(UnityEngine.GameObject.Find('Canvas/SeparationPanel').transform)");
        Drag("Impeller", new Vector2(1180, 650));
        Assert.False(App.Part("Impeller").gameObject.activeSelf);
        Drag("Shaft", InPanel);
        Drag("Motor", InPanel);
        Assert.Equal(new[] { "Cover", "Impeller", "Shaft", "Motor" },
            Ui("SeparationPanel/Toolbar").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
        Assert.True(App.Part("Base").gameObject.activeSelf);
    }

    [Fact]
    public void ChaiJie_APartOfALaterStepCannotBeTaken()
    {
        App.Model();
        Host.Lua("ProcessManager.Instance:OnClickChaiJie()");
        var shaft = App.Part("Shaft");
        var at = shaft.position;
        Drag("Shaft", InPanel);
        Assert.Equal(at, shaft.position);
        Assert.True(shaft.gameObject.activeSelf);
        Assert.Equal("Take off the cover.", Tip);
    }

    [Fact]
    public void SeparationPrac_NoTips_TheCurrentPartGoes_AndADragHoldingNothingShowsTheWrongTip()
    {
        App.Model();
        Host.Lua("ProcessManager.Instance:OnClickSeparationPrac()");
        Assert.Null(Tip);
        Assert.Equal("ChaiJie", Ui("TutorialBtn").GetComponent<Text>().text);
        Drag("Cover", InPanel);
        Assert.False(App.Part("Cover").gameObject.activeSelf);
        Assert.Null(Tip);

        // A tap on another part, then a drag, holds nothing: the wrong tip shows at the finger for 2 s.
        var from = Host.ScreenPoint("Base");
        Drag("Base", new Vector2(700, 650), lift: false);
        var wrong = Ui("WrongTip");
        Assert.True(wrong.activeSelf);
        Assert.Equal(from + (new Vector2(700, 650) - from) * 0.2f, (Vector2)wrong.transform.position);
        Host.Touch(TouchPhase.Ended, new Vector2(700, 650));
        Host.Wait(1.5f);
        Assert.True(wrong.activeSelf);
        Host.Wait(0.6f);
        Assert.False(wrong.activeSelf);

        // Not while the finger is over the UI.
        Host.Swipe(new Vector2(1180, 100), new Vector2(1100, 300));
        Assert.False(wrong.activeSelf);
    }

    [Fact]
    public void SeparationPrac_AReleaseOutOfOrder_SnapsThePartBackWithTheWrongTip()
    {
        App.Model();
        // The shaft's step is moved from 2 to 7, so the motor (step 3) comes third.
        var json = File.ReadAllText(Path.Combine(SampleServer.DataFolder, "Models", "PUMP-100.json"))
            .Replace("\"Step\": 2, \"Info\": \"Draw", "\"Step\": 7, \"Info\": \"Draw");
        GameData.Instance.DataClear();
        GameData.Instance.LoadJson(json);
        GameData.Instance.StartBinding(GameObject.Find("Pump(Clone)"));
        Host.Lua("ProcessManager.Instance:OnClickSeparationPrac()");
        Drag("Cover", InPanel);
        Drag("Impeller", InPanel);
        var motor = App.Part("Motor");
        Drag("Motor", InPanel);
        Assert.True(motor.gameObject.activeSelf);
        Assert.Equal(new Vector3(-2.5f, 0, 0), motor.localPosition);
        var wrong = Ui("WrongTip");
        Assert.True(wrong.activeSelf);
        Assert.Equal(Host.ScreenPoint("Motor"), (Vector2)wrong.transform.position);
        Host.Wait(2.1f);
        Assert.False(wrong.activeSelf);
    }
}
