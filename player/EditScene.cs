// The editor scene ("DollEdit"): the doll's live layers, the feature panels with their shared scroll
// rows and category bar, the colour panel, the mole editor, the popups, and ScreenCapture's copy of
// every layer. The engine stand-in fills the rest (blank sprites, plain child objects).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using BlendModes;
using SuperBlur;

public static partial class Scenes
{
    /// <summary>The 16 feature panels, in the category bar's order, with the name users tap.</summary>
    static readonly (Type type, string name)[] EditPanels =
    {
        (typeof(DollSkinPanel), "Skin"), (typeof(DollEyesPanel), "Eyes"), (typeof(DollEyelashesPanel), "Eyelashes"),
        (typeof(DollEyebrowsStylePanel), "Eyebrows"), (typeof(DollMouthPanel), "Mouth"), (typeof(DollHairstylePanel), "Hair"),
        (typeof(DollOutfitPanel), "Outfit"), (typeof(DollSweaterPanel), "Sweater"), (typeof(DollGlassesPanel), "Glasses"),
        (typeof(DollNecklacePanel), "Necklace"), (typeof(DollEarringsPanel), "Earrings"), (typeof(DollFrecklesPanel), "Freckles"),
        (typeof(DollMolesPanel), "Moles"), (typeof(DollBeardsPanel), "Beards"), (typeof(DollFunFilterPanel), "Filters"),
        (typeof(DollBackgroundPanel), "Background"),
    };

    /// <summary>
    /// The live layers, each one Image that the panel writes and ScreenCapture copies: (place under
    /// the doll, panel, ScreenCapture field, panel field). "{a,b}" lists expand side by side; a null
    /// panel is static art only ScreenCapture reads.
    /// </summary>
    static readonly (string path, Type panel, string capture, string field)[] Layers =
    {
        ("Picture/Body", typeof(DollSkinPanel), "_currentSkin", "_characterImage"),
        ("Picture/Body", typeof(DollSkinPanel), "_currentEyesWhite{Female,Male}", "_eyesWhite{Female,Male}"),
        ("Picture/Outfit/FemaleOutfit", typeof(DollOutfitPanel), "_current{Primary,Secondary}Outfit{Skin,Main,Shadow,Darker,Highlights,Outlines,Textures,MultiplyTexture,Still}Female", "_{primary,secondary}{Skin,Main,Shadows,Darker,Highlights,Outlines,Textures,MultiplyTexture,Still}ImageFemale"),
        ("Picture/Outfit/MaleOutfit", typeof(DollOutfitPanel), "_current{Primary,Secondary}Outfit{Skin,Main,Shadow,Darker,Highlights,Outlines,Textures,Still}Male", "_{primary,secondary}{Skin,Main,Shadows,Darker,Highlights,Outlines,Textures,Still}ImageMale"),
        ("Picture/Sweater/FemaleSweater", typeof(DollSweaterPanel), "_current{Primary,Secondary}Sweater{Skin,Main,Shadow,Darker,Highlights,Outlines,Textures,Still}Female", "_{primary,secondary}{Skin,Main,Shadows,Darker,Highlights,Outlines,Textures,Still}ImageFemale"),
        ("Picture/Sweater/FemaleSweater", typeof(DollSweaterPanel), null, "_{primary,secondary}MultiplyTextureImageFemale"),
        ("Picture/Sweater/MaleSweater", typeof(DollSweaterPanel), "_current{Primary,Secondary}Sweater{Skin,Main,Shadow,Darker,Highlights,Outlines,Textures,Still}Male", "_{primary,secondary}{Skin,Main,Shadows,Darker,Highlights,Outlines,Textures,Still}ImageMale"),
        ("Picture/Sweater", typeof(DollSweaterPanel), null, "_softlightImage"),
        ("Picture/Necklace/FemaleNecklace", typeof(DollNecklacePanel), "_currentNecklace{,Shadow}Female", "_necklace{,Shadow}ImageFemale"),
        ("Picture/Necklace/MaleNecklace", typeof(DollNecklacePanel), "_currentNecklace{,Shadow}Male", "_necklace{,Shadow}ImageMale"),
        ("Picture/Face/FemaleEyes", typeof(DollEyesPanel), "_currentEyes{Base,Highlights,Outline,Reflection}Female", "_{base,highlights,outline,reflection}ImageFemale"),
        ("Picture/Face/FemaleEyes", null, "_currentEyes{Pupils,Shadows,Speculars}Female", null),
        ("Picture/Face/MaleEyes", typeof(DollEyesPanel), "_currentEyes{Base,Highlights,Outline,Reflection}Male", "_{base,highlights,outline,reflection}ImageMale"),
        ("Picture/Face/MaleEyes", typeof(DollEyesPanel), "_currentEyesShadowsMale", "_maleShadows"),
        ("Picture/Face/MaleEyes", null, "_currentEyes{Pupils,Speculars}Male", null),
        ("Picture/Face", typeof(DollEyelashesPanel), "_currentEyelashes{Female,Male}", "_eyelashesImage{Female,Male}"),
        ("Picture/Face/FemaleBrows", typeof(DollEyebrowsStylePanel), "_currentEyebrows{Hairs,HairsHighlight,HairsShadow,Shape,ShapeHighlight,ShapeShadow}Female", "_eyebrows{Hairs,HairsHighlight,HairsShadow,Shape,ShapeHighlight,ShapeShadow}Female"),
        ("Picture/Face/MaleBrows", typeof(DollEyebrowsStylePanel), "_currentEyebrows{Hairs,HairsHighlight,HairsShadow,Shape,ShapeHighlight,ShapeShadow}Male", "_eyebrows{Hairs,HairsHighlight,HairsShadow,Shape,ShapeHighlight,ShapeShadow}Male"),
        ("Picture/Face/Brows", null, "_current{Hairs,HairsHighlight,HairsShadow,Shape,ShapeHighlight,ShapeShadow}", null),
        ("Picture/Face/FemaleMouthLayers", typeof(DollMouthPanel), "_currentFemaleMouth", "_femaleMouthImage"),
        ("Picture/Face/MaleMouthLayers", typeof(DollMouthPanel), "_currentMaleMouth{Black,Main,Shadows,Highlights,Outlines,Darker}", "_maleMouth{Black,Main,Shadows,Highlights,Outlines,Darker}"),
        ("Picture/Face/Freckles", typeof(DollFrecklesPanel), "_currentFreckles{,Mask}{Female,Male}", "_freckles{Image,MaskObject}{Female,Male}"),
        ("Picture/Beard", typeof(DollBeardsPanel), "_currentBeard{Skin,Blur,Main,Shadows,Darker,Highlights,Outlines}", "_{skin,blur,main,shadows,darker,highlights,outlines}Image"),
        ("Picture/Earrings/FemaleEarrings", typeof(DollEarringsPanel), "_currentEarringsFemale{R,L}", "_earrings{Right,Left}ImageFemale"),
        ("Picture/Earrings/MaleEarrings", typeof(DollEarringsPanel), "_currentEarringsMale{R,L}", "_earrings{Right,Left}ImageMale"),
        ("Picture/Hair", typeof(DollHairstylePanel), "_currentHairstyle{Back,Skin,Blur,Main,Shadows,Darker,Highlights,Outlines,Still}", "_{back,skin,blur,main,shadows,darker,highlights,outlines,still}Image"),
        ("Picture/Hair", typeof(DollHairstylePanel), "_currentHat{Multiply,Main,Shadows,Darker,Highlights,Outlines,Softlight}", "_hat{Multiply,Main,Shadows,Darker,Highlights,Outlines,Softlight}"),
        ("Picture/Hair", typeof(DollHairstylePanel), "_currentEarsMask", "_earsMask"),
        ("Picture/Glasses/FemaleGlasses", typeof(DollGlassesPanel), "_currentGlasses{,Softlight,Linearlight,Multiply}Female", "_female{Glasses,Softlight,Linearlight,Multiply}Image"),
        ("Picture/Glasses/MaleGlasses", typeof(DollGlassesPanel), "_currentGlasses{,Softlight,Linearlight,Multiply}Male", "_male{Glasses,Softlight,Linearlight,Multiply}Image"),
        ("", typeof(DollFunFilterPanel), "_currentFunFilter", "_funFilterImage"),
    };

    /// <summary>Containers the panels switch by gender or re-order: (panel, field, place under the doll).</summary>
    static readonly (Type panel, string field, string path)[] LayerGroups =
    {
        (typeof(DollHairstylePanel), "_characterPicTransform", "Picture"), (typeof(DollHairstylePanel), "_hairstyleFrontTransform", "Picture/Hair"),
        (typeof(DollHairstylePanel), "_glassesTransform", "Picture/Glasses"),
        (typeof(DollOutfitPanel), "_femaleLayers", "Picture/Outfit/FemaleOutfit"), (typeof(DollOutfitPanel), "_maleLayers", "Picture/Outfit/MaleOutfit"),
        (typeof(DollSweaterPanel), "_femaleLayers", "Picture/Sweater/FemaleSweater"), (typeof(DollSweaterPanel), "_maleLayers", "Picture/Sweater/MaleSweater"),
        (typeof(DollNecklacePanel), "_necklaceContainer", "Picture/Necklace"),
        (typeof(DollNecklacePanel), "_femaleLayers", "Picture/Necklace/FemaleNecklace"), (typeof(DollNecklacePanel), "_maleLayers", "Picture/Necklace/MaleNecklace"),
        (typeof(DollEyesPanel), "_femaleObjects", "Picture/Face/FemaleEyes"), (typeof(DollEyesPanel), "_maleObjects", "Picture/Face/MaleEyes"),
        (typeof(DollEyebrowsStylePanel), "_eyebrowsFemale", "Picture/Face/FemaleBrows"), (typeof(DollEyebrowsStylePanel), "_eyebrowsMale", "Picture/Face/MaleBrows"),
        (typeof(DollMouthPanel), "_femaleMouth", "Picture/Face/FemaleMouthLayers"), (typeof(DollMouthPanel), "_maleMouth", "Picture/Face/MaleMouthLayers"),
        (typeof(DollBeardsPanel), "_beardLayers", "Picture/Beard"),
        (typeof(DollEarringsPanel), "_earringsContainer", "Picture/Earrings"),
        (typeof(DollEarringsPanel), "_femaleContainer", "Picture/Earrings/FemaleEarrings"), (typeof(DollEarringsPanel), "_maleContainer", "Picture/Earrings/MaleEarrings"),
        (typeof(DollGlassesPanel), "_femaleLayers", "Picture/Glasses/FemaleGlasses"), (typeof(DollGlassesPanel), "_maleLayers", "Picture/Glasses/MaleGlasses"),
    };

    /// <summary>Layers drawn with a blend mode: the code switches their BlendModeEffect.</summary>
    static readonly Regex Blended = new Regex(@"(Outfit|Sweater)(Skin|Textures)|MultiplyTexture|Glasses(Multiply|Linearlight|Softlight)|NecklaceShadow|(Hairstyle|Beard)Skin|Hat(Multiply|Softlight)|^Softlight");

    /// <summary>
    /// Builds the scene in a fixed order that later steps rely on. The panels dictionary exists
    /// before any layer is wired to it. Layers and their containers are made before LayerGroups and
    /// the Get calls look them up again. Every explicit ScreenCapture field is set before the pass
    /// that fills only its still-empty fields. The blend-mode pass runs last because it scans every
    /// image made before it.
    /// </summary>
    static void BuildEdit()
    {
        // Camera, blur and the managers.
        GameObject camera = Go("Main Camera");
        camera.AddComponent<Camera>();
        // This blur sits on the main camera and goes to the manager as _superBlur. The background
        // blur gets a separate SuperBlurFast on the background panel's object.
        SuperBlurFast blur = camera.AddComponent<SuperBlurFast>();
        DollCreatorManager manager = Go("DollCreatorManager").AddComponent<DollCreatorManager>();
        ScreenCapture capture = Go("ScreenCapture").AddComponent<ScreenCapture>();
        MolesManager moles = Go("MolesManager").AddComponent<MolesManager>();
        BackgroundScaler scaler = Go("BackgroundScaler").AddComponent<BackgroundScaler>();

        // The live doll: background, picture with every layer, fun filter on top.
        Transform canvas = Go("Canvas").transform;
        Transform doll = Go("Doll", canvas).transform;
        // One background image serves three readers, all set further down: the background panel's
        // _backgroundImage, ScreenCapture's _currentBackground and the scaler's transform field.
        Image background = Add<Image>("Background", doll);
        background.gameObject.AddComponent<BackgroundInput>();
        // Place matches children by name, so every Layers path that starts with Picture reuses
        // this same child instead of making a second one.
        Transform picture = Place(doll, "Picture");
        ((RectTransform)picture).sizeDelta = new Vector2(1080, 1080);
        var panels = new Dictionary<Type, DollEditPanel>();
        Transform panelsRoot = Go("Panels", canvas).transform;
        // Each panel type gets one object named after its type without "Doll" (DollSkinPanel gives
        // SkinPanel). Every later step finds a panel through this dictionary keyed by type. A type
        // listed twice in EditPanels would replace the first one in the dictionary.
        foreach (var (type, name) in EditPanels) panels[type] = (DollEditPanel)Go(type.Name.Replace("Doll", ""), panelsRoot).AddComponent(type);
        // The colour panel stays out of the dictionary, so the category loop gives it no category
        // button. It still joins the shared loop below through Append.
        DollColorsPanel colors = Add<DollColorsPanel>("ColorsPanel", panelsRoot);
        // Each table entry expands into one image per pair. For example, the Body entry with
        // "_currentEyesWhite{Female,Male}" gives two images, EyesWhiteFemale and EyesWhiteMale.
        // Each one is wired to ScreenCapture and to the skin panel's matching field.
        foreach (var (path, type, captureField, field) in Layers)
            foreach (var (c, f) in Expand(captureField, field))
            {
                // The name is the capture field minus "_current" (_currentSkin gives Skin). When
                // there is no capture field it comes from the panel field (_softlightImage gives
                // SoftlightImage). The blend-mode pass at the end matches these names. The fun
                // filter's empty path makes Place return the doll itself.
                Image image = Add<Image>(c?.Substring("_current".Length) ?? Capital(f), Place(doll, path));
                if (c != null) Wire(capture, c, image.gameObject);
                // Entries with a null panel type also have a null panel field, so the dictionary
                // is read only when f is set. A lookup with a null key would throw.
                if (f != null) Wire(panels[type], f, image.gameObject);
            }
        // These paths name containers the layer loop already made, so Place returns those objects
        // rather than new ones. Wire then stores the object, its transform or a component, as each
        // field's type requires.
        foreach (var (type, field, path) in LayerGroups) Wire(panels[type], field, Place(doll, path).gameObject);
        // This reads back the female eye-whites image wired in the layer loop, so it must come
        // after that loop. The skin panel's _characterEyesWhites starts out on the female image.
        Set(panels[typeof(DollSkinPanel)], "_characterEyesWhites", Get<Image>(panels[typeof(DollSkinPanel)], "_eyesWhiteFemale"));
        // The mole frame matches the 1080 by 1080 picture and fills several roles: the moles
        // panel's _moleMask, the manager's container and frame, and the _frameTransform of both
        // position draggers in the mole editor.
        Image molesFrame = Add<Image>("Moles", picture);
        ((RectTransform)molesFrame.transform).sizeDelta = new Vector2(1080, 1080);
        // MolesOverlay later holds the position tab's _draggingCircle.
        Transform molesOverlay = Place(picture, "MolesOverlay");
        Set(panels[typeof(DollMolesPanel)], "_moleMask", molesFrame);
        Set(moles, "_molesContainer", molesFrame.transform);
        Set(moles, "_frame", molesFrame.transform);
        Set(moles, "_molesOverlay", molesOverlay);
        Set(panels[typeof(DollBackgroundPanel)], "_backgroundImage", background);
        Set(capture, "_currentBackground", background);
        Set(scaler, "_backgroundImage", background.transform);
        // Place finds the child named FunFilter, or makes it if absent. It is then moved after the
        // background and the picture among the doll's children, so the UI draws it over them.
        Place(doll, "FunFilter").SetAsLastSibling();

        // The bottom editor: category bar, colour button, the shared scroll rows, the colour views.
        Transform editor = Go("Editor", canvas).transform;
        Transform categories = Go("Categories", editor).transform;
        // The colour button is reused widely: each panel gets it as _colorButton, the colour panel
        // as _categoryButton, and the manager as _colorButton.
        Button colorButton = Button("ColorButton", editor, colors, "InitializeColorPanel", "Color");
        Image colorIcon = colorButton.gameObject.AddComponent<Image>();
        GameObject blurIcon = Go("BlurIcon", colorButton, false);
        GameObject colorText = Go("ColorText", editor, false);
        Text colorTextText = Label(colorText.transform, "Pick a Color");
        Transform normal = Go("NormalPanel", editor).transform;
        Transform oneColorView = Go("OneColorView", normal).transform;
        ScrollRect scrollView = Add<ScrollRect>("ScrollView", oneColorView);
        VerticalLayoutGroup content = Add<VerticalLayoutGroup>("Content", scrollView);
        // These two rows are the one item area every panel fills. The shared loop below hands them
        // to each panel as _viewportContentTransformOne and _viewportContentTransformTwo.
        Transform rowOne = Add<HorizontalLayoutGroup>("RowOne", content).transform, rowTwo = Add<HorizontalLayoutGroup>("RowTwo", content).transform;
        ScrollingSystem scrolling = Add<ScrollingSystem>("Scrolling", oneColorView);
        Set(scrolling, "_scrollRect", scrollView);
        // Both arrow objects are read back from the scrolling system later for the moles panel.
        // Because of that, these Set calls must run first.
        Set(scrolling, "_buttonBack", Button("ArrowBack", oneColorView, scrolling, "Back", "<").gameObject);
        Set(scrolling, "_buttonNext", Button("ArrowNext", oneColorView, scrolling, "Next", ">").gameObject);
        Transform dualView = Go("DualColorView", normal, false).transform;
        // This builds the same field set for Top and Bottom, for example _dualTop,
        // _dualTopContentLayout, _dualTopScrollRect, _dualTopScrolling and _dualTopButtonPrefab.
        // Each dual row scrolls on its own ScrollingSystem, apart from the shared one.
        foreach (string row in new[] { "Top", "Bottom" })
        {
            ScrollRect rect = Add<ScrollRect>("Dual" + row, dualView);
            HorizontalLayoutGroup layout = Add<HorizontalLayoutGroup>("Dual" + row + "Row", rect);
            ScrollingSystem rowScrolling = rect.gameObject.AddComponent<ScrollingSystem>();
            Set(rowScrolling, "_scrollRect", rect);
            Set(colors, "_dual" + row, layout.transform);
            Set(colors, "_dual" + row + "ContentLayout", layout);
            Set(colors, "_dual" + row + "ScrollRect", rect);
            Set(colors, "_dual" + row + "Scrolling", rowScrolling);
            // The lambda captures the loop variable. A foreach variable is fresh on each pass, so
            // the factory builds TopColorButton for the top row and BottomColorButton for the
            // bottom row, whenever it runs.
            Set(colors, "_dual" + row + "ButtonPrefab", EngineHost.Prefab(() => ItemButton<DollButtonBox>(row + "ColorButton")));
        }
        Transform frecklesPanel = Go("FrecklesTransparencyPanel", normal, false).transform;
        FrecklesTransparencyDragger frecklesDragger = Add<FrecklesTransparencyDragger>("FrecklesDragger", Go("TransparencyLine", frecklesPanel).transform);
        Transform blurPanel = Go("BackgroundBlurPanel", normal, false).transform;
        Slider blurSlider = Add<Slider>("BlurSlider", blurPanel);
        // With the slider's default minimum of 0 and whole numbers only, the blur has five steps,
        // 0 to 4. BackgroundBlur reads this slider through _blurSlider.
        blurSlider.maxValue = 4;
        blurSlider.wholeNumbers = true;
        ((RectTransform)blurSlider.transform).sizeDelta = new Vector2(600, 40);
        Set(panels[typeof(DollFrecklesPanel)], "_frecklesTransparencyDragger", frecklesDragger.gameObject);
        Set(colors, "_categoriesRow", categories.gameObject);
        Set(colors, "_colorText", colorText);
        Set(colors, "_colorTextText", colorTextText);
        Set(colors, "_buttonsScrollView", scrollView.gameObject);
        Set(colors, "_frecklesTransparencyPanel", frecklesPanel.gameObject);
        Set(colors, "_backgroundBlurPanel", blurPanel.gameObject);
        Set(colors, "_colorIconImage", colorIcon);
        Set(colors, "_oneColorView", oneColorView.gameObject);
        Set(colors, "_dualColorView", dualView.gameObject);
        Set(colors, "_categoryButton", colorButton);
        Set(colors, "_categoryImage", colorIcon);

        // What every panel shares, and each panel's button in the category bar.
        GameObject itemButton = EngineHost.Prefab(() => ItemButton<DollButtonBox>("ItemButton"));
        Set(panels[typeof(DollMouthPanel)], "_detailMouthButton", EngineHost.Prefab(() => ItemButton<DollMouthButton>("MouthButton")));
        // Append<DollEditPanel> adds the colour panel to the sixteen feature panels. All seventeen
        // then share one scroll view, both rows, one scrolling system, the colour button and the
        // item prefab.
        foreach (DollEditPanel panel in panels.Values.Append<DollEditPanel>(colors))
        {
            Set(panel, "_viewportContentTransformOne", rowOne);
            Set(panel, "_viewportContentTransformTwo", rowTwo);
            Set(panel, "_scrollView", scrollView);
            Set(panel, "_scrolling", scrolling);
            Set(panel, "_colorButton", colorButton.gameObject);
            Set(panel, "_buttonPrefab", itemButton);
        }
        // This loop walks EditPanels again rather than the dictionary, so the category buttons
        // follow the table's order. Each button is named from the tap name plus "Category" (Beards
        // gives BeardsCategory), and the manager looks that name up further down.
        foreach (var (type, name) in EditPanels)
        {
            Button category = Button(name + "Category", categories, panels[type], "Initialize", name);
            Set(panels[type], "_categoryButton", category);
            Set(panels[type], "_categoryImage", Add<Image>("Icon", category));
        }

        // The mole editor, shown instead of the normal rows while the moles panel is open.
        DollMolesPanel molesPanel = (DollMolesPanel)panels[typeof(DollMolesPanel)];
        Transform molesEditor = Go("MolesEditor", editor, false).transform;
        Transform tabs = Go("MoleTabs", molesEditor).transform;
        Transform titleBar = Go("MoleTitleBar", molesEditor).transform;
        Text title = Label(titleBar, "", "Title");
        // The title bar's back button calls the manager's GoToBackPanel. Every tab's _backPanel is
        // then set to the quantity tab.
        Button("BackButton", titleBar, moles, "GoToBackPanel", "Back");
        var molePanels = new List<MolesPanel>();
        // The order of this list fixes the indices used below: 0 Quantity, 1 Position, 2 Rotation,
        // 3 Scale, 4 Transparency, 5 Delete.
        foreach (Type type in new[] { typeof(MolesQuantityPanel), typeof(MolesPositionPanel), typeof(MolesRotationPanel), typeof(MolesScalePanel), typeof(MolesTransparencyPanel), typeof(MolesDeletePanel) })
        {
            // For example, MolesRotationPanel gives Rotation, which names the tab, its panel
            // object and the title string.
            string name = type.Name.Replace("Moles", "").Replace("Panel", "");
            MolesPanel tab = (MolesPanel)Go(name + "Tab", tabs).AddComponent(type);
            tab.gameObject.AddComponent<Button>().onClick.AddPersistentListener(tab, "SelectPanelClicked");
            Set(tab, "_buttonImage", tab.gameObject.AddComponent<Image>());
            Label(tab, name);
            // Content reads this panel object back, so each tab's controls are placed inside that
            // tab's own panel.
            Set(tab, "_panel", Go(name + "Panel", molesEditor, false));
            Set(tab, "_titleBar", titleBar.gameObject);
            Set(tab, "_titleText", title);
            Set(tab, "_titleString", name);
            Set(tab, "_molesManager", moles);
            molePanels.Add(tab);
        }
        var quantity = (MolesQuantityPanel)molePanels[0];
        // Every tab's back panel is the quantity tab, the quantity tab itself included.
        foreach (MolesPanel tab in molePanels) Set(tab, "_backPanel", quantity);
        // Content(i) returns the transform of tab i's _panel object; for example, Content(2) is
        // the RotationPanel object.
        Transform Content(int i) => Get<GameObject>(molePanels[i], "_panel").transform;
        Button("AddMoleButton", Content(0), quantity, "CreateMole", "Add a mole");
        Set(quantity, "_moleButtonsContainer", Go("MoleButtons", Content(0)).transform);
        Set(quantity, "_moleButtonPrefab", EngineHost.Prefab(MoleButton));
        Set(molePanels[1], "_draggingCircle", Go("DraggingCircle", molesOverlay, false));
        // Vertical becomes enum value 0 and horizontal becomes 1. Each axis gets its own line and
        // dragger in the position panel, and both draggers are given the mole frame.
        foreach (string axis in new[] { "vertical", "horizontal" })
        {
            Transform line = Go(Capital(axis) + "Line", Content(1)).transform;
            DraggablePosition handle = Add<DraggablePosition>(Capital(axis) + "Dragger", Content(1));
            SetEnum(handle, "_type", axis == "vertical" ? 0 : 1);
            Set(handle, "_frameTransform", molesFrame.transform);
            Set(handle, "_lineTransform", line);
        }
        RotationDragger rotation = Add<RotationDragger>("RotationDragger", Content(2));
        Set(rotation, "_circle", Go("RotationCircle", Content(2)).transform);
        Set(rotation, "_line", Go("RotationLine", Content(2)).transform);
        Set(rotation, "_rotationText", Label(Content(2), "0", "RotationText"));
        // Scale becomes enum value 0 and Stretch becomes 1. The scale tab keeps both draggers as
        // _draggerScale and _draggerStretch.
        foreach (string kind in new[] { "Scale", "Stretch" })
        {
            ScaleDragger dragger = Add<ScaleDragger>(kind + "Dragger", Go(kind + "Line", Content(3)).transform);
            SetEnum(dragger, "_scaleType", kind == "Scale" ? 0 : 1);
            Set(molePanels[3], "_dragger" + kind, dragger);
        }
        Add<TransparencyDragger>("TransparencyDragger", Go("TransparencyLine", Content(4)).transform);
        Button("DeleteMoleButton", Content(5), moles, "DeleteMole", "Delete");
        Set(moles, "_molesPanel", molesPanel);
        Set(moles, "_defaultPanel", quantity);
        Set(moles, "_positionPanel", molePanels[1]);
        Set(moles, "_molePanels", molePanels.ToArray());
        // A single prefab object is made once and handed to both the manager and ScreenCapture, so
        // both refer to the same mole template.
        GameObject molePrefab = EngineHost.Prefab(Mole);
        Set(moles, "_molesPrefab", molePrefab);
        Set(capture, "_molesPrefab", molePrefab);
        Set(moles, "_selectionOutlinePrefab", EngineHost.Prefab(() => Go("MoleOutline").AddComponent<MoleDragger>().gameObject));
        // The moles panel gets both editor areas plus the arrows read back from the scrolling
        // system. This depends on _buttonBack and _buttonNext having been set above.
        Set(molesPanel, "_normalPanel", normal.gameObject);
        Set(molesPanel, "_molesPanel", molesEditor.gameObject);
        Set(molesPanel, "_arrowLeft", Get<GameObject>(scrolling, "_buttonBack"));
        Set(molesPanel, "_arrowRight", Get<GameObject>(scrolling, "_buttonNext"));

        // Tools over the doll, the top bar, popups and tutorials.
        DollBackgroundPanel backgroundPanel = (DollBackgroundPanel)panels[typeof(DollBackgroundPanel)];
        DollNecklacePanel necklacePanel = (DollNecklacePanel)panels[typeof(DollNecklacePanel)];
        Transform tools = Go("Tools", canvas).transform;
        Set(backgroundPanel, "_toolsOverlayTransform", tools);
        Set(backgroundPanel, "_rotateButton", Button("RotateButton", tools, backgroundPanel, "RotateBackground", "Rotate").gameObject);
        // The rotate button is read back right after being stored and set inactive. The necklace
        // position button below starts inactive the same way.
        Get<GameObject>(backgroundPanel, "_rotateButton").SetActive(false);
        Button necklacePosition = Button("NecklacePositionButton", tools, necklacePanel, "TogglePosition", "Above/Below");
        necklacePosition.gameObject.SetActive(false);
        Set(necklacePanel, "_positionButtonObject", necklacePosition.gameObject);
        Set(necklacePanel, "_positionButtonImage", necklacePosition.gameObject.AddComponent<Image>());
        Set(backgroundPanel, "_blurButtonIcon", blurIcon);
        Set(backgroundPanel, "_content", content);
        Set(panels[typeof(DollFunFilterPanel)], "_content", content);
        Set(backgroundPanel, "_customBackgroundButton", EngineHost.Prefab(CustomBackground));
        // BackgroundBlur gets its own SuperBlurFast on the background panel's object. This is a
        // different instance from the camera's blur that goes to the manager.
        BackgroundBlur backgroundBlur = backgroundPanel.gameObject.AddComponent<BackgroundBlur>();
        Set(backgroundBlur, "_blurSlider", blurSlider);
        Set(backgroundBlur, "_superBlur", backgroundPanel.gameObject.AddComponent<SuperBlur.SuperBlurFast>());

        Transform topBar = Go("TopBar", canvas).transform;
        Button("HomeButton", topBar, manager, "OpenHomePopup", "Home");
        Button save = Button("SaveButton", topBar, manager, "OpenSavePanel", "Save");
        Set(manager, "_dollSaveImage", save.gameObject.AddComponent<Image>());

        Transform popups = Go("Popups", canvas).transform;
        Transform overlay = Go("Overlay", popups, false).transform;
        Transform popupsScreen = Go("PopupsScreen", overlay, false).transform;
        Transform home = Go("HomePopup", popupsScreen, false).transform;
        Label(home, "Leave the editor?");
        Button("ExitButton", home, manager, "ExitCreator", "Exit");
        // The home popup's save button calls the same OpenSavePanel as the top bar's save button.
        Button("SaveAndExitButton", home, manager, "OpenSavePanel", "Save");
        Button("CloseHomeButton", home, manager, "ClosePopups", "Close");
        Transform nameInput = Go("SaveInputPanel", popupsScreen, false).transform;
        Label(nameInput, "Name your doll");
        InputField nameField = Add<InputField>("NameField", nameInput);
        Button("CloseSaveButton", nameInput, manager, "ClosePopups", "Close");
        Transform fullTutorial = Go("FullTutorial", popups, false).transform;
        Image swipe = Add<Image>("SwipeImage", fullTutorial);
        Button("CloseTutorialButton", fullTutorial, manager, "EndFullTutorial", "OK");
        Transform colorTutorial = Go("ColorTutorial", popups, false).transform;
        Label(colorTutorial, "Tap here to change colors");
        Button("CloseColorTutorialButton", colorTutorial, manager, "EndColorTutorial", "OK");
        Transform backgroundTutorial = Go("BackgroundTutorial", popups, false).transform;
        Label(backgroundTutorial, "Drag and pinch to fit your background");
        Button("CloseBackgroundTutorialButton", backgroundTutorial, backgroundPanel, "CloseCustomBackgroundTutorial", "OK");
        Transform choice = Go("ChoiceModal", popups, false).transform;
        Button("GalleryButton", choice, backgroundPanel, "OpenGallery", "Gallery");
        Button("CameraButton", choice, backgroundPanel, "OpenCamera", "Camera");
        Set(backgroundPanel, "_modalBackButton", Button("CloseChoiceButton", choice, backgroundPanel, "CloseChoice", "Close").gameObject);
        Set(backgroundPanel, "_choiceModalPanel", choice.gameObject);
        Set(backgroundPanel, "_customBackgroundTutorialCanvas", backgroundTutorial.gameObject);

        Set(manager, "_overlayCanvas", overlay.gameObject);
        Set(manager, "_popupsScreen", popupsScreen.gameObject);
        Set(manager, "_homePopup", home.gameObject);
        Set(manager, "_saveInputPanel", nameInput.gameObject);
        Set(manager, "_saveInputField", nameField);
        // The text component is created and assigned first, so the manager's _nameInput receives
        // the same Text the input field uses.
        nameField.textComponent = Label(nameField, "", "NameText");
        Set(manager, "_nameInput", nameField.textComponent);
        Set(manager, "_fullTutorialScreen", fullTutorial.gameObject);
        Set(manager, "_swipeTutorialImage", swipe);
        Set(manager, "_colorTutorialScreen", colorTutorial.gameObject);
        Set(manager, "_superBlur", blur);
        Set(manager, "_colorButton", colorButton.gameObject);
        // Place returns the child named BeardsCategory, which the category loop built from the
        // "Beards" entry. If no child has that name, Place quietly makes an empty one instead of
        // failing.
        Set(manager, "_beardsButton", Place(categories, "BeardsCategory").gameObject);

        // Data: the doll being edited, templates and fallbacks.
        var current = (DollScriptableObject)RuntimeHelpers.GetUninitializedObject(typeof(DollScriptableObject));
        current.name = "CurrentDoll";
        Set(current, "_moles", new Mole[0]);
        Set(manager, "_currentDoll", current);
        // Resources.Load returns null when the asset is absent, and such a null is stored as is.
        Set(manager, "_defaultDollFemale", Resources.Load<DollScriptableObject>("Templates/template_female"));
        Set(manager, "_defaultDollMale", Resources.Load<DollScriptableObject>("Templates/template_male"));
        OutfitColorScriptableObject emptyColor = Resources.Load<OutfitColorScriptableObject>("OutfitsColors/outcol_empty");
        // The outfit and sweater panels get the same setup, one tuple each. The fallback asset
        // fills both _defaultOutfitFemale and _emptyOutfit; for example, the sweater panel gets
        // Sweaters/sweater_none for both.
        foreach (var (type, folder, fallback) in new[] { (typeof(DollOutfitPanel), "Outfits", "Outfits/outfit_01"), (typeof(DollSweaterPanel), "Sweaters", "Sweaters/sweater_none") })
        {
            Set(panels[type], "_resourcesFolder", folder);
            Set(panels[type], "_colorResourcesFolder", "OutfitsColors");
            Set(panels[type], "_defaultOutfitFemale", Resources.Load<OutfitScriptableObject>(fallback));
            Set(panels[type], "_emptyOutfit", Resources.Load<OutfitScriptableObject>(fallback));
            Set(panels[type], "_emptyOutfitColor", emptyColor);
        }
        Set(panels[typeof(DollHairstylePanel)], "_emptyHatColor", emptyColor);
        Set(panels[typeof(DollBeardsPanel)], "_defaultBeard", Resources.Load<BeardScriptableObject>("Beards/beard_none"));
        Set(panels[typeof(DollBeardsPanel)], "_defaultBeardColor", Resources.Load<HairstyleColorScriptableObject>("HairstylesColors/haircol_01"));

        // ScreenCapture's own copy: a hidden canvas with every screenshot layer, and its camera.
        Transform shotCanvas = Go("ScreenshotCanvas", capture, false).transform;
        Transform shot = Go("ScreenshotPicture", shotCanvas).transform;
        GameObject renderCamera = Go("RenderCamera", capture, false);
        renderCamera.AddComponent<Camera>();
        Set(capture, "_screenCanvasObject", shotCanvas.gameObject);
        Set(capture, "_renderCameraObject", renderCamera);
        Set(capture, "_creatorManager", manager);
        Set(capture, "_pictureTransform", shot);
        Set(necklacePanel, "_screenshotNecklaceContainer", Go("ScreenshotNecklace", shot).transform);
        // Hair gives _hairTransform, Glasses gives _glassesTransform and Earrings gives
        // _earringsContainer, on the objects ScreenshotHair, ScreenshotGlasses and
        // ScreenshotEarrings. The fill loop below places grouped layers under these same objects,
        // found by name.
        foreach (string part in new[] { "Hair", "Glasses", "Earrings" }) Set(capture, "_" + part.ToLower() + (part == "Earrings" ? "Container" : "Transform"), Go("Screenshot" + part, shot).transform);
        Set(capture, "_molesMask", Add<Image>("ScreenshotMoles", shot).transform);
        // This gives every remaining ScreenCapture layer field its own image under the screenshot
        // picture. Fields the layer loop already wired to live doll images are not null, so they
        // are skipped and keep pointing at the live doll.
        foreach (FieldInfo f in typeof(ScreenCapture).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
        {
            // Only serialized fields of type Image, Mask or GameObject that are still null get
            // filled. A field set earlier, such as _molesMask or _pictureTransform, keeps its
            // value.
            if (!f.IsDefined(typeof(SerializeField)) || f.GetValue(capture) != null || !(f.FieldType == typeof(Image) || f.FieldType == typeof(Mask) || f.FieldType == typeof(GameObject))) continue;
            // The first listed word found in the field name picks the group; a name containing
            // none of them has no group.
            string group = new[] { "Hairstyle", "Hat", "EarsMask", "Necklace", "Earrings", "Glasses", "FunFilter" }.FirstOrDefault(f.Name.Contains);
            // The outfit layers sit in their gender's group, whose sibling order ResetOrder and ReorderOutfit set.
            string outfit = Regex.Match(f.Name, @"^_screenshot(Primary|Secondary)Outfit\w+?(Female|Male)$").Groups[2].Value;
            // Outfit layers go to ScreenshotOutfitLayersFemale or ScreenshotOutfitLayersMale by
            // the name's ending. Hairstyle, Hat and EarsMask share ScreenshotHair, FunFilter goes
            // to ScreenshotFilter, and other groups go to Screenshot plus the group name.
            // Ungrouped fields sit directly under the picture. When the outfit pattern fails,
            // Groups[2].Value is empty, which sends the field down the other branches.
            Transform parent = outfit != "" ? Place(shot, "ScreenshotOutfitLayers" + outfit) : group == null ? shot : group == "FunFilter" ? Place(shot, "ScreenshotFilter")
                : Place(shot, "Screenshot" + (group == "Hat" || group == "EarsMask" || group == "Hairstyle" ? "Hair" : group));
            // A field named _screenshotPrimaryOutfitSkinFemale would give an image named
            // ScreenshotPrimaryOutfitSkinFemale. Wire then stores the object, its transform or its
            // component, whichever the field's type asks for.
            GameObject go = Add<Image>(Capital(f.Name), parent).gameObject;
            Wire(capture, f.Name, go);
        }

        // Blend modes and masks on the layers whose code reads them.
        foreach (Transform layer in Tree(doll).Concat(Tree(shot)))
            if (layer.GetComponent<Image>() != null && Blended.IsMatch(layer.name.Replace("Screenshot", ""))) layer.gameObject.AddComponent<BlendModeEffect>();
    }

    /// <summary>Sets a field to the object, or to its component or transform, by the field's type.</summary>
    static void Wire(object target, string field, GameObject go)
    {
        // FieldType searches the whole class chain, so a field declared on a panel's base class is
        // found too.
        Type type = FieldType(target.GetType(), field);
        // A GameObject field gets the object, and any Transform-typed field, RectTransform
        // included, gets its transform. Any other type gets the component already on the object or
        // a newly added one, so an Image field wired to an image's object reuses that Image. The
        // cast to object gives the conditional a common type.
        Set(target, field, type == typeof(GameObject) ? go : typeof(Transform).IsAssignableFrom(type) ? go.transform : (object)(go.GetComponent(type) ?? go.AddComponent(type)));
    }

    static Type FieldType(Type type, string field)
    {
        // Each level is searched with DeclaredOnly, because a private field of a base class is not
        // returned when searching from a derived type. The nearest declaration wins.
        for (Type t = type; t != null; t = t.BaseType)
            if (t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo f) return f.FieldType;
        // A name found at no level stops the build and reports the starting type. A typo in the
        // tables therefore fails at once instead of leaving a field unset.
        throw new MissingFieldException(type.Name, field);
    }

    /// <summary>
    /// Enum.ToObject turns the number into a value of the field's own enum type, found through
    /// FieldType, so callers pass 0 or 1 without naming the enum.
    /// </summary>
    static void SetEnum(object target, string field, int value) => Set(target, field, Enum.ToObject(FieldType(target.GetType(), field), value));

    /// <summary>The child at a path ("Picture/Face"), made if missing.</summary>
    static Transform Place(Transform root, string path)
    {
        // With RemoveEmptyEntries, an empty path returns root itself and doubled slashes are
        // ignored. Each part is matched by exact name among the current level's children, with the
        // first match winning. A part with no match is created before the walk goes down to it.
        foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            root = Enumerable.Range(0, root.childCount).Select(root.GetChild).FirstOrDefault(c => c.name == part) ?? Go(part, root).transform;
        return root;
    }

    /// <summary>
    /// This lists a transform and all its descendants depth first, each parent before its children,
    /// and the root first of all.
    /// </summary>
    static IEnumerable<Transform> Tree(Transform t) => new[] { t }.Concat(Enumerable.Range(0, t.childCount).SelectMany(i => Tree(t.GetChild(i))));

    /// <summary>
    /// This drops every leading underscore and upper-cases the first remaining letter:
    /// _softlightImage gives SoftlightImage. An empty or all-underscore name throws at s[0].
    /// </summary>
    static string Capital(string field) { string s = field.TrimStart('_'); return char.ToUpperInvariant(s[0]) + s.Substring(1); }

    /// <summary>"_a{X,Y}" with "_b{x,y}" gives (_aX, _bX), (_aY, _bY); either side may be null.</summary>
    static IEnumerable<(string, string)> Expand(string a, string b)
    {
        // Each call finds only the first brace group on each side; later groups are expanded by
        // the recursion.
        Match ma = a == null ? null : Regex.Match(a, @"\{([^}]*)\}"), mb = b == null ? null : Regex.Match(b, @"\{([^}]*)\}");
        Match m = ma ?? mb;
        // The side whose match decides is a whenever a is given, and b only when a is null. Once
        // that side has no group left, the pair is returned unchanged.
        if (!m.Success) { yield return (a, b); yield break; }
        // Splitting keeps empty entries, so "{,Shadow}" gives an empty choice and a Shadow choice.
        // Thus _currentNecklace{,Shadow}Female pairs _currentNecklaceFemale with
        // _necklaceImageFemale and _currentNecklaceShadowFemale with _necklaceShadowImageFemale.
        string[] va = ma?.Groups[1].Value.Split(','), vb = mb?.Groups[1].Value.Split(',');
        // The count comes from a's list, or from b's when a is null, and vb[i] is read with the
        // same index. Both lists must therefore share length and order, and a shorter b list
        // throws IndexOutOfRangeException. Two groups multiply: the female outfit entry gives 2 ×
        // 9 = 18 pairs.
        for (int i = 0; i < (va ?? vb).Length; i++)
            foreach (var pair in Expand(a?.Remove(ma.Index, ma.Length).Insert(ma.Index, va[i]), b?.Remove(mb.Index, mb.Length).Insert(mb.Index, vb[i])))
                yield return pair;
    }

    /// <summary>A panel's item button: the box, its selectable button with the picture, shadow, check and premium icon.</summary>
    static GameObject ItemButton<T>(string name) where T : DollButtonBox
    {
        // The box holds a child Button object that carries the DollEditButton, the animator script
        // and its Animator. The shadow and check belong to the box. They are read back with Get
        // and handed to the animator, so box and animator hold the same objects.
        T box = Go(name).AddComponent<T>();
        GameObject button = Go("Button", box);
        button.AddComponent<DollEditButton>();
        DollButtonAnimator animator = button.AddComponent<DollButtonAnimator>();
        Set(animator, "_animator", button.AddComponent<Animator>());
        Set(box, "_button", button);
        Set(box, "_buttonImage", button.AddComponent<Image>());
        Set(box, "_shadow", Add<Image>("Shadow", box).gameObject);
        Set(box, "_check", Go("Check", box, false));
        Set(box, "_premiumIcon", Go("PremiumIcon", box, false));
        Set(animator, "_shadow", Get<GameObject>(box, "_shadow"));
        Set(animator, "_check", Get<GameObject>(box, "_check"));
        // Only the mouth button gets the six part images under its Button child, stored as _black,
        // _main, _shadows, _highlights, _outlines and _darker.
        if (box is DollMouthButton)
            foreach (string part in new[] { "Black", "Main", "Shadows", "Highlights", "Outlines", "Darker" }) Set(box, "_" + part.ToLower(), Add<Image>(part, button.transform));
        return box.gameObject;
    }

    /// <summary>The first button of the background row: opens the gallery-or-camera choice.</summary>
    static GameObject CustomBackground()
    {
        // The background panel receives this factory's prefab as _customBackgroundButton.
        CustomBackgroundButton custom = Go("CustomBackgroundButton").AddComponent<CustomBackgroundButton>();
        Add<Image>("Icon", custom);
        custom.gameObject.AddComponent<Button>().onClick.AddPersistentListener(custom, "OpenChoice");
        Label(custom, "Your photo");
        return custom.gameObject;
    }

    /// <summary>A mole: the mole picture, and over it the dark mask.</summary>
    static GameObject Mole()
    {
        // A prefab built from this factory is passed to the manager and to ScreenCapture as their
        // _molesPrefab.
        MolesController mole = Go("Mole").AddComponent<MolesController>();
        Add<Image>("MoleDark", Add<Image>("MoleImage", mole));
        return mole.gameObject;
    }

    /// <summary>One mole in the quantity panel's list.</summary>
    static GameObject MoleButton()
    {
        // The quantity panel receives this factory's prefab as _moleButtonPrefab. Each mole button
        // stores its own Animator and check, as the item buttons do.
        MolesButton button = Go("MoleButton").AddComponent<MolesButton>();
        button.gameObject.AddComponent<Button>().onClick.AddPersistentListener(button, "SelectMole");
        Set(button, "_animator", button.gameObject.AddComponent<Animator>());
        Set(button, "_check", Go("Check", button, false));
        Label(button, "Mole");
        return button.gameObject;
    }
}
