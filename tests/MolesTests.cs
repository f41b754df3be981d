/*
 * Tests the moles editor of a new female doll. Open goes from the list into MolesCategory. The
 * static helpers find the MolesManager, read the current doll's Moles records, and compare each
 * mole object's local position and selection with its record and with the MoleOutline. Drags are
 * given as start and end points, and several tests move a panel away from the origin to check that
 * a handle keeps to its line. After each test, Log is copied before the base Dispose runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MolesTests : AppTest, System.IDisposable
{
    /// <summary>
    /// Tab names; each button and panel is found by appending Tab or Panel, and the panels test
    /// adds Quantity, the panel left showing after Back.
    /// </summary>
    static readonly string[] Tabs = { "Position", "Rotation", "Scale", "Transparency", "Delete" };
    /// <summary>
    /// Moles and Saved are looked up on every access, so they reflect the state after the latest
    /// command.
    /// </summary>
    static MolesManager Moles => UnityEngine.Object.FindObjectOfType<MolesManager>();
    static Mole[] Saved => DollCreatorManager.Instance.CurrentDoll.Moles;
    /// <summary>
    /// MoleAt and Saved share an index, which At and Selected rely on to pair each object with its
    /// record.
    /// </summary>
    static Transform MoleAt(int i) => Moles.MoleObjectsList[i].transform;
    static Vector3 Outline => Player.Find("MoleOutline").transform.position;
    /// <summary>
    /// Rounding to three decimals lets float transforms match exact expectations such as 0.8 or 90.
    /// </summary>
    static float R(float v) => (float)System.Math.Round(v, 3);
    static int Count(string screen, string name) => screen.Split('\n').Count(l => l.Trim().StartsWith(name));

    /// <summary>Mole i sits at (x,y) in the doll's frame, and so does its record.</summary>
    static void At(int i, float x, float y) =>
        Assert.Equal((x, y, x, y), (MoleAt(i).localPosition.x, MoleAt(i).localPosition.y, Saved[i].PositionX, Saved[i].PositionY));

    /// <summary>Mole i is the selected one and the outline is on it.</summary>
    static void Selected(int i) => Assert.Equal((MoleAt(i).gameObject, MoleAt(i).position), (Moles.CurrentMoleObject, Outline));

    void Taps(params string[] names) { foreach (string name in names) Do("tap " + name); }

    /// <summary>
    /// Closes the tutorial before MolesCategory, so the editor is the active screen.
    /// </summary>
    void Open() { Start(); Taps("NewDollButton", "FemaleButton", "CloseTutorialButton", "MolesCategory"); }

    /// <summary>Two moles: the first dragged to (100,50), the second new at the centre and selected.</summary>
    void TwoMoles() { Do("tap AddMoleButton"); Do("drag MoleOutline 0,0 100,50"); Taps("BackButton", "AddMoleButton"); }

    /// <summary>After each test: no script threw on the way (the engine stand-in logs what it catches).</summary>
    void System.IDisposable.Dispose() { string log = Log.ToString(); Dispose(); Assert.DoesNotContain("[Error]", log); }

    [Fact]
    public void OpeningTheCategoryShowsTheEditorWithItsTabsOffUntilAMoleExists()
    {
        Open();
        string editor = Do("show MolesEditor");
        // Before any mole exists every tab is marked off while AddMoleButton works, and one add
        // turns all of them on.
        foreach (string tab in Tabs) Assert.Contains(tab + "Tab (button, off)", editor);
        Assert.Contains("AddMoleButton (button)", editor);
        Do("tap AddMoleButton");
        Assert.DoesNotContain("(button, off)", Do("show MoleTabs"));
    }

    [Fact]
    public void AddingPutsAnOutlinedListedMoleAtTheCentreInTheSkinsColour()
    {
        Open();
        Do("tap AddMoleButton");
        Mole saved = Assert.Single(Saved);
        At(0, 0, 0);
        // A new mole starts at scale 0.5, transparency 255 and the Light type, both on the object
        // and in its record.
        Assert.Equal((.5f, .5f, .5f, .5f), (MoleAt(0).localScale.x, MoleAt(0).localScale.y, saved.ScaleX, saved.ScaleY));
        Assert.Equal((255f, Mole.MoleType.Light), (saved.Transparency, saved.Type));
        Selected(0);
        Assert.Contains("MoleImage: _moleLight", Do("show Moles"));
        Do("tap BackButton");
        Assert.Equal(1, Count(Do("show MoleButtons"), "MoleButton(Clone)"));
        // Choosing the second skin, skin_004, switches the existing mole to the Medium type and
        // sprite, so mole type follows the skin.
        Taps("SkinCategory", "Button#2");
        Assert.Equal("skin_004", DollCreatorManager.Instance.CurrentDoll.Skin.name);
        Assert.Equal(Mole.MoleType.Medium, Saved[0].Type);
        Assert.Contains("MoleImage: _moleMedium", Do("show Moles"));
    }

    [Fact]
    public void AListButtonOrATapOnTheMoleSelectsItAndMovesTheOutline()
    {
        Open();
        TwoMoles();
        // Both the list's MoleButton and a tap on the second Mole object select, and the chosen
        // list button shows Check.
        Taps("BackButton", "MoleButton");
        Selected(0);
        Assert.Contains("Check", Do("show MoleButton"));
        Do("tap Mole#2");
        Selected(1);
    }

    [Fact]
    public void DraggingTheOutlineOrTheAxisHandlesMovesTheMoleAndItsRecord()
    {
        Open();
        // The editor sits away from the screen's origin: the axis handles keep to their lines.
        Player.Find("MolesEditor").transform.localPosition = new Vector3(300, -600, 0);
        Do("tap AddMoleButton");
        Do("drag MoleOutline 0,0 100,50");
        At(0, 100, 50);
        Selected(0);
        // Dragging the outline to x 2000 leaves the mole at 540, so movement is held to a limit;
        // the horizontal dragger then sets only x and the vertical only y, ending at -200 and -300
        // here.
        Do("drag MoleOutline 100,50 2000,50");
        At(0, 540, 50);
        Do("drag HorizontalDragger 0,0 -200,0");
        At(0, -200, 50);
        Do("drag VerticalDragger 0,0 0,-300");
        At(0, -200, -300);
        Selected(0);
        // The horizontal handle's local y and the vertical handle's local x are both 0 despite the
        // editor's offset.
        Assert.Equal((0f, 0f), (R(Player.Find("HorizontalDragger").transform.localPosition.y), R(Player.Find("VerticalDragger").transform.localPosition.x)));
    }

    [Fact]
    public void RotatingScalingAndStretchingChangeTheMoleAndItsRecord()
    {
        Open();
        Taps("AddMoleButton", "RotationTab");
        // Dragging from (0,100) to (100,0) brings the mole and its record to 90 degrees, and the
        // label reads 90°.
        Do("drag RotationDragger 0,100 100,0");
        Assert.Equal((90f, 90f), (R(MoleAt(0).eulerAngles.z), R(Saved[0].Rotation)));
        Assert.Contains("RotationText: 90°", Do("show RotationPanel"));
        Do("tap ScaleTab");
        Do("drag ScaleDragger 0,0 30,0");
        // A 30-pixel drag on ScaleDragger raises both axes from 0.5 to 0.8; StretchDragger then
        // adds 30 along y only, giving 0.8 by 1.1, so 30 pixels adds 0.3 of scale.
        Assert.Equal((.8f, .8f, .8f, .8f), (R(MoleAt(0).localScale.x), R(MoleAt(0).localScale.y), R(Saved[0].ScaleX), R(Saved[0].ScaleY)));
        Do("drag StretchDragger 0,0 0,30");
        Assert.Equal((.8f, 1.1f, .8f, 1.1f), (R(MoleAt(0).localScale.x), R(MoleAt(0).localScale.y), R(Saved[0].ScaleX), R(Saved[0].ScaleY)));
        Taps("RotationTab", "ScaleTab");
        // Leaving the tab and coming back keeps the stretch handle where the drag left it.
        Assert.Equal(30f, R(Player.Find("StretchDragger").transform.localPosition.y));
        // Away from the screen's origin, each handle keeps to its line on the axis it does not drive.
        Player.Find("ScalePanel").transform.localPosition = new Vector3(300, -600, 0);
        Do("drag ScaleDragger 300,-600 310,-600");
        Do("drag StretchDragger 300,-600 300,-580");
        Assert.Equal((0f, 0f), (R(Player.Find("ScaleDragger").transform.localPosition.y), R(Player.Find("StretchDragger").transform.localPosition.x)));
    }

    [Fact]
    public void TheTransparencyDraggerFadesTheMoleThenDarkensItsMask()
    {
        Open();
        Taps("AddMoleButton", "TransparencyTab");
        // Dragging 25 to the left brings alpha to 128 with no MoleDark layer; dragging to 25 on
        // the right shows the mask and brings its alpha and MoleDarkTransparency to 128 with
        // MoleDark true.
        Do("drag TransparencyDragger 0,0 -25,0");
        Assert.Equal(128, ((Color32)Player.Find("MoleImage").GetComponent<Image>().color).a);
        Assert.DoesNotContain("MoleDark", Do("show Moles"));
        Assert.Equal((128f, false), (R(Saved[0].Transparency), Saved[0].MoleDark));
        Do("drag TransparencyDragger -25,0 25,0");
        Assert.Equal(128, ((Color32)Player.Find("MoleDark").GetComponent<Image>().color).a);
        Assert.Equal((128f, true), (R(Saved[0].MoleDarkTransparency), Saved[0].MoleDark));
        Player.Find("TransparencyPanel").transform.localPosition = new Vector3(0, -600, 0);
        Do("drag TransparencyDragger 25,-600 0,-600");
        // With the panel moved down, a sideways drag still leaves the handle's local y at 0.
        Assert.Equal(0f, R(Player.Find("TransparencyDragger").transform.localPosition.y));
    }

    [Fact]
    public void TheTabsAndBackSwitchTheMolePanels()
    {
        Open();
        Do("tap AddMoleButton");
        // Visits every tab from Rotation to Delete and then Position again. Each time, exactly one
        // panel among the tabs and Quantity must sit at the two-space nesting level, with its
        // title and the selected sprite on its tab.
        foreach (string tab in Tabs.Skip(1).Append("Position"))
        {
            Do("tap " + tab + "Tab");
            string editor = Do("show MolesEditor");
            Assert.Equal(new[] { tab }, Tabs.Append("Quantity").Where(t => editor.Contains("\n  " + t + "Panel")));
            Assert.Contains("Title: " + tab, editor);
            Assert.Contains(tab + "Tab (button): _selectedSprite", editor);
        }
        // Back leaves only the Quantity panel and removes the title bar.
        Do("tap BackButton");
        string back = Do("show MolesEditor");
        Assert.Equal(new[] { "Quantity" }, Tabs.Append("Quantity").Where(t => back.Contains("\n  " + t + "Panel")));
        Assert.DoesNotContain("MoleTitleBar", back);
    }

    [Fact]
    public void DeletingRemovesTheMoleItsButtonAndRecordThenTurnsTheTabsOff()
    {
        Open();
        TwoMoles();
        // Deleting the selected second mole leaves one object, one list button and one record, the
        // first mole at (100,50), which becomes selected.
        Taps("DeleteTab", "DeleteMoleButton");
        Assert.Equal((1, 1, 1), (Count(Do("show Moles"), "Mole(Clone)"), Count(Do("show MoleButtons"), "MoleButton(Clone)"), Saved.Length));
        At(0, 100, 50);
        Selected(0);
        // Deleting the last mole empties the records, removes the objects, buttons and outline,
        // and turns every tab off again.
        Taps("DeleteTab", "DeleteMoleButton");
        Assert.Empty(Saved);
        string screen = Do("show");
        foreach (string gone in new[] { "Mole(Clone)", "MoleButton(Clone)", "MoleOutline" }) Assert.DoesNotContain(gone, screen);
        foreach (string tab in Tabs) Assert.Contains(tab + "Tab (button, off)", screen);
    }

    [Fact]
    public void AfterTheFirstMoleIsDeletedTappingTheOtherSelectsIt()
    {
        Open();
        TwoMoles();
        // Here the first mole is chosen by its list button and deleted, so the centre mole moves
        // to index 0, and tapping it must select it without an error line.
        Taps("BackButton", "MoleButton", "DeleteTab", "DeleteMoleButton");
        At(0, 0, 0);
        Assert.DoesNotContain("[Error]", Do("tap Mole"));
        Selected(0);
    }

    [Fact]
    public void AfterADeleteTheSelectedMolesButtonIsTheOneChecked()
    {
        Open();
        TwoMoles();
        // A third mole is added and then deleted, which leaves index 0 selected. Splitting the
        // dump on MoleButton(Clone) gives one chunk per button, and only the first carries Check.
        Taps("BackButton", "AddMoleButton", "DeleteTab", "DeleteMoleButton");
        Selected(0);
        Assert.Equal(new[] { true, false }, Do("show MoleButtons").Split("MoleButton(Clone)").Skip(1).Select(b => b.Contains("Check")));
    }

    [Fact]
    public void ASavedDollsMolesComeBackAndCanBeSelectedAndChanged()
    {
        Open();
        TwoMoles();
        // After OpenSavePanel, the list's DollButton and EditButton reopen the doll, which must
        // rebuild both moles as objects, buttons and records at their positions and scale.
        Do("call DollCreatorManager.OpenSavePanel");
        Taps("DollButton", "EditButton", "MolesCategory");
        Assert.Equal((2, 2, 2), (Count(Do("show Moles"), "Mole(Clone)"), Count(Do("show MoleButtons"), "MoleButton(Clone)"), Saved.Length));
        At(0, 100, 50);
        At(1, 0, 0);
        Assert.Equal((.5f, .5f), (MoleAt(0).localScale.x, MoleAt(0).localScale.y));
        Do("tap MoleButton");
        Selected(0);
        Do("tap Mole#2");
        Selected(1);
        Do("tap PositionTab");
        // Moving the second mole after reopening leaves the first in place, so each object stays
        // tied to its own record.
        Do("drag MoleOutline 0,0 -100,-50");
        At(1, -100, -50);
        At(0, 100, 50);
    }
}
