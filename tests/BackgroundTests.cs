/*
 * Drives the editor's background panel through the player's commands and checks the outcome in
 * three places: the current doll's stored fields, the Background transform and the files copied
 * into CustomBackgrounds. Each test first calls OpenBackgrounds, which starts the app and opens a
 * new female doll on that panel. PickFromGallery works only once that panel is open. SaveAndReopen
 * reloads the doll from its save, so later checks read what was saved rather than what the editor
 * held in memory. Prefs has to be written before OpenBackgrounds starts the app.
 */
using System.IO;
using SuperBlur;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BackgroundTests : AppTest
{
    /// <summary>
    /// The editor singleton's current doll, read fresh on each use, so it reflects the last command
    /// run.
    /// </summary>
    static DollScriptableObject Doll => DollCreatorManager.Instance.CurrentDoll;
    static Transform Background => Player.Find("Background").transform;
    /// <summary>
    /// The blur effect's iteration count, compared with Doll.BackgroundBlur to check that the
    /// stored level reaches the effect.
    /// </summary>
    static int Blur => Object.FindObjectOfType<BackgroundBlur>().GetComponent<SuperBlurFast>().iterations;
    /// <summary>
    /// The folder that picked photos are copied into. It must not exist after a cancel, and it
    /// gains one file per picked photo.
    /// </summary>
    string Saved => Path.Combine(Data, "CustomBackgrounds");

    /// <summary>The editor with a new female doll, on the background panel.</summary>
    void OpenBackgrounds()
    {
        Start();
        Do("tap NewDollButton");
        Do("tap FemaleButton");
        Do("tap CloseTutorialButton");
        Do("tap BackgroundCategory");
    }

    /// <summary>
    /// Each call writes a blank 1000x800 PNG to the same path, overwriting the previous one.
    /// </summary>
    string Photo()
    {
        string path = Path.Combine(Data, "photo.png");
        File.WriteAllBytes(path, new Texture2D(1000, 800).EncodeToPNG());
        return path;
    }

    /// <summary>
    /// Needs the background panel to be open, since CustomBackgroundButton is tapped there. Each
    /// call adds another copied file to Saved.
    /// </summary>
    void PickFromGallery()
    {
        Do("tap CustomBackgroundButton");
        Do("tap GalleryButton");
        Do("gallery " + Photo());
    }

    void SaveAndReopen() // the template's name "My Doll" saves at once
    {
        Do("call DollCreatorManager.OpenSavePanel");
        Do("tap DollButton");
        Do("tap EditButton");
    }

    [Fact]
    public void APresetReplacesTheCustomBackgroundAndFitsTheScreen()
    {
        // Written before OpenBackgrounds starts the app, so the app starts with Premium set to 1.
        Prefs("{\"Premium\":1}");
        OpenBackgrounds();
        PickFromGallery();
        Do("tap CloseBackgroundTutorialButton");
        Do("tap RotateButton");
        SaveAndReopen();
        Do("tap BackgroundCategory");
        // Picking a preset after a rotated custom photo has to reset everything custom: the custom
        // flag goes off, the rotation returns to 0, the preset's own size and centred position
        // come back, and RotateButton is hidden.
        Do("tap 02_bg_icon");
        Assert.Equal(("bg_02", false, 0f), (Doll.Background.ScriptableID, Doll.UsingCustomBackground, Doll.BackgroundRotation));
        Assert.Equal(0f, Background.rotation.eulerAngles.z);
        Assert.Contains("Background: 02_bg", Do("show Doll"));
        Assert.Equal(new Vector2(294, 60), ((RectTransform)Background).sizeDelta);
        Assert.Equal(new Vector3(0.5f, 0.5f, 0), Background.localPosition);
        Assert.DoesNotContain("RotateButton", Do("show Tools"));
    }

    [Fact]
    public void AGalleryPhotoBecomesTheCustomBackgroundAndCancellingChangesNothing()
    {
        OpenBackgrounds();
        Do("tap CustomBackgroundButton");
        Assert.Contains("GalleryButton", Do("show ChoiceModal"));
        Do("tap GalleryButton");
        Assert.Contains("LoadingScreen", Do("show"));
        // A cancelled pick must close the loading screen and leave the 01_bg preset. No custom
        // background is set and no CustomBackgrounds folder is created.
        Do("gallery cancel");
        Assert.DoesNotContain("LoadingScreen", Do("show"));
        Assert.Contains("Background: 01_bg", Do("show Doll"));
        Assert.False(Doll.UsingCustomBackground || Directory.Exists(Saved));
        Do("tap GalleryButton");
        Do("gallery " + Photo());
        string screen = Do("show");
        // The 1000x800 photo is shown at 720x576. Both sides are scaled by 0.72 (720/1000 =
        // 576/800), so the aspect ratio is kept.
        Assert.Contains("Background: picture 720x576", screen);
        Assert.DoesNotContain("LoadingScreen", screen);
        Assert.DoesNotContain("ChoiceModal", screen);
        string file = Assert.Single(Directory.GetFiles(Saved));
        // The copy is named "CustomBackground - " plus a 36-character hyphenated hex id. The
        // pattern assumes '/' path separators.
        Assert.Matches(@"/CustomBackgrounds/CustomBackground - [0-9a-f-]{36}\.png$", file);
        Assert.Equal((true, file, 0), (Doll.UsingCustomBackground, Doll.CustomBackgroundPath, Blur));
        Assert.Contains("BackgroundTutorial", screen);
        // The flag is already set while the tutorial is still showing, which means it is stored
        // when the tutorial opens, not when it is closed.
        Assert.Equal(1, PlayerPrefs.GetInt("DoneBackgroundTutorial"));
        Do("tap CloseBackgroundTutorialButton");
        Assert.DoesNotContain("BackgroundTutorial", Do("show"));
        // A second pick shows no tutorial and keeps the first copy, so two files remain.
        PickFromGallery();
        Assert.DoesNotContain("BackgroundTutorial", Do("show"));
        Assert.Equal(2, Directory.GetFiles(Saved).Length);
    }

    [Fact]
    public void ACameraPhotoBecomesTheCustomBackground()
    {
        OpenBackgrounds();
        Do("tap CustomBackgroundButton");
        Do("tap CameraButton");
        Do("camera " + Photo());
        Assert.Contains("Background: picture 720x576", Do("show Doll"));
        Assert.Equal((true, Assert.Single(Directory.GetFiles(Saved))), (Doll.UsingCustomBackground, Doll.CustomBackgroundPath));
    }

    [Fact]
    public void DenyingTheCameraClosesTheChoiceAndTheLoadingScreen()
    {
        OpenBackgrounds();
        // Sets the camera's permission reply before the camera is asked for it.
        NativeCamera.Answer = NativeCamera.Permission.Denied;
        Do("tap CustomBackgroundButton");
        Do("tap CameraButton");
        string screen = Do("show");
        Assert.DoesNotContain("LoadingScreen", screen);
        Assert.DoesNotContain("ChoiceModal", screen);
        Assert.Contains("Background: 01_bg", screen);
    }

    [Fact]
    public void DragAndPinchMoveAndScaleOnlyACustomBackground()
    {
        OpenBackgrounds();
        // Before a custom photo is picked, dragging and pinching leave the preset at its place:
        // position 0.5,0.5 and scale 1,1.
        Do("drag Background 0,0 100,50");
        Do("pinch Background 2");
        Assert.Equal((new Vector3(0.5f, 0.5f, 0), new Vector3(1, 1, 0)), (Background.localPosition, Background.localScale));
        PickFromGallery();
        Do("drag Background 0,0 100,50");
        Do("pinch Background 2");
        // The drag delta of 100,50 is added to the start position 0.5,0.5, giving 100.5,50.5 both
        // on the transform and in the doll.
        Assert.Equal(new Vector3(100.5f, 50.5f, 0), Background.localPosition);
        Assert.Equal(new Vector3(100.5f, 50.5f, 0), Doll.CustomBackgroundPosition);
        // A pinch factor of 2 applied to a scale of 1 gives 2.
        Assert.Equal(2f, Background.localScale.x, 3);
        Assert.Equal(2f, Doll.CustomBackgroundScale.y, 3);
        // Once another category is open, dragging no longer moves the background.
        Do("tap SkinCategory");
        Do("drag Background 0,0 100,50");
        Assert.Equal(new Vector3(100.5f, 50.5f, 0), Background.localPosition);
    }

    [Fact]
    public void RotateTurnsTheCustomBackgroundAQuarterTurn()
    {
        OpenBackgrounds();
        Assert.DoesNotContain("RotateButton", Do("show Tools"));
        PickFromGallery();
        Do("tap RotateButton");
        // Each tap lowers the angle by 90 degrees and wraps it into 0 to 360: 0 becomes 270, then
        // 270 becomes 180.
        Assert.Equal(270f, Background.rotation.eulerAngles.z, 3);
        Assert.Equal(270f, Doll.BackgroundRotation, 3);
        Do("tap RotateButton");
        Assert.Equal(180f, Doll.BackgroundRotation, 3);
    }

    [Fact]
    public void TheBlurSliderBlursTheBackgroundAndStoresTheLevel()
    {
        OpenBackgrounds();
        Do("tap ColorButton");
        Assert.Contains("Label: Add a Blur", Do("show ColorText"));
        // The drag ends well right of its start, and the test expects the level to reach 4 both in
        // the doll and in the effect.
        Do("drag BlurSlider -300,0 300,0");
        Assert.Equal((4, 4), (Doll.BackgroundBlur, Blur));
        // Setting value directly fires onValueChanged through the slider's setter. One frame is
        // then run before the two values are read.
        Player.Find("BlurSlider").GetComponent<Slider>().value = 1;
        Do("frames 1");
        Assert.Equal((1, 1), (Doll.BackgroundBlur, Blur));
    }

    [Fact]
    public void ASavedCustomBackgroundReopensAsItWas()
    {
        OpenBackgrounds();
        PickFromGallery();
        Do("tap CloseBackgroundTutorialButton");
        Do("drag Background 0,0 100,50");
        Do("pinch Background 2");
        Do("tap RotateButton");
        Do("tap ColorButton");
        // This drag ends at x=0, not at 300 as in the blur test, and the level is expected to come
        // back as 2 after the reload.
        Do("drag BlurSlider -300,0 0,0");
        string path = Doll.CustomBackgroundPath;
        SaveAndReopen();
        Assert.Equal((true, path), (Doll.UsingCustomBackground, Doll.CustomBackgroundPath));
        Assert.Contains("Background: picture 720x576", Do("show Doll"));
        Assert.Equal(new Vector3(100.5f, 50.5f, 0), Background.localPosition);
        Assert.Equal(2f, Background.localScale.x, 3);
        Assert.Equal(270f, Background.rotation.eulerAngles.z, 3);
        Assert.Equal((2, 2), (Doll.BackgroundBlur, Blur));
        Do("tap BackgroundCategory");
        Do("tap ColorButton");
        // After the reload, the slider is expected to start at the stored level of 2.
        Assert.Equal(2f, Player.Find("BlurSlider").GetComponent<Slider>().value);
    }

    [Fact]
    public void ACustomBackgroundWhoseFileIsGoneReopensOnItsPreset()
    {
        OpenBackgrounds();
        PickFromGallery();
        Do("tap CloseBackgroundTutorialButton");
        Do("tap RotateButton");
        Do("call DollCreatorManager.OpenSavePanel");
        // The copied photo is deleted after the save panel opens but before the doll is reopened.
        // Reopening must then fall back to the 01_bg preset with no logged errors and with the
        // rotation back at 0.
        File.Delete(Assert.Single(Directory.GetFiles(Saved)));
        Do("tap DollButton");
        Do("tap EditButton");
        Assert.Empty(EngineHost.Errors);
        Assert.Contains("Background: 01_bg", Do("show Doll"));
        Assert.Equal((false, 0f), (Doll.UsingCustomBackground, Background.rotation.eulerAngles.z));
        Do("tap BackgroundCategory");
        Assert.DoesNotContain("RotateButton", Do("show Tools"));
    }
}
