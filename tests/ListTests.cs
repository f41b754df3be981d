/*
 * Exercises the doll list screen through AppTest. Each test seeds saved dolls with SaveDoll or
 * preferences with Prefs, then calls Start. It drives the screen with Do commands such as tap,
 * type, key, call and show, and checks the text Do returns, the files under Data and PlayerPrefs.
 * The cases cover opening, renaming, deleting and downloading a saved doll, the options links, the
 * rate prompt, the premium offer and restore, and what the plus button does once eight dolls are
 * saved.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ListTests : AppTest
{
    [Fact]
    public void TappingASavedDollOpensItsOverlay()
    {
        // SaveDoll writes a 2x2 picture, so the overlay's DollPicture line reports that size.
        SaveDoll("a1", "Anna");
        Start();
        Do("tap DollButton");
        string overlay = Do("show EditScreen");
        Assert.Contains("NameField: [Anna]", overlay);
        Assert.Contains("DollPicture: picture 2x2", overlay);
    }

    [Fact]
    public void RenamingRewritesTheRecordAndTheLabel()
    {
        SaveDoll("a1", "Anna");
        Start();
        Do("tap DollButton");
        Do("type NameField Annie");
        // One typed name both rewrites the JSON record named after the id a1 and updates the list
        // label, and the edit overlay is gone afterwards.
        Assert.Contains("\"_dollName\":\"Annie\"", File.ReadAllText(Path.Combine(Data, "DollData", "a1.JSON")));
        Assert.Contains("DollName: Annie", Do("show DollList"));
        Assert.DoesNotContain("EditScreen", Do("show"));
    }

    [Fact]
    public void DeletingRemovesTheFilesAndTheButton()
    {
        SaveDoll("a1", "Anna");
        SaveDoll("b2", "Bella");
        Start();
        // The textures are captured before the delete because afterwards each of them, the kept
        // doll's included, must compare equal to null under Unity's destroyed-object rule.
        Texture2D[] pictures = UnityEngine.Object.FindObjectsOfType<DollAvatarButtonLoaded>().Select(b => b.DollImage.sprite.texture).ToArray();
        Do("tap DollButton");
        Do("tap DeleteButton");
        // DollList keeps two children, yet only one line is a DollButton clone, so the other child
        // is not a doll button.
        Assert.Equal(2, Player.Find("DollList").transform.childCount);
        Assert.All(pictures, picture => Assert.True(picture == null));
        // At most one of the two records may remain, and exactly one screenshot file is left.
        Assert.False(File.Exists(Path.Combine(Data, "DollData", "a1.JSON")) && File.Exists(Path.Combine(Data, "DollData", "b2.JSON")));
        Assert.Single(Directory.GetFiles(Path.Combine(Data, "DollScreenshots")));
        string list = Do("show DollList");
        Assert.Single(list.Split("\n").Where(l => l.Contains("DollButton(Clone)")));
    }

    [Fact]
    public void DownloadingSavesThePictureToTheGallery()
    {
        SaveDoll("a1", "Anna");
        Start();
        Do("tap DollButton");
        Do("tap DownloadButton");
        // The download writes one PNG under Gallery/Dollify and one directly in Data, both
        // matching the pattern ending in -0, and DollDownloadCounter becomes 1.
        Assert.Single(Directory.GetFiles(Path.Combine(Data, "Gallery", "Dollify"), "Dollify-*-0.png"));
        Assert.Single(Directory.GetFiles(Data, "Dollify-*-0.png"));
        Assert.Equal(1, PlayerPrefs.GetInt("DollDownloadCounter"));
    }

    [Fact]
    public void TheOptionsLinksOpenTheirAddressesAndEscapeCloses()
    {
        Start();
        Do("tap OptionsButton");
        // Each link's tap output carries an OpenURL line with its address; the window is then
        // closed once by the escape key and once by CloseButton.
        Assert.Contains("[OpenURL] https://www.youtube.com/", Do("tap YoutubeButton"));
        Assert.Contains("[OpenURL] https://www.instagram.com/", Do("tap InstagramButton"));
        Assert.Contains("[OpenURL] http://www.studio.example", Do("tap LorvavioButton"));
        Do("key escape");
        Assert.DoesNotContain("OptionsWindow", Do("show"));
        Do("tap OptionsButton");
        Do("tap CloseButton");
        Assert.DoesNotContain("OptionsWindow", Do("show"));
    }

    [Fact]
    public void TheFifthStartOpensTheRatePrompt()
    {
        // TimesOpenedApp starts at 4, so this Start is the fifth, and with ShowRateScreen at 1 the
        // rate screen opens; tapping RateButton sets ShowRateScreen to 0.
        Prefs("{\"TimesOpenedApp\":4,\"ShowRateScreen\":1}");
        Start();
        Assert.Contains("RateScreen", Do("show"));
        Assert.Contains("[OpenURL] https://play.google.com/store/apps/details?id=com.example.dollify", Do("tap RateButton"));
        Assert.Equal(0, PlayerPrefs.GetInt("ShowRateScreen"));
        Do("tap CloseRateButton");
        Assert.DoesNotContain("RateScreen", Do("show"));
    }

    [Fact]
    public void BuyingPremiumFromTheListIsNotPaidAndTheOfferCloses()
    {
        Start();
        Do("tap PremiumButton");
        Do("tap BuyButton");
        // The buy ends in a failure popup; after OK, the offer is closed, PremiumButton is still
        // listed and Premium stays 0.
        Assert.Contains("Message: Purchase Failed.", Do("show Popup"));
        Do("tap OkButton");
        string screen = Do("show");
        Assert.DoesNotContain("Purchase Failed.", screen);
        Assert.DoesNotContain("PremiumOffer", screen);
        Assert.Contains("PremiumButton", screen);
        Assert.Equal(0, PlayerPrefs.GetInt("Premium"));
        Do("tap PremiumButton");
        Do("tap CloseButton");
        Assert.DoesNotContain("PremiumOffer", Do("show"));
    }

    [Fact]
    public void RestoringFindsOnlyWhatTheStoreSaysIsOwned()
    {
        Start();
        Do("tap OptionsButton");
        // With Owned empty, restoring leaves Premium at 0; once the premium product id is in
        // Owned, restore shows its success message and sets Premium to 1.
        Do("call OptionsScreen.RestorePurchases");
        Assert.Equal(0, PlayerPrefs.GetInt("Premium"));
        PurchasesManager.Owned.Add(PremiumManager.DOLLIFY_PRODUCT_ID);
        // Owned is reached through the type, so it is shared; the finally empties it so later
        // tests do not see the product as owned.
        try
        {
            Do("call OptionsScreen.RestorePurchases");
            Assert.Contains("Message: Restore Succeded", Do("show Popup"));
            Assert.Equal(1, PlayerPrefs.GetInt("Premium"));
        }
        finally { PurchasesManager.Owned.Clear(); }
    }

    [Fact]
    public void CallReachesOnlyWhatAButtonCallsSoPremiumStaysUnpaid()
    {
        for (int i = 0; i < 8; i++) SaveDoll("d" + i, "Doll " + i);
        Start();
        Do("tap PremiumButton");
        // The call command refuses any method no button invokes and answers with a line starting
        // with '!', so neither call marks the purchase paid, and with eight dolls the plus button
        // still stops short of GenderScreen.
        Assert.Contains("! no button calls PremiumManager.OnPurchaseCompleted", Do("call PremiumManager.OnPurchaseCompleted True paid"));
        Assert.Contains("! no button calls DollifyManager.set_Premium", Do("call DollifyManager.set_Premium True"));
        Assert.DoesNotContain("Purchase Completed!", Do("show"));
        Do("tap CloseButton");
        Do("tap NewDollButton");
        Assert.DoesNotContain("GenderScreen", Do("show"));
    }

    [Fact]
    public void AtTheFreeLimitThePlusButtonOffersPremiumInstead()
    {
        // Eight saved dolls are enough for NewDollButton to show PremiumOffer instead of
        // GenderScreen.
        for (int i = 0; i < 8; i++) SaveDoll("d" + i, "Doll " + i);
        Start();
        Do("tap NewDollButton");
        string screen = Do("show");
        Assert.Contains("PremiumOffer", screen);
        Assert.DoesNotContain("GenderScreen", screen);
    }

    [Fact]
    public void APremiumUserAtTheLimitCanStillCreate()
    {
        for (int i = 0; i < 8; i++) SaveDoll("d" + i, "Doll " + i);
        // With Premium at 1, the same eight-doll list lets NewDollButton open GenderScreen.
        Prefs("{\"Premium\":1}");
        Start();
        Do("tap NewDollButton");
        Assert.Contains("GenderScreen", Do("show"));
    }
}
