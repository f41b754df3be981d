/*
 * Checks the male doll from bundle download to reopening. WithServer starts BundleServer and
 * restores UNITY_HOST_MAP afterwards. NewMaleDoll goes from the list through the gender choice and
 * tutorial, and Open enters a category and dismisses the colour tutorial when its button appears.
 * Assertions look for layer names in show dumps and compare image tints, as Color32, with the Main
 * colours of resources loaded by name. The last test saves a doll, maps the bundle host to a
 * closed port and reopens the doll, so the bundles must come from the first download.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MaleTests : AppTest
{
    /// <summary>Runs against the bundle server stand-in, then puts UNITY_HOST_MAP back.</summary>
    static void WithServer(Action run)
    {
        // The prior value is captured first so the finally can put it back, whatever the server
        // start or the test body set, including the closed-port mapping the save test installs.
        string before = Environment.GetEnvironmentVariable("UNITY_HOST_MAP");
        try
        {
            BundleServer.Start();
            run();
        }
        finally { Environment.SetEnvironmentVariable("UNITY_HOST_MAP", before); }
    }

    /// <summary>A loopback port nothing listens on.</summary>
    static string ClosedPort()
    {
        // Port 0 lets the system choose a free loopback port, and the listener is stopped before
        // returning, so the returned mapping points the bundle host at a port where connections
        // fail.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        try { return "bundles.example=127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port; } finally { listener.Stop(); }
    }

    /// <summary>A new male doll: the bundles download, then the editor opens past its tutorial.</summary>
    void NewMaleDoll()
    {
        Start();
        Do("tap NewDollButton");
        Do("tap MaleButton");
        Do("tap CloseTutorialButton");
    }

    /// <summary>Opens a category, past the colour tutorial the first one shows.</summary>
    void Open(string category)
    {
        Do("tap " + category);
        // Checking the Popups dump first keeps Open usable for later categories, where no colour
        // tutorial appears.
        if (Do("show Popups").Contains("CloseColorTutorialButton")) Do("tap CloseColorTutorialButton");
    }

    /// <summary>
    /// Tint converts the Image colour to Color32, so comparisons use 8-bit channels rather than
    /// float colours.
    /// </summary>
    static Color32 Tint(string layer) => Player.Find(layer).GetComponent<Image>().color;
    static Color32 OutfitMain(string color) => Resources.Load<OutfitColorScriptableObject>("OutfitsColors/" + color).Main;
    static Color32 HairMain(string color) => Resources.Load<HairstyleColorScriptableObject>("HairstylesColors/" + color).Main;
    /// <summary>
    /// Counts dump lines whose trimmed text starts with name, so nested entries count too, and a
    /// name that prefixes a longer one also matches.
    /// </summary>
    static int Count(string screen, string name) => screen.Split('\n').Count(l => l.Trim().StartsWith(name));

    [Fact]
    public void TheMaleDollShowsItsBundleArtInTheMaleLayersAndOnlyMalesHaveBeards() => WithServer(() =>
    {
        NewMaleDoll();
        string picture = Do("show Picture");
        foreach (string layer in new[] { "HairstyleMain: male_hair_01_main", "HairstyleStill: male_hair_01_still", "BeardMain: beard_01_main",
            "PrimaryOutfitMainMale: male_outfit_01_primary_main", "SecondaryOutfitMainMale: male_outfit_01_secondary_main",
            "Skin: male_skin_006", "EyesWhiteMale: male_skin_006", "EyebrowsHairsMale: brows_m01_hairs", "MaleMouthMain: mouth_m01_main", "EyesBaseMale" })
            Assert.Contains(layer, picture);
        foreach (string female in new[] { "FemaleEyes", "FemaleBrows", "FemaleMouthLayers", "FemaleOutfit", "EyesWhiteFemale" })
            Assert.DoesNotContain(female, picture);
        // Eye base and mouth tints must equal the colours stored on the eyes_01 and male_skin_006
        // assets; picking the second skin switches the mouth tint to male_skin_007's colour.
        Assert.Equal((Color32)Resources.Load<EyesScriptableObject>("Eyes/eyes_01").BaseColor, Tint("EyesBaseMale"));
        DollMouthColorScriptableObject mouth = Resources.Load<SkinScriptableObject>("Skins/male_skin_006").MouthColor;
        Assert.Equal((Color32)mouth.Main, Tint("MaleMouthMain"));
        Assert.Equal((Color32)mouth.Outlines, Tint("MaleMouthOutlines"));
        Do("tap ItemButton#2");
        Assert.Equal((Color32)Resources.Load<SkinScriptableObject>("Skins/male_skin_007").MouthColor.Main, Tint("MaleMouthMain"));
        // BeardsCategory exists for the male doll; restarting and choosing female must leave it
        // out.
        Assert.Contains("BeardsCategory", Do("show Categories"));

        Start();
        Do("tap NewDollButton");
        Do("tap FemaleButton");
        Assert.DoesNotContain("BeardsCategory", Do("show Categories"));
    });

    [Fact]
    public void TheCapShowsItsHatAndTheColourPanelAddsARowOfHatColours() => WithServer(() =>
    {
        NewMaleDoll();
        Open("HairCategory");
        Do("tap male_cap_01_icon");
        string hair = Do("show Hair");
        // The cap adds three hat layers beside its hairstyle layer.
        foreach (string layer in new[] { "HairstyleMain: male_cap_01_main", "HatMain: male_cap_01_hat_main", "HatMultiply: male_cap_01_hat_multiply", "HatSoftlight: male_cap_01_hat_softlight" })
            Assert.Contains(layer, hair);
        Do("tap ColorButton");
        string colours = Do("show Editor");
        // With a hat, the colour panel asks for two colours: three top buttons tint the hat with
        // outfit colours and two bottom buttons tint the hair with hair colours, and the hat
        // choice is kept as the current doll's HatColor.
        Assert.Contains("Pick 2 Colors!", colours);
        Assert.Equal(3, Count(colours, "TopColorButton"));
        Assert.Equal(2, Count(colours, "BottomColorButton"));
        Do("tap TopColorButton#2");
        Do("tap BottomColorButton#2");
        Assert.Equal(OutfitMain("outcol_02"), Tint("HatMain"));
        Assert.Equal(HairMain("haircol_02"), Tint("HairstyleMain"));
        Assert.Equal("outcol_02", DollCreatorManager.Instance.CurrentDoll.HatColor.name);
    });

    [Fact]
    public void OutfitSweaterBeardAndGlassesComeFromTheBundlesWithTheirColours() => WithServer(() =>
    {
        NewMaleDoll();
        Open("OutfitCategory");
        Do("tap ColorButton");
        Do("tap TopColorButton#2");
        // The outfit's top row tints the primary layer and leaves the secondary at outcol_01 until
        // the bottom row is used.
        Assert.Equal((OutfitMain("outcol_02"), OutfitMain("outcol_01")), (Tint("PrimaryOutfitMainMale"), Tint("SecondaryOutfitMainMale")));
        Do("tap BottomColorButton#2");
        Assert.Equal(OutfitMain("outcol_02"), Tint("SecondaryOutfitMainMale"));
        Do("tap ColorButton");

        Open("SweaterCategory");
        Do("tap sweater_01_icon");
        foreach (string layer in new[] { "PrimarySweaterMainMale: sweater_01_primary_main", "SoftlightImage: sweater_01_softlight" })
            Assert.Contains(layer, Do("show Sweater"));
        Do("tap ColorButton");
        // Sweater colours are drawn from the outfit colours, while beard colours below are drawn
        // from the hair colours.
        Do("tap ItemButton#2");
        Assert.Equal(OutfitMain("outcol_02"), Tint("PrimarySweaterMainMale"));
        Do("tap ColorButton");

        Open("BeardsCategory");
        Do("tap beard_none_icon");
        // With beard_none, no beard_ layer is left in the Beard dump.
        Assert.DoesNotContain("beard_", Do("show Beard"));
        Do("tap beard_01_icon");
        Assert.Contains("BeardMain: beard_01_main", Do("show Beard"));
        Do("tap ColorButton");
        Do("tap ItemButton#2");
        Assert.Equal(HairMain("haircol_02"), Tint("BeardMain"));
        Do("tap ColorButton");

        Open("GlassesCategory");
        Do("tap round_black");
        foreach (string layer in new[] { "GlassesMale: round_black", "GlassesSoftlightMale: round_softlight", "GlassesMultiplyMale: round_multiply" })
            Assert.Contains(layer, Do("show MaleGlasses"));
    });

    [Fact]
    public void ASavedMaleDollKeepsItsGenderAndBeardAndReopensFromTheCachedBundles() => WithServer(() =>
    {
        NewMaleDoll();
        Open("BeardsCategory");
        Do("tap beard_none_icon");
        Do("tap SaveButton");
        // Saving writes one record, whose _dollGender is 1 for male and whose _beardID keeps
        // beard_none.
        string file = Assert.Single(Directory.GetFiles(Path.Combine(Data, "DollData")));
        foreach (string part in new[] { "\"_dollGender\":1", "\"_beardID\":\"beard_none\"" })
            Assert.Contains(part, File.ReadAllText(file));

        // With the bundle host mapped to a closed port, reopening must still finish the bundle
        // step with no Failed line, and the loaded doll keeps the file name as id, male gender and
        // no beard.
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", ClosedPort());
        Start();
        Do("tap DollButton");
        string opened = Do("tap EditButton");
        Assert.Contains("Finished all asset bundles download", opened);
        Assert.DoesNotContain("Failed", opened);
        var doll = DollCreatorManager.Instance.CurrentDoll;
        Assert.Equal((Path.GetFileNameWithoutExtension(file), Doll.Gender.Male, "beard_none"), (doll.Id, doll.DollGender, doll.Beard.name));
        string picture = Do("show Picture");
        Assert.Contains("HairstyleMain: male_hair_01_main", picture);
        Assert.DoesNotContain("beard_", picture);
    });
}
