/*
 * Covers saving from the doll editor. OnlyRecord asserts that DollData holds exactly one file and
 * returns its path. The tests save and reopen dolls through the list, rename through NameField,
 * and round-trip a Doll through FileManager's SaveDoll and LoadDoll, comparing JsonUtility output.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveTests : AppTest
{
    static string OnlyRecord(string data) => Assert.Single(Directory.GetFiles(Path.Combine(data, "DollData")));

    [Fact]
    public void SavingWritesThePictureAndTheRecordThenListsTheDoll()
    {
        Start();
        OpenFemaleDoll();
        Do("tap EyelashesCategory");
        Do("tap ItemButton#2");
        Do("tap SaveButton");
        // The record's file name is the doll id, and the screenshot is named DollPicture- plus
        // that id. The record holds the default ids for untouched parts, lashes_none from the
        // second button, and an empty moles array.
        string record = File.ReadAllText(OnlyRecord(Data));
        string id = Path.GetFileNameWithoutExtension(OnlyRecord(Data));
        Assert.True(File.Exists(Path.Combine(Data, "DollScreenshots", "DollPicture-" + id + ".png")));
        foreach (string part in new[] { "\"_id\":\"" + id, "\"_skinID\":\"skin_001\"", "\"_eyelashesID\":\"lashes_none\"", "\"_moles\":[]", "\"_backgroundID\":\"bg_01\"", "\"_hatColorID\":\"outcol_empty\"" })
            Assert.Contains(part, record);
        // DoneSave becomes 1, and the list shows the default name with a 1080 by 1080 picture.
        Assert.Equal(1, PlayerPrefs.GetInt("DoneSave"));
        string list = Do("show DollList");
        Assert.Contains("DollName: My Doll", list);
        Assert.Contains("DollImage: picture 1080x1080", list);
    }

    [Fact]
    public void TwoTapsOnSaveAtOncePutEachMoleInThePictureOnce()
    {
        Start();
        OpenFemaleDoll();
        foreach (string name in new[] { "MolesCategory", "AddMoleButton", "BackButton", "AddMoleButton" }) Do("tap " + name);
        Button save = Player.Find("SaveButton").GetComponent<Button>();
        // Two onClick calls with no frame between act as a double tap; after three frames
        // ScreenshotMoles must hold exactly two children, one per mole.
        save.onClick.Invoke();
        save.onClick.Invoke();
        Do("frames 3");
        Assert.Equal(2, Player.Find("ScreenshotMoles").transform.childCount);
    }

    [Fact]
    public void ADollWithNoNameAsksForOneAndAnEmptyNameKeepsAsking()
    {
        Start();
        OpenFemaleDoll();
        Do("tap SaveButton");
        Do("tap DollButton");
        // Typing nothing clears the saved doll's name. Saving it again then asks for a name, an
        // empty entry keeps the field open, and a real name reaches both the record and the list.
        Do("type NameField");
        Do("tap DollButton");
        Do("tap EditButton");
        Do("tap SaveButton");
        Assert.Contains("NameField", Do("show"));
        Do("type NameField");
        Assert.Contains("NameField", Do("show"));
        Do("type NameField Rosie");
        Assert.Contains("\"_dollName\":\"Rosie\"", File.ReadAllText(OnlyRecord(Data)));
        Assert.Contains("DollName: Rosie", Do("show DollList"));
    }

    [Fact]
    public void ADollOpenedAgainFromTheListIsEditedAndSavedUnderItsId()
    {
        Start();
        OpenFemaleDoll();
        Do("tap EyelashesCategory");
        Do("tap ItemButton#2");
        Do("tap SaveButton");
        string file = OnlyRecord(Data);
        Do("tap DollButton");
        Do("tap EditButton");
        Assert.Equal(Path.GetFileNameWithoutExtension(file), DollCreatorManager.Instance.CurrentDoll.Id);
        Assert.Equal("lashes_none", DollCreatorManager.Instance.CurrentDoll.Eyelashes.name);
        Do("tap EyelashesCategory");
        Do("tap ItemButton#1");
        Do("tap SaveButton");
        // The second save overwrites the same file rather than adding a record, with lashes_01
        // replacing lashes_none.
        Assert.Equal(file, OnlyRecord(Data));
        Assert.Contains("\"_eyelashesID\":\"lashes_01\"", File.ReadAllText(file));
    }

    [Fact]
    public void ASavedRecordLoadsBackTheSame()
    {
        Start();
        // The doll sets non-default gender, mole and custom background values, so equal JSON on
        // both sides shows that each of them survives the file round trip.
        var doll = new Doll
        {
            DollGender = Doll.Gender.Male, Id = "r1", DollName = "Max", SkinID = "male_skin_006",
            Moles = new[] { new Mole(Mole.MoleType.Dark, 12.5f, -3f, 0.5f, 0.75f, 200f, 80f, true, 45f) },
            UsingCustomBackground = true, CustomBackgroundPosition = new Vector3(1, 2, 3), BackgroundBlur = 3, BackgroundRotation = 270f,
        };
        FileManager.Instance.SaveDoll(doll);
        Doll loaded = FileManager.Instance.LoadDoll(Path.Combine(Data, "DollData", "r1.JSON"));
        Assert.Equal(JsonUtility.ToJson(doll), JsonUtility.ToJson(loaded));
        Assert.Equal(Doll.Gender.Male, loaded.DollGender);
        Assert.Equal(0.75f, loaded.Moles[0].ScaleY);
        Assert.Equal(2f, loaded.CustomBackgroundPosition.y);
        // Gender is written as its number, 1 for Male.
        Assert.Contains("\"_dollGender\":1", File.ReadAllText(Path.Combine(Data, "DollData", "r1.JSON")));
    }
}
