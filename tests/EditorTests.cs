/*
 * Opens new female dolls in the editor and checks the result in two places: the printed output of
 * show commands and the parts held by DollCreatorManager.Instance.CurrentDoll. Covered are the
 * first-run tutorial, category panels, item picks, the premium offer, colour panels, the freckles
 * transparency, multiply textures and the home popup. Parts and FreeItem turn that output and
 * state into strings and indices the tests compare.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests : AppTest
{
    static DollScriptableObject Doll => DollCreatorManager.Instance.CurrentDoll;

    /// <summary>The names of every part the doll holds.</summary>
    static string Parts() => string.Join(",", typeof(DollScriptableObject).GetProperties()
        .Where(p => typeof(UnityEngine.Object).IsAssignableFrom(p.PropertyType)).Select(p => (p.GetValue(Doll) as UnityEngine.Object)?.name));

    /// <summary>The n-th item button (1-based, in the order `show` prints) that is free and not the current one.</summary>
    int FreeItem()
    {
        // Splitting on the button name and skipping the first piece leaves one block of printed
        // text per item button. "(button, off)" marks the current item, and PremiumIcon marks a
        // paid one.
        string[] blocks = Do("show Content").Split("ItemButton(Clone)").Skip(1).ToArray();
        // FindIndex gives -1 when no block qualifies, so the result is 0, which the caller asserts
        // against. For example, with blocks [current, premium, free], index 2 returns 3, which the
        // test taps as "ItemButton#3".
        return Array.FindIndex(blocks, b => !b.Contains("(button, off)") && !b.Contains("PremiumIcon")) + 1;
    }

    [Fact]
    public void AFemaleTemplateOpensTheEditorOnTheSkinPanelWithTheTutorialOnce()
    {
        Start();
        Do("tap NewDollButton");
        Assert.Contains("GenderScreen", Do("show"));
        Do("tap FemaleButton");
        Assert.Equal("skin_001", Doll.Skin.name);
        Assert.Equal("hair_01", Doll.Hairstyle.name);
        string screen = Do("show");
        Assert.DoesNotContain("GenderScreen", screen);
        // The open category prints as off, the same way the current item does.
        Assert.Contains("SkinCategory (button, off)", screen);
        Assert.Contains("FullTutorial", screen);
        Do("tap CloseTutorialButton");
        Assert.DoesNotContain("FullTutorial", Do("show"));
        // The flag is stored as the string "true", not as an int.
        Assert.Equal("true", PlayerPrefs.GetString("DoneFullTutorial"));
        // After leaving through Home and Exit, a second female doll must not show the tutorial
        // again.
        Do("tap HomeButton");
        Do("tap ExitButton");
        Do("tap NewDollButton");
        Do("tap FemaleButton");
        Assert.DoesNotContain("FullTutorial", Do("show"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ACategoryBuildsItsButtonsWithTheCurrentPartSelected()
    {
        Start();
        OpenFemaleDoll();
        Do("tap EyesCategory");
        string row = Do("show RowOne");
        // Splitting on the button name gives one more piece than there are buttons: here 4 pieces
        // mean 3 buttons.
        Assert.Equal(3, row.Split("ItemButton(Clone)").Length - 1);
        Assert.Contains("Button (button, off)", row);
        string bar = Do("show Categories");
        Assert.Contains("EyesCategory (button, off)", bar);
        Assert.Contains("SkinCategory (button)", bar);
    }

    [Fact]
    public void AFreeUserPicksAnotherItemInEveryPanel()
    {
        Start();
        OpenFemaleDoll();
        // Each category is opened in turn, and tapping its first free, non-current item must
        // change some part.
        foreach (string category in new[] { "Skin", "Eyes", "Eyelashes", "Eyebrows", "Mouth", "Hair", "Outfit", "Sweater", "Glasses", "Necklace", "Earrings", "Freckles", "Filters", "Background" })
        {
            Do("tap " + category + "Category");
            string before = Parts();
            int item = FreeItem();
            Assert.True(item > 0, category + " has no other free item");
            Do("tap ItemButton#" + item);
            Assert.NotEqual(before, Parts());
        }
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void APremiumItemOpensTheOfferForAFreeUser()
    {
        Start();
        OpenFemaleDoll();
        Do("tap EyesCategory");
        // A premium pick for a free user leaves Eyes at eyes_01 and opens the offer instead.
        // Buying fails here and shows a popup.
        Do("tap ItemButton#2");
        Assert.Equal("eyes_01", Doll.Eyes.name);
        Assert.Contains("PremiumOffer", Do("show"));
        Do("tap BuyButton");
        Assert.Contains("Purchase Failed.", Do("show Popup"));
        Do("tap OkButton");
        Do("tap ItemButton#2");
        Do("tap CloseButton");
        string screen = Do("show");
        Assert.DoesNotContain("PremiumOffer", screen);
        Assert.Contains("EyesCategory (button, off)", screen);
        Assert.Equal("eyes_01", Doll.Eyes.name);
    }

    [Fact]
    public void TheColourButtonShowsTheHairColoursAndClosesOnASecondTap()
    {
        Start();
        OpenFemaleDoll();
        Do("tap HairCategory");
        Do("tap ColorButton");
        Assert.Contains("ColorTutorial", Do("show"));
        Do("tap CloseColorTutorialButton");
        Assert.Equal("true", PlayerPrefs.GetString("DoneColorTutorial"));
        // In colour mode the row shows 2 colours. A second tap on ColorButton returns it to the 3
        // hairstyles.
        Assert.Equal(2, Do("show RowOne").Split("ItemButton(Clone)").Length - 1);
        Do("tap ItemButton#2");
        Assert.Equal("haircol_02", Doll.HairstyleColor.name);
        Do("tap ColorButton");
        Assert.Equal(3, Do("show RowOne").Split("ItemButton(Clone)").Length - 1);
        Assert.Contains("HairCategory (button, off)", Do("show Categories"));
    }

    [Fact]
    public void TheNecklaceGoesBelowTheClothes()
    {
        Start();
        OpenFemaleDoll();
        Do("tap NecklaceCategory");
        Do("tap NecklacePositionButton");
        Assert.True(Doll.NecklaceBelow);
        Do("tap NecklacePositionButton");
        Assert.False(Doll.NecklaceBelow);
    }

    [Fact]
    public void TheFrecklesColourButtonOpensTheirTransparencyAndADragStoresIt()
    {
        Start();
        OpenFemaleDoll();
        Player.Find("Editor").transform.localPosition = new Vector3(0, -700, 0); // below the doll, as on a screen
        Do("tap FrecklesCategory");
        Do("tap freckles_01_icon");
        Do("tap ColorButton");
        Do("tap CloseColorTutorialButton");
        Assert.Contains("FrecklesTransparencyPanel", Do("show"));
        Assert.Equal(0f, Player.Find("FrecklesDragger").transform.localPosition.y);
        // Dragging far to the right is expected to give full transparency and to turn on the
        // freckles mask.
        Do("drag FrecklesDragger 0,0 10000,0");
        Assert.Equal((true, 1f, 1f), (Doll.FrecklesMaskActive, Doll.FrecklesTransparency, Doll.FrecklesMaskTransparency));
    }

    [Fact]
    public void AnOutfitAndASweaterShowTheirMultiplyTexture()
    {
        Start();
        OpenFemaleDoll();
        Assert.Contains("PrimaryOutfitMultiplyTextureFemale: outfit_01_primary_multiply_texture", Do("show FemaleOutfit"));
        Do("tap OutfitCategory");
        Do("tap outfit_03_icon");
        Assert.Contains("PrimaryOutfitMultiplyTextureFemale: outfit_03_primary_multiply_texture", Do("show FemaleOutfit"));
        Do("tap SweaterCategory");
        Do("tap sweater_01_icon");
        Assert.Contains("PrimaryMultiplyTextureImageFemale: sweater_01_primary_multiply_texture", Do("show FemaleSweater"));
    }

    [Fact]
    public void ASkinChangeKeepsTheMouthAtItsPlaceAndFree()
    {
        Start();
        OpenFemaleDoll();
        // Picks the second skin on the skin panel the editor opens on. After a mouth is chosen and
        // the first skin is picked again, the mouth is expected to be mouth_02 and free.
        Do("tap ItemButton#2");
        Do("tap MouthCategory");
        Do("tap mouth_03_icon");
        Do("tap SkinCategory");
        Do("tap ItemButton#1");
        Assert.Equal(("skin_001", "mouth_02", false), (Doll.Skin.name, Doll.Mouth.name, Doll.Mouth.IsPremium));
    }

    [Fact]
    public void EscapeOpensTheHomePopupAndExitLeavesWithoutSaving()
    {
        Start();
        OpenFemaleDoll();
        Do("key escape");
        Assert.Contains("HomePopup", Do("show"));
        Do("tap CloseHomeButton");
        Assert.DoesNotContain("HomePopup", Do("show"));
        Do("tap HomeButton");
        Do("tap ExitButton");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<DollListManager>());
        // Exiting must not have saved the doll: DollData is either missing or empty.
        Assert.False(Directory.Exists(Path.Combine(Data, "DollData")) && Directory.GetFiles(Path.Combine(Data, "DollData")).Length > 0);
    }
}
