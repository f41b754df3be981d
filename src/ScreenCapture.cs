/*
 * Renders a still picture of the doll being edited. The coroutine copies sprite, colour and on/off
 * state from each live creator layer (the _current fields) onto a matching layer on a separate
 * screen canvas (the _screenshot fields). It then waits a few frames, reads 1080×1080 pixels from
 * a render texture, saves them as a PNG and hands the file path to the creator manager. A gender
 * switch first shows the Female or Male layer groups and points shared alias fields at them, so
 * the shared copy code after the switch must run after it. FixEarrings and GenerateMoles make
 * their changes just before the final wait and read.
 */
using System.Collections;
using System.Collections.Generic;
using BlendModes;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
/// <summary>
/// Being a MonoBehaviour lets the class run the capture as a coroutine on itself. Every layer it
/// touches comes from an Inspector-assigned field. An unassigned one throws partway through a
/// capture, after some layers have already been copied and while others still show the previous
/// picture's state.
/// </summary>
public class ScreenCapture : MonoBehaviour
{
    [SerializeField] GameObject _referenceObject;
    [SerializeField] GameObject _buttonsObject;
    /// <summary>
    /// Receives the saved picture's path at the end of each capture. Doll data such as gender,
    /// moles, hairstyle and background settings is read through DollCreatorManager.Instance, not
    /// through this reference.
    /// </summary>
    [SerializeField] DollCreatorManager _creatorManager;
    /// <summary>
    /// This object and the render camera object are activated at the start of every capture, so the
    /// screenshot layers get drawn into the render texture. This class only ever activates them and
    /// never deactivates them.
    /// </summary>
    [SerializeField] GameObject _screenCanvasObject;
    [SerializeField] GameObject _renderCameraObject;
    /// <summary>
    /// Its active state is set on every capture from DollifyManager.Instance.Premium: hidden when
    /// the flag is true, shown otherwise. It therefore appears in the saved PNG whenever it is part
    /// of what the render camera sees.
    /// </summary>
    [SerializeField] GameObject _watermark;
    /// <summary>
    /// Its sprite is not copied from a live layer. The gender switch assigns it _maskSpriteFemale
    /// or _maskSpriteMale directly, so the two sprite fields below must both be set.
    /// </summary>
    [SerializeField] Image _skinMask;
    [SerializeField] Sprite _maskSpriteFemale;
    [SerializeField] Sprite _maskSpriteMale;

    GameObject _characterPictureObject;
    /// <summary>
    /// A new 1080×1080 RGB24 texture is created here for each capture and destroyed right after PNG
    /// encoding. Between captures the field refers to a destroyed texture and is not read.
    /// </summary>
    Texture2D _screenshot;

    // Render Texture of the Character Picture
    [SerializeField] RenderTexture _renderTextureToRecord;

    //Current Components
    [SerializeField] Image _currentBackground;
    /// <summary>
    /// Unserialized Image fields like this one are aliases. The gender switch in
    /// TakeScreenshotCoroutine points each one at its Female or Male serialized counterpart, and
    /// the shared code after the switch reads only the alias. For example, for a male doll
    /// _currentEyesWhite refers to _currentEyesWhiteMale.
    /// </summary>
    Image _currentEyesWhite;
    [SerializeField] Image _currentEyesWhiteFemale;
    [SerializeField] Image _currentEyesWhiteMale;
    Image _currentEyesPupils;
    Image _currentEyesBase;
    Image _currentEyesHighlights;
    Image _currentEyesOutline;
    Image _currentEyesShadows;
    Image _currentEyesReflection;
    Image _currentEyesSpeculars;
    [SerializeField] Image _currentEyesPupilsFemale;
    [SerializeField] Image _currentEyesBaseFemale;
    [SerializeField] Image _currentEyesHighlightsFemale;
    [SerializeField] Image _currentEyesOutlineFemale;
    [SerializeField] Image _currentEyesShadowsFemale;
    [SerializeField] Image _currentEyesReflectionFemale;
    [SerializeField] Image _currentEyesSpecularsFemale;
    [SerializeField] Image _currentEyesPupilsMale;
    [SerializeField] Image _currentEyesBaseMale;
    [SerializeField] Image _currentEyesHighlightsMale;
    [SerializeField] Image _currentEyesOutlineMale;
    [SerializeField] Image _currentEyesShadowsMale;
    [SerializeField] Image _currentEyesReflectionMale;
    [SerializeField] Image _currentEyesSpecularsMale;
    [SerializeField] Image _currentEyelashesFemale;
    [SerializeField] Image _currentEyelashesMale;
    /// <summary>
    /// After the switch, this alias decides the screenshot eyelashes. They stay hidden when the
    /// alias's sprite is null or its Image is disabled; otherwise the sprite is copied and the
    /// target is enabled.
    /// </summary>
    Image _currentEyelashes;
    [SerializeField] Image _currentSkin;
    [SerializeField] Image _currentEarringsMaleR;
    [SerializeField] Image _currentEarringsMaleL;
    [SerializeField] Image _currentEarringsFemaleR;
    [SerializeField] Image _currentEarringsFemaleL;
    Image _currentEarringsR;
    Image _currentEarringsL;
    [SerializeField] Image _currentEyebrowsHairsMale;
    [SerializeField] Image _currentEyebrowsHairsHighlightMale;
    [SerializeField] Image _currentEyebrowsHairsShadowMale;
    [SerializeField] Image _currentEyebrowsShapeMale;
    [SerializeField] Image _currentEyebrowsShapeHighlightMale;
    [SerializeField] Image _currentEyebrowsShapeShadowMale;
    [SerializeField] Image _currentEyebrowsHairsFemale;
    [SerializeField] Image _currentEyebrowsHairsHighlightFemale;
    [SerializeField] Image _currentEyebrowsHairsShadowFemale;
    [SerializeField] Image _currentEyebrowsShapeFemale;
    [SerializeField] Image _currentEyebrowsShapeHighlightFemale;
    [SerializeField] Image _currentEyebrowsShapeShadowFemale;
    Image _currentEyebrowsHairs;
    Image _currentEyebrowsHairsHighlight;
    Image _currentEyebrowsHairsShadow;
    Image _currentEyebrowsShape;
    Image _currentEyebrowsShapeHighlight;
    Image _currentEyebrowsShapeShadow;
    /// <summary>
    /// This field and the five after it have no gender variant. For both genders their sprite and
    /// colour are copied one to one onto the matching screenshot images, with no enabled-state
    /// mirroring.
    /// </summary>
    [SerializeField] Image _currentHairs;
    [SerializeField] Image _currentHairsHighlight;
    [SerializeField] Image _currentHairsShadow;
    [SerializeField] Image _currentShape;
    [SerializeField] Image _currentShapeHighlight;
    [SerializeField] Image _currentShapeShadow;
    /// <summary>
    /// The female mouth is a single layer whose sprite alone is copied. Each of the six male layers
    /// below gets sprite and colour, but only the black layer has its enabled flag mirrored.
    /// </summary>
    [SerializeField] Image _currentFemaleMouth;
    [SerializeField] Image _currentMaleMouthBlack;
    [SerializeField] Image _currentMaleMouthMain;
    [SerializeField] Image _currentMaleMouthShadows;
    [SerializeField] Image _currentMaleMouthHighlights;
    [SerializeField] Image _currentMaleMouthOutlines;
    [SerializeField] Image _currentMaleMouthDarker;
    /// <summary>
    /// Each gender has four glasses layers, and the shared block after the switch mirrors them
    /// through aliases. An enabled source copies its sprite and turns on the target Image and its
    /// GameObject, plus the BlendModeEffect for the three blend layers. A disabled source turns all
    /// of these off.
    /// </summary>
    [SerializeField] Image _currentGlassesMultiplyFemale;
    [SerializeField] Image _currentGlassesLinearlightFemale;
    [SerializeField] Image _currentGlassesSoftlightFemale;
    [SerializeField] Image _currentGlassesFemale;
    [SerializeField] Image _currentGlassesMultiplyMale;
    [SerializeField] Image _currentGlassesLinearlightMale;
    [SerializeField] Image _currentGlassesSoftlightMale;
    [SerializeField] Image _currentGlassesMale;
    Image _currentGlassesMultiply;
    Image _currentGlassesLinearlight;
    Image _currentGlassesSoftlight;
    Image _currentGlasses;
    /// <summary>
    /// Its sprite is always copied. The screenshot filter is enabled exactly when that sprite is
    /// non-null, whatever the live filter's own enabled flag.
    /// </summary>
    [SerializeField] Image _currentFunFilter;
    /// <summary>
    /// The necklace and its shadow are chosen per gender through aliases. The shadow's visibility
    /// in the picture follows the necklace's enabled flag, not the shadow's own.
    /// </summary>
    [SerializeField] Image _currentNecklaceShadowMale;
    [SerializeField] Image _currentNecklaceShadowFemale;
    [SerializeField] Image _currentNecklaceMale;
    [SerializeField] Image _currentNecklaceFemale;
    Image _currentNecklaceShadow;
    Image _currentNecklace;
    /// <summary>
    /// Female primary outfit sources. The capture copies their sprites unconditionally and their
    /// enabled flags separately. Only their screenshot copies are restacked, by ResetOrder and
    /// ReorderOutfit, according to the outfit order passed to the capture.
    /// </summary>
    [SerializeField] Image _currentPrimaryOutfitSkinFemale;
    [SerializeField] Image _currentPrimaryOutfitMainFemale;
    [SerializeField] Image _currentPrimaryOutfitShadowFemale;
    [SerializeField] Image _currentPrimaryOutfitDarkerFemale;
    [SerializeField] Image _currentPrimaryOutfitHighlightsFemale;
    [SerializeField] Image _currentPrimaryOutfitOutlinesFemale;
    [SerializeField] Image _currentPrimaryOutfitTexturesFemale;
    [SerializeField] Image _currentPrimaryOutfitMultiplyTextureFemale;
    [SerializeField] Image _currentPrimaryOutfitStillFemale;
    [SerializeField] Image _currentSecondaryOutfitSkinFemale;
    [SerializeField] Image _currentSecondaryOutfitMainFemale;
    [SerializeField] Image _currentSecondaryOutfitShadowFemale;
    [SerializeField] Image _currentSecondaryOutfitDarkerFemale;
    [SerializeField] Image _currentSecondaryOutfitHighlightsFemale;
    [SerializeField] Image _currentSecondaryOutfitOutlinesFemale;
    [SerializeField] Image _currentSecondaryOutfitTexturesFemale;
    [SerializeField] Image _currentSecondaryOutfitMultiplyTextureFemale;
    [SerializeField] Image _currentSecondaryOutfitStillFemale;
    [SerializeField] Image _currentPrimaryOutfitSkinMale;
    [SerializeField] Image _currentPrimaryOutfitMainMale;
    [SerializeField] Image _currentPrimaryOutfitShadowMale;
    [SerializeField] Image _currentPrimaryOutfitDarkerMale;
    [SerializeField] Image _currentPrimaryOutfitHighlightsMale;
    [SerializeField] Image _currentPrimaryOutfitOutlinesMale;
    [SerializeField] Image _currentPrimaryOutfitTexturesMale;
    [SerializeField] Image _currentPrimaryOutfitStillMale;
    [SerializeField] Image _currentSecondaryOutfitSkinMale;
    [SerializeField] Image _currentSecondaryOutfitMainMale;
    [SerializeField] Image _currentSecondaryOutfitShadowMale;
    [SerializeField] Image _currentSecondaryOutfitDarkerMale;
    [SerializeField] Image _currentSecondaryOutfitHighlightsMale;
    [SerializeField] Image _currentSecondaryOutfitOutlinesMale;
    [SerializeField] Image _currentSecondaryOutfitTexturesMale;
    [SerializeField] Image _currentSecondaryOutfitStillMale;
    [SerializeField] Image _currentPrimarySweaterSkinMale;
    [SerializeField] Image _currentPrimarySweaterMainMale;
    [SerializeField] Image _currentPrimarySweaterShadowMale;
    [SerializeField] Image _currentPrimarySweaterDarkerMale;
    [SerializeField] Image _currentPrimarySweaterHighlightsMale;
    [SerializeField] Image _currentPrimarySweaterOutlinesMale;
    [SerializeField] Image _currentPrimarySweaterTexturesMale;
    [SerializeField] Image _currentPrimarySweaterStillMale;
    [SerializeField] Image _currentSecondarySweaterSkinMale;
    [SerializeField] Image _currentSecondarySweaterMainMale;
    [SerializeField] Image _currentSecondarySweaterShadowMale;
    [SerializeField] Image _currentSecondarySweaterDarkerMale;
    [SerializeField] Image _currentSecondarySweaterHighlightsMale;
    [SerializeField] Image _currentSecondarySweaterOutlinesMale;
    [SerializeField] Image _currentSecondarySweaterTexturesMale;
    [SerializeField] Image _currentSecondarySweaterStillMale;
    [SerializeField] Image _currentPrimarySweaterSkinFemale;
    [SerializeField] Image _currentPrimarySweaterMainFemale;
    [SerializeField] Image _currentPrimarySweaterShadowFemale;
    [SerializeField] Image _currentPrimarySweaterDarkerFemale;
    [SerializeField] Image _currentPrimarySweaterHighlightsFemale;
    [SerializeField] Image _currentPrimarySweaterOutlinesFemale;
    [SerializeField] Image _currentPrimarySweaterTexturesFemale;
    [SerializeField] Image _currentPrimarySweaterStillFemale;
    [SerializeField] Image _currentSecondarySweaterSkinFemale;
    [SerializeField] Image _currentSecondarySweaterMainFemale;
    [SerializeField] Image _currentSecondarySweaterShadowFemale;
    [SerializeField] Image _currentSecondarySweaterDarkerFemale;
    [SerializeField] Image _currentSecondarySweaterHighlightsFemale;
    [SerializeField] Image _currentSecondarySweaterOutlinesFemale;
    [SerializeField] Image _currentSecondarySweaterTexturesFemale;
    [SerializeField] Image _currentSecondarySweaterStillFemale;
    /// <summary>
    /// Hairstyle layers are shared by both genders. Their screenshot copies are enabled by whether
    /// the source sprite is null, not by the source Image's enabled flag, and every sprite and
    /// colour is copied first.
    /// </summary>
    [SerializeField] Image _currentHairstyleBack;
    [SerializeField] Image _currentHairstyleSkin;
    [SerializeField] Image _currentHairstyleBlur;
    [SerializeField] Image _currentHairstyleMain;
    [SerializeField] Image _currentHairstyleShadows;
    [SerializeField] Image _currentHairstyleDarker;
    [SerializeField] Image _currentHairstyleHighlights;
    [SerializeField] Image _currentHairstyleOutlines;
    [SerializeField] Image _currentHairstyleStill;
    /// <summary>
    /// The enabled state of this Mask component decides whether the screenshot ears mask is used.
    /// When it is, the Image on the same GameObject supplies the sprite that is copied.
    /// </summary>
    [SerializeField] Mask _currentEarsMask;
    /// <summary>
    /// The Image and mask Image of each gender's freckles are mirrored by GameObject active state
    /// (activeSelf), sprite and colour. The two Image components' enabled flags are not touched.
    /// </summary>
    [SerializeField] Image _currentFrecklesFemale;
    [SerializeField] Image _currentFrecklesMaskFemale;
    [SerializeField] Image _currentFrecklesMale;
    [SerializeField] Image _currentFrecklesMaskMale;
    /// <summary>
    /// Beard sources are read only for a male doll. For a female doll the whole screenshot beard
    /// group is deactivated and these are ignored.
    /// </summary>
    [SerializeField] Image _currentBeardSkin;
    [SerializeField] Image _currentBeardBlur;
    [SerializeField] Image _currentBeardMain;
    [SerializeField] Image _currentBeardShadows;
    [SerializeField] Image _currentBeardDarker;
    [SerializeField] Image _currentBeardHighlights;
    [SerializeField] Image _currentBeardOutlines;
    /// <summary>
    /// Hat sources have no gender variant. Each screenshot hat layer copies sprite and colour and
    /// mirrors its source's enabled flag on both the Image and its GameObject.
    /// </summary>
    [SerializeField] Image _currentHatMultiply;
    [SerializeField] Image _currentHatMain;
    [SerializeField] Image _currentHatShadows;
    [SerializeField] Image _currentHatDarker;
    [SerializeField] Image _currentHatHighlights;
    [SerializeField] Image _currentHatOutlines;
    [SerializeField] Image _currentHatSoftlight;

    //Screenshot
    [SerializeField] Image _screenshotBackground;
    /// <summary>
    /// Screenshot-side aliases, assigned together with the _current aliases in the gender switch.
    /// Writing through them changes the chosen gender's serialized screenshot Image.
    /// </summary>
    Image _screenshotEyesWhite;
    [SerializeField] Image _screenshotEyesWhiteFemale;
    [SerializeField] Image _screenshotEyesWhiteMale;
    Image _screenshotEyesPupils;
    Image _screenshotEyesBase;
    Image _screenshotEyesHighlights;
    Image _screenshotEyesOutline;
    Image _screenshotEyesShadows;
    Image _screenshotEyesReflection;
    Image _screenshotEyesSpeculars;
    /// <summary>
    /// Parent group of the female eye layers. It and _screenshotEyesMale are toggled in opposite
    /// directions, so only the eyes of the doll's gender appear in the picture.
    /// </summary>
    [SerializeField] GameObject _screenshotEyesFemale;
    [SerializeField] Image _screenshotEyesPupilsFemale;
    [SerializeField] Image _screenshotEyesBaseFemale;
    [SerializeField] Image _screenshotEyesHighlightsFemale;
    [SerializeField] Image _screenshotEyesOutlineFemale;
    [SerializeField] Image _screenshotEyesShadowsFemale;
    [SerializeField] Image _screenshotEyesReflectionFemale;
    [SerializeField] Image _screenshotEyesSpecularsFemale;
    [SerializeField] GameObject _screenshotEyesMale;
    [SerializeField] Image _screenshotEyesPupilsMale;
    [SerializeField] Image _screenshotEyesBaseMale;
    [SerializeField] Image _screenshotEyesHighlightsMale;
    [SerializeField] Image _screenshotEyesOutlineMale;
    [SerializeField] Image _screenshotEyesShadowsMale;
    [SerializeField] Image _screenshotEyesReflectionMale;
    [SerializeField] Image _screenshotEyesSpecularsMale;
    [SerializeField] Image _screenshotEyelashesFemale;
    [SerializeField] Image _screenshotEyelashesMale;
    /// <summary>
    /// Although serialized, it is reassigned to the female or male eyelashes image by the gender
    /// switch on every capture. Any Inspector value only matters when the gender matches neither
    /// case.
    /// </summary>
    [SerializeField] Image _screenshotEyelashes;
    [SerializeField] Image _screenshotSkin;
    /// <summary>
    /// Gender groups for the earrings. The chosen group is activated by the switch, while
    /// FixEarrings sets the active state of the individual left and right earring objects inside
    /// it.
    /// </summary>
    [SerializeField] GameObject _screenshotEarringsMale;
    [SerializeField] GameObject _screenshotEarringsFemale;
    [SerializeField] Image _screenshotEarringsMaleR;
    [SerializeField] Image _screenshotEarringsMaleL;
    [SerializeField] Image _screenshotEarringsFemaleR;
    [SerializeField] Image _screenshotEarringsFemaleL;
    Image _screenshotEarringsR;
    Image _screenshotEarringsL;
    [SerializeField] GameObject _screenshotEyebrowsMale;
    [SerializeField] GameObject _screenshotEyebrowsFemale;
    [SerializeField] Image _screenshotEyebrowsHairsMale;
    [SerializeField] Image _screenshotEyebrowsHairsHighlightMale;
    [SerializeField] Image _screenshotEyebrowsHairsShadowMale;
    [SerializeField] Image _screenshotEyebrowsShapeMale;
    [SerializeField] Image _screenshotEyebrowsShapeHighlightMale;
    [SerializeField] Image _screenshotEyebrowsShapeShadowMale;
    [SerializeField] Image _screenshotEyebrowsHairsFemale;
    [SerializeField] Image _screenshotEyebrowsHairsHighlightFemale;
    [SerializeField] Image _screenshotEyebrowsHairsShadowFemale;
    [SerializeField] Image _screenshotEyebrowsShapeFemale;
    [SerializeField] Image _screenshotEyebrowsShapeHighlightFemale;
    [SerializeField] Image _screenshotEyebrowsShapeShadowFemale;
    Image _screenshotEyebrowsHairs;
    Image _screenshotEyebrowsHairsHighlight;
    Image _screenshotEyebrowsHairsShadow;
    Image _screenshotEyebrowsShape;
    Image _screenshotEyebrowsShapeHighlight;
    Image _screenshotEyebrowsShapeShadow;
    [SerializeField] Image _screenshotHairs;
    [SerializeField] Image _screenshotHairsHighlight;
    [SerializeField] Image _screenshotHairsShadow;
    [SerializeField] Image _screenshotShape;
    [SerializeField] Image _screenshotShapeHighlight;
    [SerializeField] Image _screenshotShapeShadow;
    [SerializeField] GameObject _screenshotFemaleMouthLayers;
    [SerializeField] GameObject _screenshotMaleMouthLayers;
    [SerializeField] Image _screenshotFemaleMouth;
    [SerializeField] Image _screenshotMaleMouthBlack;
    [SerializeField] Image _screenshotMaleMouthMain;
    [SerializeField] Image _screenshotMaleMouthShadows;
    [SerializeField] Image _screenshotMaleMouthHighlights;
    [SerializeField] Image _screenshotMaleMouthOutlines;
    [SerializeField] Image _screenshotMaleMouthDarker;
    [SerializeField] GameObject _screenshotGlassesLayersFemale;
    [SerializeField] Image _screenshotGlassesMultiplyFemale;
    [SerializeField] Image _screenshotGlassesLinearlightFemale;
    [SerializeField] Image _screenshotGlassesSoftlightFemale;
    [SerializeField] Image _screenshotGlassesFemale;
    [SerializeField] GameObject _screenshotGlassesLayersMale;
    [SerializeField] Image _screenshotGlassesMultiplyMale;
    [SerializeField] Image _screenshotGlassesLinearlightMale;
    [SerializeField] Image _screenshotGlassesSoftlightMale;
    [SerializeField] Image _screenshotGlassesMale;
    Image _screenshotGlassesMultiply;
    Image _screenshotGlassesLinearlight;
    Image _screenshotGlassesSoftlight;
    Image _screenshotGlasses;
    [SerializeField] Image _screenshotFunFilter;
    [SerializeField] GameObject _screenshotNecklaceLayersMale;
    [SerializeField] GameObject _screenshotNecklaceLayersFemale;
    [SerializeField] Image _screenshotNecklaceMale;
    [SerializeField] Image _screenshotNecklaceFemale;
    [SerializeField] Image _screenshotNecklaceShadowMale;
    [SerializeField] Image _screenshotNecklaceShadowFemale;
    Image _screenshotNecklaceShadow;
    Image _screenshotNecklace;
    /// <summary>
    /// Only the outfit group matching the gender is active during a capture. Because the female
    /// group's children are restacked by sibling index, the nine female primary layers are expected
    /// to be its first nine children.
    /// </summary>
    [SerializeField] GameObject _screenshotOutfitLayersFemale;
    [SerializeField] GameObject _screenshotOutfitLayersMale;
    [SerializeField] Image _screenshotPrimaryOutfitSkinFemale;
    [SerializeField] Image _screenshotPrimaryOutfitMainFemale;
    [SerializeField] Image _screenshotPrimaryOutfitShadowFemale;
    [SerializeField] Image _screenshotPrimaryOutfitDarkerFemale;
    [SerializeField] Image _screenshotPrimaryOutfitHighlightsFemale;
    [SerializeField] Image _screenshotPrimaryOutfitOutlinesFemale;
    [SerializeField] Image _screenshotPrimaryOutfitTexturesFemale;
    [SerializeField] Image _screenshotPrimaryOutfitMultiplyTextureFemale;
    [SerializeField] Image _screenshotPrimaryOutfitStillFemale;
    [SerializeField] Image _screenshotSecondaryOutfitSkinFemale;
    [SerializeField] Image _screenshotSecondaryOutfitMainFemale;
    [SerializeField] Image _screenshotSecondaryOutfitShadowFemale;
    [SerializeField] Image _screenshotSecondaryOutfitDarkerFemale;
    [SerializeField] Image _screenshotSecondaryOutfitHighlightsFemale;
    [SerializeField] Image _screenshotSecondaryOutfitOutlinesFemale;
    [SerializeField] Image _screenshotSecondaryOutfitTexturesFemale;
    [SerializeField] Image _screenshotSecondaryOutfitMultiplyTextureFemale;
    [SerializeField] Image _screenshotSecondaryOutfitStillFemale;
    [SerializeField] Image _screenshotPrimaryOutfitSkinMale;
    [SerializeField] Image _screenshotPrimaryOutfitMainMale;
    [SerializeField] Image _screenshotPrimaryOutfitShadowMale;
    [SerializeField] Image _screenshotPrimaryOutfitDarkerMale;
    [SerializeField] Image _screenshotPrimaryOutfitHighlightsMale;
    [SerializeField] Image _screenshotPrimaryOutfitOutlinesMale;
    [SerializeField] Image _screenshotPrimaryOutfitTexturesMale;
    [SerializeField] Image _screenshotPrimaryOutfitStillMale;
    [SerializeField] Image _screenshotSecondaryOutfitSkinMale;
    [SerializeField] Image _screenshotSecondaryOutfitMainMale;
    [SerializeField] Image _screenshotSecondaryOutfitShadowMale;
    [SerializeField] Image _screenshotSecondaryOutfitDarkerMale;
    [SerializeField] Image _screenshotSecondaryOutfitHighlightsMale;
    [SerializeField] Image _screenshotSecondaryOutfitOutlinesMale;
    [SerializeField] Image _screenshotSecondaryOutfitTexturesMale;
    [SerializeField] Image _screenshotSecondaryOutfitStillMale;
    [SerializeField] GameObject _screenshotSweaterLayersFemale;
    [SerializeField] GameObject _screenshotSweaterLayersMale;
    [SerializeField] Image _screenshotPrimarySweaterSkinMale;
    [SerializeField] Image _screenshotPrimarySweaterMainMale;
    [SerializeField] Image _screenshotPrimarySweaterShadowMale;
    [SerializeField] Image _screenshotPrimarySweaterDarkerMale;
    [SerializeField] Image _screenshotPrimarySweaterHighlightsMale;
    [SerializeField] Image _screenshotPrimarySweaterOutlinesMale;
    [SerializeField] Image _screenshotPrimarySweaterTexturesMale;
    [SerializeField] Image _screenshotPrimarySweaterStillMale;
    [SerializeField] Image _screenshotSecondarySweaterSkinMale;
    [SerializeField] Image _screenshotSecondarySweaterMainMale;
    [SerializeField] Image _screenshotSecondarySweaterShadowMale;
    [SerializeField] Image _screenshotSecondarySweaterDarkerMale;
    [SerializeField] Image _screenshotSecondarySweaterHighlightsMale;
    [SerializeField] Image _screenshotSecondarySweaterOutlinesMale;
    [SerializeField] Image _screenshotSecondarySweaterTexturesMale;
    [SerializeField] Image _screenshotSecondarySweaterStillMale;
    [SerializeField] Image _screenshotPrimarySweaterSkinFemale;
    [SerializeField] Image _screenshotPrimarySweaterMainFemale;
    [SerializeField] Image _screenshotPrimarySweaterShadowFemale;
    [SerializeField] Image _screenshotPrimarySweaterDarkerFemale;
    [SerializeField] Image _screenshotPrimarySweaterHighlightsFemale;
    [SerializeField] Image _screenshotPrimarySweaterOutlinesFemale;
    [SerializeField] Image _screenshotPrimarySweaterTexturesFemale;
    [SerializeField] Image _screenshotPrimarySweaterStillFemale;
    [SerializeField] Image _screenshotSecondarySweaterSkinFemale;
    [SerializeField] Image _screenshotSecondarySweaterMainFemale;
    [SerializeField] Image _screenshotSecondarySweaterShadowFemale;
    [SerializeField] Image _screenshotSecondarySweaterDarkerFemale;
    [SerializeField] Image _screenshotSecondarySweaterHighlightsFemale;
    [SerializeField] Image _screenshotSecondarySweaterOutlinesFemale;
    [SerializeField] Image _screenshotSecondarySweaterTexturesFemale;
    [SerializeField] Image _screenshotSecondarySweaterStillFemale;
    [SerializeField] Image _screenshotHairstyleBack;
    [SerializeField] Image _screenshotHairstyleSkin;
    [SerializeField] Image _screenshotHairstyleBlur;
    [SerializeField] Image _screenshotHairstyleMain;
    [SerializeField] Image _screenshotHairstyleShadows;
    [SerializeField] Image _screenshotHairstyleDarker;
    [SerializeField] Image _screenshotHairstyleHighlights;
    [SerializeField] Image _screenshotHairstyleOutlines;
    [SerializeField] Image _screenshotHairstyleStill;
    /// <summary>
    /// Gets the live mask's sprite on its own Image. Both this Mask component and that Image are
    /// enabled or disabled together with the live Mask component.
    /// </summary>
    [SerializeField] Mask _screenshotEarsMask;
    [SerializeField] Image _screenshotFrecklesFemale;
    [SerializeField] Image _screenshotFrecklesMaskFemale;
    [SerializeField] Image _screenshotFrecklesMale;
    [SerializeField] Image _screenshotFrecklesMaskMale;
    /// <summary>
    /// Moved between two parents on each capture: under _hairTransform when glasses go behind the
    /// still layer, otherwise under _pictureTransform as the last child.
    /// </summary>
    [SerializeField] Transform _glassesTransform;
    /// <summary>
    /// Parent for the glasses when they are placed behind the still layer. The glasses are inserted
    /// so that three other children are drawn after them.
    /// </summary>
    [SerializeField] Transform _hairTransform;
    /// <summary>
    /// Parent the glasses return to when not placed behind the still layer. There they are made the
    /// last child, so they draw over the other layers under this transform.
    /// </summary>
    [SerializeField] Transform _pictureTransform;
    /// <summary>
    /// Repositioned among its current parent's children by FixEarrings. This follows the
    /// hairstyle's PlaceGlassesBehindStill flag, not the capture's parameter of the same meaning.
    /// </summary>
    [SerializeField] Transform _earringsContainer;
    /// <summary>
    /// Active only for a male doll. For a female doll the capture deactivates it and copies no
    /// beard layer.
    /// </summary>
    [SerializeField] GameObject _screenshotBeardLayers;
    [SerializeField] Image _screenshotBeardSkin;
    [SerializeField] Image _screenshotBeardBlur;
    [SerializeField] Image _screenshotBeardMain;
    [SerializeField] Image _screenshotBeardShadows;
    [SerializeField] Image _screenshotBeardDarker;
    [SerializeField] Image _screenshotBeardHighlights;
    [SerializeField] Image _screenshotBeardOutlines;
    [SerializeField] Image _screenshotHatMultiply;
    [SerializeField] Image _screenshotHatMain;
    [SerializeField] Image _screenshotHatShadows;
    [SerializeField] Image _screenshotHatDarker;
    [SerializeField] Image _screenshotHatHighlights;
    [SerializeField] Image _screenshotHatOutlines;
    [SerializeField] Image _screenshotHatSoftlight;
    /// <summary>
    /// Instantiated once per mole under _molesMask. GenerateMoles expects child 0 of the instance
    /// to hold the mole Image and child 0 of that child to hold the dark overlay Image, and fails
    /// with an exception if either is missing.
    /// </summary>
    [SerializeField] GameObject _molesPrefab;
    [SerializeField] Sprite _molesMaskFemale;
    [SerializeField] Sprite _molesMaskMale;
    /// <summary>
    /// Parent of all generated moles. Its children are destroyed at the start of every
    /// GenerateMoles call, and the Image on this object gets the female or male mask sprite.
    /// </summary>
    [SerializeField] Transform _molesMask;
    /// <summary>
    /// Sprites FixSprite assigns for the Light, Medium and Dark mole types. Another type value
    /// leaves the prefab's own sprite in place.
    /// </summary>
    [SerializeField] Sprite _moleLight, _moleMedium, _moleDark;

    private void Start()
    {
        _characterPictureObject = this.gameObject;
    }

    /// <summary>
    /// Returns at once. The picture is saved several frames later by the coroutine. pId becomes
    /// part of the file name, pOutfitOrder affects only a female doll's outfit stacking, and the
    /// glasses flag decides the glasses' parent. Stopping or disabling this component's GameObject
    /// before the coroutine finishes ends the capture without saving.
    /// </summary>
    public void TakeScreenshot(string pId, int pOutfitOrder, bool pPlacingGlassesBehindStill)
    {
        StartCoroutine(TakeScreenshotCoroutine(pId, pOutfitOrder, pPlacingGlassesBehindStill));
    }

    /// <summary>
    /// Runs in three stages: wait, copy every live layer onto the screenshot layers, then wait
    /// again and save. Two captures running at once would both write the same screenshot layers and
    /// alias fields, so the picture relies on one capture at a time.
    /// </summary>
    public IEnumerator TakeScreenshotCoroutine (string id, int pOutfitOrder, bool pPlacingGlassesBehindStill) 
    {
        Debug.Log("Take screenshot coroutine");

        // The camera and canvas are activated before the first waits. Later frames then render the
        // screenshot canvas into _renderTextureToRecord, which is the texture the read at the end
        // takes pixels from.
        _renderCameraObject.SetActive(true);
        _screenCanvasObject.SetActive(true);

        // Two rounds of end-of-frame plus fixed-update waits pass before any layer is changed.
        // This gives the newly activated camera and canvas at least one full frame first.
        yield return new WaitForEndOfFrame();
        yield return new WaitForFixedUpdate(); 
        yield return new WaitForEndOfFrame();
        yield return new WaitForFixedUpdate(); 

        //Checking the Doll's gender to decide what kind of components to render!
        switch (DollCreatorManager.Instance.CurrentDoll.DollGender)
        {
            // Female setup: activates every female group, deactivates the matching male group, and
            // points each alias at the female field. Both members of each pair are set explicitly
            // because the objects keep their state from the previous capture, which may have been
            // of the other gender.
            case Doll.Gender.Female:
                {
                    Debug.Log("SCREENSHOT: CURRENT DOLL IS FEMALE");

                    _screenshotEyesWhiteMale.gameObject.SetActive(false);
                    _screenshotEyesWhiteFemale.gameObject.SetActive(true);

                    _screenshotEyesWhite = _screenshotEyesWhiteFemale;
                    _currentEyesWhite = _currentEyesWhiteFemale;

                    _screenshotEyesMale.SetActive(false);
                    _screenshotEyesFemale.SetActive(true);

                    // These aliases are what the shared eye code after the switch reads and
                    // writes. Assigning them here is what makes that code act on the female eyes.
                    _screenshotEyesPupils = _screenshotEyesPupilsFemale;
                    _screenshotEyesBase = _screenshotEyesBaseFemale;
                    _screenshotEyesHighlights = _screenshotEyesHighlightsFemale;
                    _screenshotEyesOutline = _screenshotEyesOutlineFemale;
                    _screenshotEyesShadows = _screenshotEyesShadowsFemale;
                    _screenshotEyesReflection = _screenshotEyesReflectionFemale;
                    _screenshotEyesSpeculars = _screenshotEyesSpecularsFemale;

                    _currentEyesPupils = _currentEyesPupilsFemale;
                    _currentEyesBase = _currentEyesBaseFemale;
                    _currentEyesHighlights = _currentEyesHighlightsFemale;
                    _currentEyesOutline = _currentEyesOutlineFemale;
                    _currentEyesShadows = _currentEyesShadowsFemale;
                    _currentEyesReflection = _currentEyesReflectionFemale;
                    _currentEyesSpeculars = _currentEyesSpecularsFemale;

                    _screenshotEyelashesMale.gameObject.SetActive(false);
                    _screenshotEyelashesFemale.gameObject.SetActive(true);
                    _screenshotEyelashes = _screenshotEyelashesFemale;
                    _currentEyelashes = _currentEyelashesFemale;

                    _screenshotEyebrowsFemale.SetActive(true);
                    _screenshotEyebrowsMale.SetActive(false);

                    _currentEyebrowsHairs = _currentEyebrowsHairsFemale;
                    _currentEyebrowsHairsHighlight = _currentEyebrowsHairsHighlightFemale;
                    _currentEyebrowsHairsShadow = _currentEyebrowsHairsShadowFemale;

                    _currentEyebrowsShape = _currentEyebrowsShapeFemale;
                    _currentEyebrowsShapeHighlight = _currentEyebrowsShapeHighlightFemale;
                    _currentEyebrowsShapeShadow = _currentEyebrowsShapeShadowFemale;

                    _screenshotEyebrowsHairs = _screenshotEyebrowsHairsFemale;
                    _screenshotEyebrowsHairsHighlight = _screenshotEyebrowsHairsHighlightFemale;
                    _screenshotEyebrowsHairsShadow = _screenshotEyebrowsHairsShadowFemale;

                    _screenshotEyebrowsShape = _screenshotEyebrowsShapeFemale;
                    _screenshotEyebrowsShapeHighlight = _screenshotEyebrowsShapeHighlightFemale;
                    _screenshotEyebrowsShapeShadow = _screenshotEyebrowsShapeShadowFemale;
                    // The skin mask gets its sprite per gender, not from a live layer. The male
                    // case assigns _maskSpriteMale in the same way.
                    _skinMask.sprite = _maskSpriteFemale;

                    // Only the female outfit group is shown. The male group stays inactive, so its
                    // layers do not appear in the picture even though they keep their last
                    // sprites.
                    _screenshotOutfitLayersFemale.SetActive(true);
                    _screenshotOutfitLayersMale.SetActive(false);
                    // The outfit layers take the order the creator's outfit has.
                    ResetOrder();
                    // ResetOrder has to run first. ReorderOutfit moves layers to absolute sibling
                    // indices that are only meaningful from the reset stacking of Skin, Main,
                    // Shadow, Darker, Highlights, Outlines, Textures, MultiplyTexture, Still at
                    // indices 0 to 8.
                    ReorderOutfit(pOutfitOrder);

                    //Fixing outfit!

                _screenshotPrimaryOutfitSkinFemale.sprite = _currentPrimaryOutfitSkinFemale.sprite;
                // Female primary outfit: all nine sprites are copied whatever the source's state,
                // and only Main, Shadow, Darker, Highlights and Outlines also copy colour. Skin,
                // Textures, MultiplyTexture and Still keep the colour already on the screenshot
                // images. Visibility is handled by the if/else blocks that follow.
                _screenshotPrimaryOutfitMainFemale.sprite = _currentPrimaryOutfitMainFemale.sprite;
                _screenshotPrimaryOutfitShadowFemale.sprite = _currentPrimaryOutfitShadowFemale.sprite;
                _screenshotPrimaryOutfitDarkerFemale.sprite = _currentPrimaryOutfitDarkerFemale.sprite;
                _screenshotPrimaryOutfitHighlightsFemale.sprite = _currentPrimaryOutfitHighlightsFemale.sprite;
                _screenshotPrimaryOutfitOutlinesFemale.sprite = _currentPrimaryOutfitOutlinesFemale.sprite;
                _screenshotPrimaryOutfitTexturesFemale.sprite = _currentPrimaryOutfitTexturesFemale.sprite;
                _screenshotPrimaryOutfitMultiplyTextureFemale.sprite = _currentPrimaryOutfitMultiplyTextureFemale.sprite;
                _screenshotPrimaryOutfitStillFemale.sprite = _currentPrimaryOutfitStillFemale.sprite;
                
                _screenshotPrimaryOutfitMainFemale.color = _currentPrimaryOutfitMainFemale.color;
                _screenshotPrimaryOutfitShadowFemale.color = _currentPrimaryOutfitShadowFemale.color;
                _screenshotPrimaryOutfitDarkerFemale.color = _currentPrimaryOutfitDarkerFemale.color;
                _screenshotPrimaryOutfitHighlightsFemale.color = _currentPrimaryOutfitHighlightsFemale.color;
                _screenshotPrimaryOutfitOutlinesFemale.color = _currentPrimaryOutfitOutlinesFemale.color;

                // Layers that carry a BlendModeEffect (Skin, Textures and MultiplyTexture here)
                // switch that effect together with the Image, so its enabled flag always matches
                // the Image's. GetComponent's result is used without a check, so each of these
                // GameObjects must carry the component.
                if (_currentPrimaryOutfitSkinFemale.enabled == false)
                {
                    _screenshotPrimaryOutfitSkinFemale.gameObject.GetComponent<BlendModeEffect>().enabled = false;
                    _screenshotPrimaryOutfitSkinFemale.enabled = false;
                }
                else 
                {
                    _screenshotPrimaryOutfitSkinFemale.gameObject.GetComponent<BlendModeEffect>().enabled = true;
                    _screenshotPrimaryOutfitSkinFemale.enabled = true;
                }

                // Main, Shadow, Darker, Highlights, Outlines and Still only mirror the enabled
                // flag here, because their sprites and any colours were already copied above.
                if (_currentPrimaryOutfitMainFemale.enabled == false)
                {
                    _screenshotPrimaryOutfitMainFemale.enabled = false;
                }
                else 
                {
                    _screenshotPrimaryOutfitMainFemale.enabled = true;
                }

                if (_currentPrimaryOutfitShadowFemale.enabled == false)
                {
                    _screenshotPrimaryOutfitShadowFemale.enabled = false;
                }
                else 
                {
                    _screenshotPrimaryOutfitShadowFemale.enabled = true;
                }

                if (_currentPrimaryOutfitDarkerFemale.enabled == false)
                {
                    _screenshotPrimaryOutfitDarkerFemale.enabled = false;
                }
                else 
                {
                    _screenshotPrimaryOutfitDarkerFemale.enabled = true;
                }

                if (_currentPrimaryOutfitHighlightsFemale.enabled == false)
                {
                    _screenshotPrimaryOutfitHighlightsFemale.enabled = false;
                }
                else 
                {
                    _screenshotPrimaryOutfitHighlightsFemale.enabled = true;
                }

                if (_currentPrimaryOutfitOutlinesFemale.enabled == false)
                {
                    _screenshotPrimaryOutfitOutlinesFemale.enabled = false;
                }
                else 
                {
                    _screenshotPrimaryOutfitOutlinesFemale.enabled = true;
                }

                if (_currentPrimaryOutfitTexturesFemale.enabled == false)
                {
                    _screenshotPrimaryOutfitTexturesFemale.gameObject.GetComponent<BlendModeEffect>().enabled = false;
                    _screenshotPrimaryOutfitTexturesFemale.enabled = false;
                }
                else 
                {
                    _screenshotPrimaryOutfitTexturesFemale.gameObject.GetComponent<BlendModeEffect>().enabled = true;
                    _screenshotPrimaryOutfitTexturesFemale.enabled = true;
                }

                if (_currentPrimaryOutfitMultiplyTextureFemale.enabled == false)
                {
                    _screenshotPrimaryOutfitMultiplyTextureFemale.gameObject.GetComponent<BlendModeEffect>().enabled = false;
                    _screenshotPrimaryOutfitMultiplyTextureFemale.enabled = false;
                }
                else 
                {
                    _screenshotPrimaryOutfitMultiplyTextureFemale.gameObject.GetComponent<BlendModeEffect>().enabled = true;
                    _screenshotPrimaryOutfitMultiplyTextureFemale.enabled = true;
                }

                if (_currentPrimaryOutfitStillFemale.enabled == false)
                {
                    _screenshotPrimaryOutfitStillFemale.enabled = false;
                }
                else 
                {
                    _screenshotPrimaryOutfitStillFemale.enabled = true;
                }

                // Unlike the primary layers, the secondary female outfit layers copy sprite and
                // colour only while the source is enabled. A disabled source hides the target but
                // leaves the previous capture's sprite and colour on it.
                if (_currentSecondaryOutfitSkinFemale.enabled == true)
                {
                    _screenshotSecondaryOutfitSkinFemale.GetComponent<BlendModeEffect>().enabled = true;
                    _screenshotSecondaryOutfitSkinFemale.sprite = _currentSecondaryOutfitSkinFemale.sprite;
                    
                    _screenshotSecondaryOutfitSkinFemale.color = _currentSecondaryOutfitSkinFemale.color;
                    _screenshotSecondaryOutfitSkinFemale.enabled = true;
                }

                else 
                {
                    _screenshotSecondaryOutfitSkinFemale.GetComponent<BlendModeEffect>().enabled = false;
                    _screenshotSecondaryOutfitSkinFemale.enabled = false;
                }

                if (_currentSecondaryOutfitMainFemale.enabled == true)
                {
                    _screenshotSecondaryOutfitMainFemale.sprite = _currentSecondaryOutfitMainFemale.sprite;
                    _screenshotSecondaryOutfitMainFemale.color = _currentSecondaryOutfitMainFemale.color;
                    _screenshotSecondaryOutfitMainFemale.enabled = true;
                }

                else 
                {
                    _screenshotSecondaryOutfitMainFemale.enabled = false;
                }

                if (_currentSecondaryOutfitShadowFemale.enabled == true)
                {
                    _screenshotSecondaryOutfitShadowFemale.sprite = _currentSecondaryOutfitShadowFemale.sprite;
                    _screenshotSecondaryOutfitShadowFemale.color = _currentSecondaryOutfitShadowFemale.color;
                    _screenshotSecondaryOutfitShadowFemale.enabled = true;
                }

                else 
                {
                    _screenshotSecondaryOutfitShadowFemale.enabled = false;
                }

                if (_currentSecondaryOutfitDarkerFemale.enabled == true)
                {
                    _screenshotSecondaryOutfitDarkerFemale.sprite = _currentSecondaryOutfitDarkerFemale.sprite;
                    _screenshotSecondaryOutfitDarkerFemale.color = _currentSecondaryOutfitDarkerFemale.color;
                    _screenshotSecondaryOutfitDarkerFemale.enabled = true;
                }

                else 
                {
                    _screenshotSecondaryOutfitDarkerFemale.enabled = false;
                }

                if (_currentSecondaryOutfitHighlightsFemale.enabled == true)
                {
                    _screenshotSecondaryOutfitHighlightsFemale.sprite = _currentSecondaryOutfitHighlightsFemale.sprite;
                    _screenshotSecondaryOutfitHighlightsFemale.color = _currentSecondaryOutfitHighlightsFemale.color;
                    _screenshotSecondaryOutfitHighlightsFemale.enabled = true;
                }

                else 
                {
                    _screenshotSecondaryOutfitHighlightsFemale.enabled = false;
                }

                if (_currentSecondaryOutfitOutlinesFemale.enabled == true)
                {
                    _screenshotSecondaryOutfitOutlinesFemale.sprite = _currentSecondaryOutfitOutlinesFemale.sprite;
                    _screenshotSecondaryOutfitOutlinesFemale.color = _currentSecondaryOutfitOutlinesFemale.color;
                    _screenshotSecondaryOutfitOutlinesFemale.enabled = true;
                }

                else 
                {
                    _screenshotSecondaryOutfitOutlinesFemale.enabled = false;
                }

                if (_currentSecondaryOutfitTexturesFemale.enabled == true)
                {
                    _screenshotSecondaryOutfitTexturesFemale.GetComponent<BlendModeEffect>().enabled = true;
                    _screenshotSecondaryOutfitTexturesFemale.sprite = _currentSecondaryOutfitTexturesFemale.sprite;
                    _screenshotSecondaryOutfitTexturesFemale.color = _currentSecondaryOutfitTexturesFemale.color;
                    _screenshotSecondaryOutfitTexturesFemale.enabled = true;
                }

                else 
                {
                    _screenshotSecondaryOutfitTexturesFemale.GetComponent<BlendModeEffect>().enabled = false;
                    _screenshotSecondaryOutfitTexturesFemale.enabled = false;
                }

                if (_currentSecondaryOutfitStillFemale.enabled == true)
                {
                    _screenshotSecondaryOutfitStillFemale.sprite = _currentSecondaryOutfitStillFemale.sprite;
                    _screenshotSecondaryOutfitStillFemale.color = _currentSecondaryOutfitStillFemale.color;
                    _screenshotSecondaryOutfitStillFemale.enabled = true;
                }

                else 
                {
                    _screenshotSecondaryOutfitStillFemale.enabled = false;
                }

                    // Only the sweater group of the doll's gender is shown. Inside it, each layer
                    // is mirrored separately by the blocks below.
                    _screenshotSweaterLayersMale.SetActive(false);
                    _screenshotSweaterLayersFemale.SetActive(true);

                // Every sweater layer follows the secondary outfit rule: when the source is
                // enabled, sprite and colour are copied and the target is enabled; otherwise the
                // target is only hidden. Skin and Textures also switch their BlendModeEffect.
                if (_currentPrimarySweaterSkinFemale.enabled == true)
                {
                    _screenshotPrimarySweaterSkinFemale.GetComponent<BlendModeEffect>().enabled = true;
                    Debug.Log("Primary skin different from null!");
                    _screenshotPrimarySweaterSkinFemale.sprite = _currentPrimarySweaterSkinFemale.sprite;
                    _screenshotPrimarySweaterSkinFemale.color = _currentPrimarySweaterSkinFemale.color;
                    _screenshotPrimarySweaterSkinFemale.enabled = true;
                }

                else 
                {
                    _screenshotPrimarySweaterSkinFemale.GetComponent<BlendModeEffect>().enabled = false;
                    Debug.Log("Primary skin is null!");
                    _screenshotPrimarySweaterSkinFemale.enabled = false;
                }

                if (_currentPrimarySweaterMainFemale.enabled == true)
                {
                    Debug.Log("Primary Main different from null!");
                    _screenshotPrimarySweaterMainFemale.sprite = _currentPrimarySweaterMainFemale.sprite;
                    _screenshotPrimarySweaterMainFemale.color = _currentPrimarySweaterMainFemale.color;
                    _screenshotPrimarySweaterMainFemale.enabled = true;
                }

                else 
                {
                    Debug.Log("Primary Main is null!");
                    _screenshotPrimarySweaterMainFemale.enabled = false;
                }

                if (_currentPrimarySweaterShadowFemale.enabled == true)
                {
                    _screenshotPrimarySweaterShadowFemale.sprite = _currentPrimarySweaterShadowFemale.sprite;
                    _screenshotPrimarySweaterShadowFemale.color = _currentPrimarySweaterShadowFemale.color;
                    _screenshotPrimarySweaterShadowFemale.enabled = true;
                }

                else 
                {
                    _screenshotPrimarySweaterShadowFemale.enabled = false;
                }

                if (_currentPrimarySweaterDarkerFemale.enabled == true)
                {
                    _screenshotPrimarySweaterDarkerFemale.sprite = _currentPrimarySweaterDarkerFemale.sprite;
                    _screenshotPrimarySweaterDarkerFemale.color = _currentPrimarySweaterDarkerFemale.color;
                    _screenshotPrimarySweaterDarkerFemale.enabled = true;
                }

                else 
                {
                    _screenshotPrimarySweaterDarkerFemale.enabled = false;
                }

                if (_currentPrimarySweaterHighlightsFemale.enabled == true)
                {
                    _screenshotPrimarySweaterHighlightsFemale.sprite = _currentPrimarySweaterHighlightsFemale.sprite;
                    _screenshotPrimarySweaterHighlightsFemale.color = _currentPrimarySweaterHighlightsFemale.color;
                    _screenshotPrimarySweaterHighlightsFemale.enabled = true;
                }

                else 
                {
                    _screenshotPrimarySweaterHighlightsFemale.enabled = false;
                }

                if (_currentPrimarySweaterOutlinesFemale.enabled == true)
                {
                    _screenshotPrimarySweaterOutlinesFemale.sprite = _currentPrimarySweaterOutlinesFemale.sprite;
                    _screenshotPrimarySweaterOutlinesFemale.color = _currentPrimarySweaterOutlinesFemale.color;
                    _screenshotPrimarySweaterOutlinesFemale.enabled = true;
                }

                else 
                {
                    _screenshotPrimarySweaterOutlinesFemale.enabled = false;
                }

                if (_currentPrimarySweaterTexturesFemale.enabled == true)
                {
                    _screenshotPrimarySweaterTexturesFemale.GetComponent<BlendModeEffect>().enabled = true;
                    _screenshotPrimarySweaterTexturesFemale.sprite = _currentPrimarySweaterTexturesFemale.sprite;
                    _screenshotPrimarySweaterTexturesFemale.color = _currentPrimarySweaterTexturesFemale.color;
                    _screenshotPrimarySweaterTexturesFemale.enabled = true;
                }

                else 
                {
                    _screenshotPrimarySweaterTexturesFemale.GetComponent<BlendModeEffect>().enabled = false;
                    _screenshotPrimarySweaterTexturesFemale.enabled = false;
                }

                if (_currentPrimarySweaterStillFemale.enabled == true)
                {
                    _screenshotPrimarySweaterStillFemale.sprite = _currentPrimarySweaterStillFemale.sprite;
                    _screenshotPrimarySweaterStillFemale.color = _currentPrimarySweaterStillFemale.color;
                    _screenshotPrimarySweaterStillFemale.enabled = true;
                }

                else 
                {
                    _screenshotPrimarySweaterStillFemale.enabled = false;
                }

                // The secondary sweater layers repeat the same eight-layer pattern as the primary
                // ones, again with BlendModeEffect switched on Skin and Textures only.
                if (_currentSecondarySweaterSkinFemale.enabled == true)
                {
                    _screenshotSecondarySweaterSkinFemale.GetComponent<BlendModeEffect>().enabled = true;
                    _screenshotSecondarySweaterSkinFemale.sprite = _currentSecondarySweaterSkinFemale.sprite;
                    _screenshotSecondarySweaterSkinFemale.color = _currentSecondarySweaterSkinFemale.color;
                    _screenshotSecondarySweaterSkinFemale.enabled = true;
                }

                else 
                {
                    _screenshotSecondarySweaterSkinFemale.GetComponent<BlendModeEffect>().enabled = false;
                    _screenshotSecondarySweaterSkinFemale.enabled = false;
                }

                if (_currentSecondarySweaterMainFemale.enabled == true)
                {
                    _screenshotSecondarySweaterMainFemale.sprite = _currentSecondarySweaterMainFemale.sprite;
                    _screenshotSecondarySweaterMainFemale.color = _currentSecondarySweaterMainFemale.color;
                    _screenshotSecondarySweaterMainFemale.enabled = true;
                }

                else 
                {
                    _screenshotSecondarySweaterMainFemale.enabled = false;
                }

                if (_currentSecondarySweaterShadowFemale.enabled == true)
                {
                    _screenshotSecondarySweaterShadowFemale.sprite = _currentSecondarySweaterShadowFemale.sprite;
                    _screenshotSecondarySweaterShadowFemale.color = _currentSecondarySweaterShadowFemale.color;
                    _screenshotSecondarySweaterShadowFemale.enabled = true;
                }

                else 
                {
                    _screenshotSecondarySweaterShadowFemale.enabled = false;
                }

                if (_currentSecondarySweaterDarkerFemale.enabled == true)
                {
                    _screenshotSecondarySweaterDarkerFemale.sprite = _currentSecondarySweaterDarkerFemale.sprite;
                    _screenshotSecondarySweaterDarkerFemale.color = _currentSecondarySweaterDarkerFemale.color;
                    _screenshotSecondarySweaterDarkerFemale.enabled = true;
                }

                else 
                {
                    _screenshotSecondarySweaterDarkerFemale.enabled = false;
                }

                if (_currentSecondarySweaterHighlightsFemale.enabled == true)
                {
                    _screenshotSecondarySweaterHighlightsFemale.sprite = _currentSecondarySweaterHighlightsFemale.sprite;
                    _screenshotSecondarySweaterHighlightsFemale.color = _currentSecondarySweaterHighlightsFemale.color;
                    _screenshotSecondarySweaterHighlightsFemale.enabled = true;
                }

                else 
                {
                    _screenshotSecondarySweaterHighlightsFemale.enabled = false;
                }

                if (_currentSecondarySweaterOutlinesFemale.enabled == true)
                {
                    _screenshotSecondarySweaterOutlinesFemale.sprite = _currentSecondarySweaterOutlinesFemale.sprite;
                    _screenshotSecondarySweaterOutlinesFemale.color = _currentSecondarySweaterOutlinesFemale.color;
                    _screenshotSecondarySweaterOutlinesFemale.enabled = true;
                }

                else 
                {
                    _screenshotSecondarySweaterOutlinesFemale.enabled = false;
                }

                if (_currentSecondarySweaterTexturesFemale.enabled == true)
                {
                    _screenshotSecondarySweaterTexturesFemale.GetComponent<BlendModeEffect>().enabled = true;
                    _screenshotSecondarySweaterTexturesFemale.sprite = _currentSecondarySweaterTexturesFemale.sprite;
                    _screenshotSecondarySweaterTexturesFemale.color = _currentSecondarySweaterTexturesFemale.color;
                    _screenshotSecondarySweaterTexturesFemale.enabled = true;
                }

                else 
                {
                    _screenshotSecondarySweaterTexturesFemale.GetComponent<BlendModeEffect>().enabled = false;
                    _screenshotSecondarySweaterTexturesFemale.enabled = false;
                }

                if (_currentSecondarySweaterStillFemale.enabled == true)
                {
                    _screenshotSecondarySweaterStillFemale.sprite = _currentSecondarySweaterStillFemale.sprite;
                    _screenshotSecondarySweaterStillFemale.color = _currentSecondarySweaterStillFemale.color;
                    _screenshotSecondarySweaterStillFemale.enabled = true;
                }

                else 
                {
                    _screenshotSecondarySweaterStillFemale.enabled = false;
                }

                    //Freckles
                    _screenshotFrecklesMale.gameObject.SetActive(false);
                    // The female freckles object is activated first, but its active state is
                    // overwritten below from the live freckles object. Its final state therefore
                    // follows the source, while the male freckles object stays off.
                    _screenshotFrecklesFemale.gameObject.SetActive(true);

                    // activeSelf copies the live object's own flag, so a live freckles object
                    // under an inactive parent still counts as active here.
                    _screenshotFrecklesFemale.sprite = _currentFrecklesFemale.sprite;
                    _screenshotFrecklesMaskFemale.gameObject.SetActive(_currentFrecklesMaskFemale.gameObject.activeSelf);

                    _screenshotFrecklesFemale.sprite = _currentFrecklesFemale.sprite;
                    _screenshotFrecklesFemale.color = _currentFrecklesFemale.color;
                    _screenshotFrecklesFemale.gameObject.SetActive(_currentFrecklesFemale.gameObject.activeSelf);

                    _screenshotFrecklesMaskFemale.sprite = _currentFrecklesMaskFemale.sprite;
                    _screenshotFrecklesMaskFemale.color = _currentFrecklesMaskFemale.color;

                    //Earrings - OK

                    _screenshotEarringsFemale.SetActive(true);
                    _screenshotEarringsMale.SetActive(false);

                    // The earring aliases chosen here are used after the switch, where sprite and
                    // Image.enabled are copied. FixEarrings later sets the active state of the
                    // same objects from the hairstyle, so an earring shows only if both allow it.
                    _currentEarringsL = _currentEarringsFemaleL;
                    _currentEarringsR = _currentEarringsFemaleR;

                    _screenshotEarringsL = _screenshotEarringsFemaleL;
                    _screenshotEarringsR = _screenshotEarringsFemaleR;

                    //Necklace - OK

                    _screenshotNecklaceLayersMale.SetActive(false);
                    _screenshotNecklaceLayersFemale.SetActive(true);
                    

                    // Necklace aliases for the shared necklace block after the switch, which
                    // copies both sprites and decides visibility from the necklace alone.
                    _currentNecklace = _currentNecklaceFemale;
                    _currentNecklaceShadow = _currentNecklaceShadowFemale;

                    _screenshotNecklace = _screenshotNecklaceFemale;
                    _screenshotNecklaceShadow = _screenshotNecklaceShadowFemale;

                    //Mouth & Lips - OK

                    _screenshotMaleMouthLayers.SetActive(false);
                    _screenshotFemaleMouthLayers.SetActive(true);
                    // Only the sprite is copied for the female mouth. Its colour and enabled state
                    // stay as they are on the screenshot canvas.
                    _screenshotFemaleMouth.sprite = _currentFemaleMouth.sprite;

                    //Beard - OK

                    _screenshotBeardLayers.SetActive(false);

                    //Glasses - OK

                    _screenshotGlassesLayersFemale.SetActive(true);
                    _screenshotGlassesLayersMale.SetActive(false);

                    // These aliases drive the shared glasses block after the switch, which mirrors
                    // all four layers in the same way for either gender.
                    _screenshotGlasses = _screenshotGlassesFemale;
                    _screenshotGlassesLinearlight = _screenshotGlassesLinearlightFemale;
                    _screenshotGlassesMultiply = _screenshotGlassesMultiplyFemale;
                    _screenshotGlassesSoftlight = _screenshotGlassesSoftlightFemale;

                    _currentGlasses = _currentGlassesFemale;
                    _currentGlassesLinearlight = _currentGlassesLinearlightFemale;
                    _currentGlassesMultiply = _currentGlassesMultiplyFemale;
                    _currentGlassesSoftlight = _currentGlassesSoftlightFemale;

                    break;
                }
            // Male setup mirrors the female case on the male groups, with these differences:
            // outfit layers are not restacked and pOutfitOrder is unused, primary outfit layers
            // copy only while enabled, the mouth has six layers, and the beard group is shown and
            // mirrored.
            case Doll.Gender.Male:
                {
                    Debug.Log("SCREENSHOT: CURRENT DOLL IS MALE");

                    _screenshotEyesWhiteMale.gameObject.SetActive(true);
                    _screenshotEyesWhiteFemale.gameObject.SetActive(false);

                    _screenshotEyesWhite = _screenshotEyesWhiteMale;
                    _currentEyesWhite = _currentEyesWhiteMale;

                    Debug.Log("Screenshot eyes white: " + _screenshotEyesWhite, _screenshotEyesWhite);
                    Debug.Log("Screenshot eyes white null: " + (_screenshotEyesWhite == null), _screenshotEyesWhite);

                    _screenshotEyesMale.SetActive(true);
                    _screenshotEyesFemale.SetActive(false);

                    _screenshotEyesPupils = _screenshotEyesPupilsMale;
                    _screenshotEyesBase = _screenshotEyesBaseMale;
                    _screenshotEyesHighlights = _screenshotEyesHighlightsMale;
                    _screenshotEyesOutline = _screenshotEyesOutlineMale;
                    _screenshotEyesShadows = _screenshotEyesShadowsMale;
                    _screenshotEyesReflection = _screenshotEyesReflectionMale;
                    _screenshotEyesSpeculars = _screenshotEyesSpecularsMale;

                    _currentEyesPupils = _currentEyesPupilsMale;
                    _currentEyesBase = _currentEyesBaseMale;
                    _currentEyesHighlights = _currentEyesHighlightsMale;
                    _currentEyesOutline = _currentEyesOutlineMale;
                    _currentEyesShadows = _currentEyesShadowsMale;
                    _currentEyesReflection = _currentEyesReflectionMale;
                    _currentEyesSpeculars = _currentEyesSpecularsMale;

                    // The male screenshot eye-shadows layer takes its colour from the live outline
                    // layer. The shared eye code later copies only its sprite, from the live
                    // shadows layer.
                    _screenshotEyesShadows.color = _currentEyesOutline.color;
                    _screenshotEyelashesFemale.gameObject.SetActive(false);
                    _screenshotEyelashesMale.gameObject.SetActive(true);
                    _screenshotEyelashes = _screenshotEyelashesMale;
                    _currentEyelashes = _currentEyelashesMale;

                    _screenshotEyebrowsFemale.SetActive(false);
                    _screenshotEyebrowsMale.SetActive(true);

                    _currentEyebrowsHairs = _currentEyebrowsHairsMale;
                    _currentEyebrowsHairsHighlight = _currentEyebrowsHairsHighlightMale;
                    _currentEyebrowsHairsShadow = _currentEyebrowsHairsShadowMale;

                    _currentEyebrowsShape = _currentEyebrowsShapeMale;
                    _currentEyebrowsShapeHighlight = _currentEyebrowsShapeHighlightMale;
                    _currentEyebrowsShapeShadow = _currentEyebrowsShapeShadowMale;

                    _screenshotEyebrowsHairs = _screenshotEyebrowsHairsMale;
                    _screenshotEyebrowsHairsHighlight = _screenshotEyebrowsHairsHighlightMale;
                    _screenshotEyebrowsHairsShadow = _screenshotEyebrowsHairsShadowMale;

                    _screenshotEyebrowsShape = _screenshotEyebrowsShapeMale;
                    _screenshotEyebrowsShapeHighlight = _screenshotEyebrowsShapeHighlightMale;
                    _screenshotEyebrowsShapeShadow = _screenshotEyebrowsShapeShadowMale;
                    _skinMask.sprite = _maskSpriteMale;

                    // Only the male outfit group is shown. Because the female layers are inactive,
                    // their sibling order from an earlier female capture does not affect this
                    // picture.
                    _screenshotOutfitLayersFemale.SetActive(false);
                    _screenshotOutfitLayersMale.SetActive(true);

                    //Fixing outfit!

                    if (_currentPrimaryOutfitSkinMale.enabled == true)
                    {
                        // Male primary outfit layers copy sprite and colour only while their
                        // source is enabled, as the secondary layers do. The male outfit has no
                        // MultiplyTexture layer, so it has eight layers per outfit instead of
                        // nine.
                        _screenshotPrimaryOutfitSkinMale.GetComponent<BlendModeEffect>().enabled = true;
                        Debug.Log("Primary skin different from null!");
                        _screenshotPrimaryOutfitSkinMale.sprite = _currentPrimaryOutfitSkinMale.sprite;
                        _screenshotPrimaryOutfitSkinMale.color = _currentPrimaryOutfitSkinMale.color;
                        _screenshotPrimaryOutfitSkinMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotPrimaryOutfitSkinMale.GetComponent<BlendModeEffect>().enabled = false;
                        Debug.Log("Primary skin is null!");
                        _screenshotPrimaryOutfitSkinMale.enabled = false;
                    }

                    if (_currentPrimaryOutfitMainMale.enabled == true)
                    {
                        Debug.Log("Primary Main different from null!");
                        _screenshotPrimaryOutfitMainMale.sprite = _currentPrimaryOutfitMainMale.sprite;
                        _screenshotPrimaryOutfitMainMale.color = _currentPrimaryOutfitMainMale.color;
                        _screenshotPrimaryOutfitMainMale.enabled = true;
                    }

                    else 
                    {
                        Debug.Log("Primary Main is null!");
                        _screenshotPrimaryOutfitMainMale.enabled = false;
                    }

                    if (_currentPrimaryOutfitShadowMale.enabled == true)
                    {
                        _screenshotPrimaryOutfitShadowMale.sprite = _currentPrimaryOutfitShadowMale.sprite;
                        _screenshotPrimaryOutfitShadowMale.color = _currentPrimaryOutfitShadowMale.color;
                        _screenshotPrimaryOutfitShadowMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotPrimaryOutfitShadowMale.enabled = false;
                    }

                    if (_currentPrimaryOutfitDarkerMale.enabled == true)
                    {
                        _screenshotPrimaryOutfitDarkerMale.sprite = _currentPrimaryOutfitDarkerMale.sprite;
                        _screenshotPrimaryOutfitDarkerMale.color = _currentPrimaryOutfitDarkerMale.color;
                        _screenshotPrimaryOutfitDarkerMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotPrimaryOutfitDarkerMale.enabled = false;
                    }

                    if (_currentPrimaryOutfitHighlightsMale.enabled == true)
                    {
                        _screenshotPrimaryOutfitHighlightsMale.sprite = _currentPrimaryOutfitHighlightsMale.sprite;
                        _screenshotPrimaryOutfitHighlightsMale.color = _currentPrimaryOutfitHighlightsMale.color;
                        _screenshotPrimaryOutfitHighlightsMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotPrimaryOutfitHighlightsMale.enabled = false;
                    }

                    if (_currentPrimaryOutfitOutlinesMale.enabled == true)
                    {
                        _screenshotPrimaryOutfitOutlinesMale.sprite = _currentPrimaryOutfitOutlinesMale.sprite;
                        _screenshotPrimaryOutfitOutlinesMale.color = _currentPrimaryOutfitOutlinesMale.color;
                        _screenshotPrimaryOutfitOutlinesMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotPrimaryOutfitOutlinesMale.enabled = false;
                    }

                    if (_currentPrimaryOutfitTexturesMale.enabled == true)
                    {
                        _screenshotPrimaryOutfitTexturesMale.GetComponent<BlendModeEffect>().enabled = true;
                        _screenshotPrimaryOutfitTexturesMale.sprite = _currentPrimaryOutfitTexturesMale.sprite;
                        _screenshotPrimaryOutfitTexturesMale.color = _currentPrimaryOutfitTexturesMale.color;
                        _screenshotPrimaryOutfitTexturesMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotPrimaryOutfitTexturesMale.GetComponent<BlendModeEffect>().enabled = false;
                        _screenshotPrimaryOutfitTexturesMale.enabled = false;
                    }

                    if (_currentPrimaryOutfitStillMale.enabled == true)
                    {
                        _screenshotPrimaryOutfitStillMale.sprite = _currentPrimaryOutfitStillMale.sprite;
                        _screenshotPrimaryOutfitStillMale.color = _currentPrimaryOutfitStillMale.color;
                        _screenshotPrimaryOutfitStillMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotPrimaryOutfitStillMale.enabled = false;
                    }

                    if (_currentSecondaryOutfitSkinMale.enabled == true)
                    {
                        _screenshotSecondaryOutfitSkinMale.GetComponent<BlendModeEffect>().enabled = true;
                        _screenshotSecondaryOutfitSkinMale.sprite = _currentSecondaryOutfitSkinMale.sprite;
                        _screenshotSecondaryOutfitSkinMale.color = _currentSecondaryOutfitSkinMale.color;
                        _screenshotSecondaryOutfitSkinMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotSecondaryOutfitSkinMale.GetComponent<BlendModeEffect>().enabled = false;
                        _screenshotSecondaryOutfitSkinMale.enabled = false;
                    }

                    if (_currentSecondaryOutfitMainMale.enabled == true)
                    {
                        _screenshotSecondaryOutfitMainMale.sprite = _currentSecondaryOutfitMainMale.sprite;
                        _screenshotSecondaryOutfitMainMale.color = _currentSecondaryOutfitMainMale.color;
                        _screenshotSecondaryOutfitMainMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotSecondaryOutfitMainMale.enabled = false;
                    }

                    if (_currentSecondaryOutfitShadowMale.enabled == true)
                    {
                        _screenshotSecondaryOutfitShadowMale.sprite = _currentSecondaryOutfitShadowMale.sprite;
                        _screenshotSecondaryOutfitShadowMale.color = _currentSecondaryOutfitShadowMale.color;
                        _screenshotSecondaryOutfitShadowMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotSecondaryOutfitShadowMale.enabled = false;
                    }

                    if (_currentSecondaryOutfitDarkerMale.enabled == true)
                    {
                        _screenshotSecondaryOutfitDarkerMale.sprite = _currentSecondaryOutfitDarkerMale.sprite;
                        _screenshotSecondaryOutfitDarkerMale.color = _currentSecondaryOutfitDarkerMale.color;
                        _screenshotSecondaryOutfitDarkerMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotSecondaryOutfitDarkerMale.enabled = false;
                    }

                    if (_currentSecondaryOutfitHighlightsMale.enabled == true)
                    {
                        _screenshotSecondaryOutfitHighlightsMale.sprite = _currentSecondaryOutfitHighlightsMale.sprite;
                        _screenshotSecondaryOutfitHighlightsMale.color = _currentSecondaryOutfitHighlightsMale.color;
                        _screenshotSecondaryOutfitHighlightsMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotSecondaryOutfitHighlightsMale.enabled = false;
                    }

                    if (_currentSecondaryOutfitOutlinesMale.enabled == true)
                    {
                        _screenshotSecondaryOutfitOutlinesMale.sprite = _currentSecondaryOutfitOutlinesMale.sprite;
                        _screenshotSecondaryOutfitOutlinesMale.color = _currentSecondaryOutfitOutlinesMale.color;
                        _screenshotSecondaryOutfitOutlinesMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotSecondaryOutfitOutlinesMale.enabled = false;
                    }

                    if (_currentSecondaryOutfitTexturesMale.enabled == true)
                    {
                        _screenshotSecondaryOutfitTexturesMale.GetComponent<BlendModeEffect>().enabled = true;
                        _screenshotSecondaryOutfitTexturesMale.sprite = _currentSecondaryOutfitTexturesMale.sprite;
                        _screenshotSecondaryOutfitTexturesMale.color = _currentSecondaryOutfitTexturesMale.color;
                        _screenshotSecondaryOutfitTexturesMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotSecondaryOutfitTexturesMale.GetComponent<BlendModeEffect>().enabled = false;
                        _screenshotSecondaryOutfitTexturesMale.enabled = false;
                    }

                    if (_currentSecondaryOutfitStillMale.enabled == true)
                    {
                        _screenshotSecondaryOutfitStillMale.sprite = _currentSecondaryOutfitStillMale.sprite;
                        _screenshotSecondaryOutfitStillMale.color = _currentSecondaryOutfitStillMale.color;
                        _screenshotSecondaryOutfitStillMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotSecondaryOutfitStillMale.enabled = false;
                    }

                    // The male sweater group is shown and the female one hidden. The blocks below
                    // then mirror the sixteen male sweater layers one by one.
                    _screenshotSweaterLayersFemale.SetActive(false);
                    _screenshotSweaterLayersMale.SetActive(true);

                    if (_currentPrimarySweaterSkinMale.enabled == true)
                    {
                        _screenshotPrimarySweaterSkinMale.GetComponent<BlendModeEffect>().enabled = true;
                        Debug.Log("Primary skin different from null!");
                        _screenshotPrimarySweaterSkinMale.sprite = _currentPrimarySweaterSkinMale.sprite;
                        _screenshotPrimarySweaterSkinMale.color = _currentPrimarySweaterSkinMale.color;
                        _screenshotPrimarySweaterSkinMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotPrimarySweaterSkinMale.GetComponent<BlendModeEffect>().enabled = false;
                        Debug.Log("Primary skin is null!");
                        _screenshotPrimarySweaterSkinMale.enabled = false;
                    }

                    if (_currentPrimarySweaterMainMale.enabled == true)
                    {
                        Debug.Log("Primary Main different from null!");
                        _screenshotPrimarySweaterMainMale.sprite = _currentPrimarySweaterMainMale.sprite;
                        _screenshotPrimarySweaterMainMale.color = _currentPrimarySweaterMainMale.color;
                        _screenshotPrimarySweaterMainMale.enabled = true;
                    }

                    else 
                    {
                        Debug.Log("Primary Main is null!");
                        _screenshotPrimarySweaterMainMale.enabled = false;
                    }

                    if (_currentPrimarySweaterShadowMale.enabled == true)
                    {
                        _screenshotPrimarySweaterShadowMale.sprite = _currentPrimarySweaterShadowMale.sprite;
                        _screenshotPrimarySweaterShadowMale.color = _currentPrimarySweaterShadowMale.color;
                        _screenshotPrimarySweaterShadowMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotPrimarySweaterShadowMale.enabled = false;
                    }

                    if (_currentPrimarySweaterDarkerMale.enabled == true)
                    {
                        _screenshotPrimarySweaterDarkerMale.sprite = _currentPrimarySweaterDarkerMale.sprite;
                        _screenshotPrimarySweaterDarkerMale.color = _currentPrimarySweaterDarkerMale.color;
                        _screenshotPrimarySweaterDarkerMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotPrimarySweaterDarkerMale.enabled = false;
                    }

                    if (_currentPrimarySweaterHighlightsMale.enabled == true)
                    {
                        _screenshotPrimarySweaterHighlightsMale.sprite = _currentPrimarySweaterHighlightsMale.sprite;
                        _screenshotPrimarySweaterHighlightsMale.color = _currentPrimarySweaterHighlightsMale.color;
                        _screenshotPrimarySweaterHighlightsMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotPrimarySweaterHighlightsMale.enabled = false;
                    }

                    if (_currentPrimarySweaterOutlinesMale.enabled == true)
                    {
                        _screenshotPrimarySweaterOutlinesMale.sprite = _currentPrimarySweaterOutlinesMale.sprite;
                        _screenshotPrimarySweaterOutlinesMale.color = _currentPrimarySweaterOutlinesMale.color;
                        _screenshotPrimarySweaterOutlinesMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotPrimarySweaterOutlinesMale.enabled = false;
                    }

                    if (_currentPrimarySweaterTexturesMale.enabled == true)
                    {
                        _screenshotPrimarySweaterTexturesMale.GetComponent<BlendModeEffect>().enabled = true;
                        _screenshotPrimarySweaterTexturesMale.sprite = _currentPrimarySweaterTexturesMale.sprite;
                        _screenshotPrimarySweaterTexturesMale.color = _currentPrimarySweaterTexturesMale.color;
                        _screenshotPrimarySweaterTexturesMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotPrimarySweaterTexturesMale.GetComponent<BlendModeEffect>().enabled = false;
                        _screenshotPrimarySweaterTexturesMale.enabled = false;
                    }

                    if (_currentPrimarySweaterStillMale.enabled == true)
                    {
                        _screenshotPrimarySweaterStillMale.sprite = _currentPrimarySweaterStillMale.sprite;
                        _screenshotPrimarySweaterStillMale.color = _currentPrimarySweaterStillMale.color;
                        _screenshotPrimarySweaterStillMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotPrimarySweaterStillMale.enabled = false;
                    }

                    if (_currentSecondarySweaterSkinMale.enabled == true)
                    {
                        _screenshotSecondarySweaterSkinMale.GetComponent<BlendModeEffect>().enabled = true;
                        _screenshotSecondarySweaterSkinMale.sprite = _currentSecondarySweaterSkinMale.sprite;
                        _screenshotSecondarySweaterSkinMale.color = _currentSecondarySweaterSkinMale.color;
                        _screenshotSecondarySweaterSkinMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotSecondarySweaterSkinMale.GetComponent<BlendModeEffect>().enabled = false;
                        _screenshotSecondarySweaterSkinMale.enabled = false;
                    }

                    if (_currentSecondarySweaterMainMale.enabled == true)
                    {
                        _screenshotSecondarySweaterMainMale.sprite = _currentSecondarySweaterMainMale.sprite;
                        _screenshotSecondarySweaterMainMale.color = _currentSecondarySweaterMainMale.color;
                        _screenshotSecondarySweaterMainMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotSecondarySweaterMainMale.enabled = false;
                    }

                    if (_currentSecondarySweaterShadowMale.enabled == true)
                    {
                        _screenshotSecondarySweaterShadowMale.sprite = _currentSecondarySweaterShadowMale.sprite;
                        _screenshotSecondarySweaterShadowMale.color = _currentSecondarySweaterShadowMale.color;
                        _screenshotSecondarySweaterShadowMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotSecondarySweaterShadowMale.enabled = false;
                    }

                    if (_currentSecondarySweaterDarkerMale.enabled == true)
                    {
                        _screenshotSecondarySweaterDarkerMale.sprite = _currentSecondarySweaterDarkerMale.sprite;
                        _screenshotSecondarySweaterDarkerMale.color = _currentSecondarySweaterDarkerMale.color;
                        _screenshotSecondarySweaterDarkerMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotSecondarySweaterDarkerMale.enabled = false;
                    }

                    if (_currentSecondarySweaterHighlightsMale.enabled == true)
                    {
                        _screenshotSecondarySweaterHighlightsMale.sprite = _currentSecondarySweaterHighlightsMale.sprite;
                        _screenshotSecondarySweaterHighlightsMale.color = _currentSecondarySweaterHighlightsMale.color;
                        _screenshotSecondarySweaterHighlightsMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotSecondarySweaterHighlightsMale.enabled = false;
                    }

                    if (_currentSecondarySweaterOutlinesMale.enabled == true)
                    {
                        _screenshotSecondarySweaterOutlinesMale.sprite = _currentSecondarySweaterOutlinesMale.sprite;
                        _screenshotSecondarySweaterOutlinesMale.color = _currentSecondarySweaterOutlinesMale.color;
                        _screenshotSecondarySweaterOutlinesMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotSecondarySweaterOutlinesMale.enabled = false;
                    }

                    if (_currentSecondarySweaterTexturesMale.enabled == true)
                    {
                        _screenshotSecondarySweaterTexturesMale.GetComponent<BlendModeEffect>().enabled = true;
                        _screenshotSecondarySweaterTexturesMale.sprite = _currentSecondarySweaterTexturesMale.sprite;
                        _screenshotSecondarySweaterTexturesMale.color = _currentSecondarySweaterTexturesMale.color;
                        _screenshotSecondarySweaterTexturesMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotSecondarySweaterTexturesMale.GetComponent<BlendModeEffect>().enabled = false;
                        _screenshotSecondarySweaterTexturesMale.enabled = false;
                    }

                    if (_currentSecondarySweaterStillMale.enabled == true)
                    {
                        _screenshotSecondarySweaterStillMale.sprite = _currentSecondarySweaterStillMale.sprite;
                        _screenshotSecondarySweaterStillMale.color = _currentSecondarySweaterStillMale.color;
                        _screenshotSecondarySweaterStillMale.enabled = true;
                    }

                    else 
                    {
                        _screenshotSecondarySweaterStillMale.enabled = false;
                    }


                    //Freckles

                    _screenshotFrecklesFemale.gameObject.SetActive(false);
                    // The freckles are mirrored as in the female branch, on the male images, with
                    // the female freckles object switched off.
                    _screenshotFrecklesMale.gameObject.SetActive(true);

                    _screenshotFrecklesMale.sprite = _currentFrecklesMale.sprite;
                    _screenshotFrecklesMaskMale.gameObject.SetActive(_currentFrecklesMaskMale.gameObject.activeSelf);

                    _screenshotFrecklesMale.sprite = _currentFrecklesMale.sprite;
                    _screenshotFrecklesMale.color = _currentFrecklesMale.color;
                    _screenshotFrecklesMale.gameObject.SetActive(_currentFrecklesMale.gameObject.activeSelf);

                    _screenshotFrecklesMaskMale.sprite = _currentFrecklesMaskMale.sprite;
                    _screenshotFrecklesMaskMale.color = _currentFrecklesMaskMale.color;

                    //Earrings - OK

                    _screenshotEarringsMale.SetActive(true);
                    _screenshotEarringsFemale.SetActive(false);

                    // The male earring aliases are set here. The shared code and FixEarrings then
                    // treat them exactly as in the female case.
                    _currentEarringsL = _currentEarringsMaleL;
                    _currentEarringsR = _currentEarringsMaleR;

                    _screenshotEarringsL = _screenshotEarringsMaleL;
                    _screenshotEarringsR = _screenshotEarringsMaleR;

                    //Necklace - OK

                    _screenshotNecklaceLayersFemale.SetActive(false);
                    _screenshotNecklaceLayersMale.SetActive(true);

                    _currentNecklace = _currentNecklaceMale;
                    _currentNecklaceShadow = _currentNecklaceShadowMale;

                    _screenshotNecklace = _screenshotNecklaceMale;
                    _screenshotNecklaceShadow = _screenshotNecklaceShadowMale;

                    //Mouth & Lips - OK

                    _screenshotFemaleMouthLayers.SetActive(false);
                    _screenshotMaleMouthLayers.SetActive(true);


                    // For the black mouth layer, the sprite is copied and the layer shown only while
                    // the source is enabled. Its colour is copied below in either case.
                    if (_currentMaleMouthBlack.enabled == true)
                    {
                        _screenshotMaleMouthBlack.sprite = _currentMaleMouthBlack.sprite;
                        _screenshotMaleMouthBlack.enabled = true;
                    }

                    else 
                    {
                        _screenshotMaleMouthBlack.enabled = false;
                    }

                    // The other five male mouth layers get their sprite here and their colour
                    // below. They keep whatever enabled state they already have on the screenshot
                    // canvas.
                    _screenshotMaleMouthMain.sprite = _currentMaleMouthMain.sprite;
                    _screenshotMaleMouthShadows.sprite = _currentMaleMouthShadows.sprite;
                    _screenshotMaleMouthHighlights.sprite = _currentMaleMouthHighlights.sprite;
                    _screenshotMaleMouthOutlines.sprite = _currentMaleMouthOutlines.sprite;
                    _screenshotMaleMouthDarker.sprite = _currentMaleMouthDarker.sprite;
                    
                    _screenshotMaleMouthBlack.color = _currentMaleMouthBlack.color;
                    _screenshotMaleMouthMain.color = _currentMaleMouthMain.color;
                    _screenshotMaleMouthShadows.color = _currentMaleMouthShadows.color;
                    _screenshotMaleMouthHighlights.color = _currentMaleMouthHighlights.color;
                    _screenshotMaleMouthOutlines.color = _currentMaleMouthOutlines.color;
                    _screenshotMaleMouthDarker.color = _currentMaleMouthDarker.color;

                    //Beard - OK

                    _screenshotBeardLayers.SetActive(true);

                    // Each beard layer mirrors its source: an enabled source enables the target
                    // and then copies sprite and colour, while a disabled one only hides it. The
                    // skin layer also switches its BlendModeEffect.
                    if (_currentBeardSkin.enabled == true)
                    {
                        _screenshotBeardSkin.GetComponent<BlendModeEffect>().enabled = true;
                        _screenshotBeardSkin.enabled = true;
                        _screenshotBeardSkin.sprite = _currentBeardSkin.sprite;
                        _screenshotBeardSkin.color = _currentBeardSkin.color;
                    }

                    else 
                    {
                        _screenshotBeardSkin.GetComponent<BlendModeEffect>().enabled = false;
                        _screenshotBeardSkin.enabled = false;
                    }

                    if (_currentBeardBlur.enabled == true)
                    {
                        _screenshotBeardBlur.enabled = true;
                        _screenshotBeardBlur.sprite = _currentBeardBlur.sprite;
                        _screenshotBeardBlur.color = _currentBeardBlur.color;
                    }

                    else 
                    {
                        _screenshotBeardBlur.enabled = false;
                    }

                    if (_currentBeardMain.enabled == true)
                    {
                        _screenshotBeardMain.enabled = true;
                        _screenshotBeardMain.sprite = _currentBeardMain.sprite;
                        _screenshotBeardMain.color = _currentBeardMain.color;
                    }

                    else 
                    {
                        _screenshotBeardMain.enabled = false;
                    }

                    if (_currentBeardShadows.enabled == true)
                    {
                        _screenshotBeardShadows.enabled = true;
                        _screenshotBeardShadows.sprite = _currentBeardShadows.sprite;
                        _screenshotBeardShadows.color = _currentBeardShadows.color;
                    }

                    else 
                    {
                        _screenshotBeardShadows.enabled = false;
                    }

                    if (_currentBeardDarker.enabled == true)
                    {
                        _screenshotBeardDarker.enabled = true;
                        _screenshotBeardDarker.sprite = _currentBeardDarker.sprite;
                        _screenshotBeardDarker.color = _currentBeardDarker.color;
                    }

                    else 
                    {
                        _screenshotBeardDarker.enabled = false;
                    }

                    if (_currentBeardHighlights.enabled == true)
                    {
                        _screenshotBeardHighlights.enabled = true;
                        _screenshotBeardHighlights.sprite = _currentBeardHighlights.sprite;
                        _screenshotBeardHighlights.color = _currentBeardHighlights.color;
                    }

                    else 
                    {
                        _screenshotBeardHighlights.enabled = false;
                    }

                    if (_currentBeardOutlines.enabled == true)
                    {
                        _screenshotBeardOutlines.enabled = true;
                        _screenshotBeardOutlines.sprite = _currentBeardOutlines.sprite;
                        _screenshotBeardOutlines.color = _currentBeardOutlines.color;
                    }

                    else 
                    {
                        _screenshotBeardOutlines.enabled = false;
                    }

                    //Glasses - OK

                    _screenshotGlassesLayersFemale.SetActive(false);
                    _screenshotGlassesLayersMale.SetActive(true);

                    _screenshotGlasses = _screenshotGlassesMale;
                    _screenshotGlassesLinearlight = _screenshotGlassesLinearlightMale;
                    _screenshotGlassesMultiply = _screenshotGlassesMultiplyMale;
                    _screenshotGlassesSoftlight = _screenshotGlassesSoftlightMale;

                    _currentGlasses = _currentGlassesMale;
                    _currentGlassesLinearlight = _currentGlassesLinearlightMale;
                    _currentGlassesMultiply = _currentGlassesMultiplyMale;
                    _currentGlassesSoftlight = _currentGlassesSoftlightMale;

                    break;
                }
            // Any other gender value changes no layer group or alias. The code below then works
            // through whatever aliases an earlier capture left.
            default:
                {
                    break;
                }
        }

        

        //Glasses

            if (_currentGlassesMultiply.enabled == true)
            {
                // Unlike the outfit layers, the glasses layers toggle both the Image and its
                // GameObject, and a disabled source leaves the previous sprite on the hidden
                // target.
                _screenshotGlassesMultiply.gameObject.GetComponent<BlendModeEffect>().enabled = true; 
                _screenshotGlassesMultiply.sprite = _currentGlassesMultiply.sprite;
                _screenshotGlassesMultiply.enabled = true;
                _screenshotGlassesMultiply.gameObject.SetActive(true);
            }

            else 
            {
                _screenshotGlassesMultiply.gameObject.GetComponent<BlendModeEffect>().enabled = false; 
                _screenshotGlassesMultiply.enabled = false;
                _screenshotGlassesMultiply.gameObject.SetActive(false);
            }

            if (_currentGlassesLinearlight.enabled == true)
            {
                _screenshotGlassesLinearlight.gameObject.GetComponent<BlendModeEffect>().enabled = true; 
                _screenshotGlassesLinearlight.sprite = _currentGlassesLinearlight.sprite;
                _screenshotGlassesLinearlight.enabled = true;
                _screenshotGlassesLinearlight.gameObject.SetActive(true);
            }

            else 
            {
                _screenshotGlassesLinearlight.gameObject.GetComponent<BlendModeEffect>().enabled = false; 
                _screenshotGlassesLinearlight.enabled = false;
                _screenshotGlassesLinearlight.gameObject.SetActive(false);
            }

            if (_currentGlassesSoftlight.enabled == true)
            {
                _screenshotGlassesSoftlight.gameObject.GetComponent<BlendModeEffect>().enabled = true; 
                _screenshotGlassesSoftlight.sprite = _currentGlassesSoftlight.sprite;
                _screenshotGlassesSoftlight.enabled = true;
                _screenshotGlassesSoftlight.gameObject.SetActive(true);
            }

            else 
            {
                _screenshotGlassesSoftlight.gameObject.GetComponent<BlendModeEffect>().enabled = false; 
                _screenshotGlassesSoftlight.enabled = false;
                _screenshotGlassesSoftlight.gameObject.SetActive(false);
            }

            // The plain glasses layer has no BlendModeEffect. Only its sprite, Image and
            // GameObject follow the source.
            if (_currentGlasses.enabled == true)
            {
                _screenshotGlasses.sprite = _currentGlasses.sprite;
                _screenshotGlasses.enabled = true;
                _screenshotGlasses.gameObject.SetActive(true);
            }

            else 
            {
                _screenshotGlasses.enabled = false;
                _screenshotGlasses.gameObject.SetActive(false);
            }

        // childCount is read after SetParent, so it already includes the glasses. For example, a
        // hair container with nine other children has ten after the move, and index 6 leaves three
        // siblings drawn over the glasses.
        if (pPlacingGlassesBehindStill == true)
        {
            _glassesTransform.SetParent(_hairTransform);
            _glassesTransform.SetSiblingIndex(_hairTransform.childCount - 4);
        }

        else 
        {
            // Otherwise the glasses return under the picture root as its last child, so they are
            // drawn over every other layer there.
            _glassesTransform.SetParent(_pictureTransform);
            _glassesTransform.SetAsLastSibling();
        }

        // The earring sprites and Image.enabled flags come from the aliases set in the switch.
        // Visibility in the picture also depends on the GameObject active state that FixEarrings
        // sets just before the final wait.
        _screenshotEarringsR.sprite = _currentEarringsR.sprite;
        _screenshotEarringsL.sprite = _currentEarringsL.sprite;
        _screenshotEarringsL.enabled = _currentEarringsL.enabled;
        _screenshotEarringsR.enabled = _currentEarringsR.enabled;
        Debug.Log("Screenshot eyes white null: " + (_screenshotEyesWhite == null), _screenshotEyesWhite);
        Debug.Log("Current eyes white null: " + (_currentEyesWhite == null), _currentEyesWhite);
        // Each eye layer carries over only one property: the sprite for white, pupils, shadows and
        // speculars, and the colour for base, highlights, outline and reflection. Everything else
        // keeps what the screenshot canvas already has.
        _screenshotEyesWhite.sprite = _currentEyesWhite.sprite;
        _screenshotEyesPupils.sprite = _currentEyesPupils.sprite;
        _screenshotEyesBase.color = _currentEyesBase.color;
        _screenshotEyesHighlights.color = _currentEyesHighlights.color;
        _screenshotEyesOutline.color = _currentEyesOutline.color;
        _screenshotEyesShadows.sprite = _currentEyesShadows.sprite;
        _screenshotEyesReflection.color = _currentEyesReflection.color;
        _screenshotEyesSpeculars.sprite = _currentEyesSpeculars.sprite;

        // Only the skin sprite is copied. Its colour and enabled state are not mirrored, and its
        // shape is also limited by the gender-specific skin mask set in the switch.
        _screenshotSkin.sprite = _currentSkin.sprite;

        if (_currentEyelashes.sprite == null || _currentEyelashes.enabled == false)
        {
            _screenshotEyelashes.enabled = false;
        }

        else 
        {
            _screenshotEyelashes.enabled = true;
            _screenshotEyelashes.sprite = _currentEyelashes.sprite;
        }

        // All six eyebrow layers of the chosen gender copy sprite and colour. None of them mirrors
        // the enabled flag, so hiding a live eyebrow layer does not hide its copy.
        _screenshotEyebrowsHairs.sprite = _currentEyebrowsHairs.sprite;
        _screenshotEyebrowsHairsHighlight.sprite = _currentEyebrowsHairsHighlight.sprite;
        _screenshotEyebrowsHairsShadow.sprite = _currentEyebrowsHairsShadow.sprite;
        _screenshotEyebrowsShape.sprite = _currentEyebrowsShape.sprite;
        _screenshotEyebrowsShapeHighlight.sprite = _currentEyebrowsShapeHighlight.sprite;
        _screenshotEyebrowsShapeShadow.sprite = _currentEyebrowsShapeShadow.sprite;

        _screenshotEyebrowsHairs.color = _currentEyebrowsHairs.color;
        _screenshotEyebrowsHairsHighlight.color = _currentEyebrowsHairsHighlight.color;
        _screenshotEyebrowsHairsShadow.color = _currentEyebrowsHairsShadow.color;
        _screenshotEyebrowsShape.color = _currentEyebrowsShape.color;
        _screenshotEyebrowsShapeHighlight.color = _currentEyebrowsShapeHighlight.color;
        _screenshotEyebrowsShapeShadow.color = _currentEyebrowsShapeShadow.color;

        // Hairs and Shape layers get sprite and colour for either gender, with no enabled-state
        // mirroring.
        _screenshotHairs.sprite = _currentHairs.sprite;
        _screenshotHairsHighlight.sprite = _currentHairsHighlight.sprite;
        _screenshotHairsShadow.sprite = _currentHairsShadow.sprite;
        _screenshotShape.sprite = _currentShape.sprite;
        _screenshotShapeHighlight.sprite = _currentShapeHighlight.sprite;
        _screenshotShapeShadow.sprite = _currentShapeShadow.sprite;

        _screenshotHairs.color = _currentHairs.color;
        _screenshotHairsHighlight.color = _currentHairsHighlight.color;
        _screenshotHairsShadow.color = _currentHairsShadow.color;
        _screenshotShape.color = _currentShape.color;
        _screenshotShapeHighlight.color = _currentShapeHighlight.color;
        _screenshotShapeShadow.color = _currentShapeShadow.color;

        // Both necklace sprites are copied before visibility is decided, so a hidden necklace
        // still holds the current sprite.
        _screenshotNecklaceShadow.sprite = _currentNecklaceShadow.sprite;
        _screenshotNecklace.sprite = _currentNecklace.sprite;

        // The shadow follows the necklace's enabled flag, not its own. A visible necklace always
        // brings a visible shadow with an active BlendModeEffect, and a hidden necklace hides
        // both.
        if (_currentNecklace.enabled == false)
        {
            _screenshotNecklace.enabled = false;
            _screenshotNecklaceShadow.GetComponent<BlendModeEffect>().enabled = false;
            _screenshotNecklaceShadow.enabled = false;
            Debug.Log("NECKLACE DISABLED: " + (!_screenshotNecklace.enabled), _screenshotNecklace.gameObject);
            Debug.Log("NECKLACE SHADOW DISABLED: " + (!_screenshotNecklaceShadow.enabled), _screenshotNecklaceShadow.gameObject);
        }
        
        else 
        {
            _screenshotNecklaceShadow.GetComponent<BlendModeEffect>().enabled = true;
            _screenshotNecklaceShadow.enabled = true;
            _screenshotNecklace.enabled = true;
        }

        // All nine hairstyle layers copy sprite and colour first. The blocks below then enable
        // each layer only when its copied sprite is non-null.
        _screenshotHairstyleBack.sprite = _currentHairstyleBack.sprite;
        _screenshotHairstyleBack.color = _currentHairstyleBack.color;
        _screenshotHairstyleSkin.sprite = _currentHairstyleSkin.sprite;
        _screenshotHairstyleSkin.color = _currentHairstyleSkin.color;
        _screenshotHairstyleBlur.sprite = _currentHairstyleBlur.sprite;
        _screenshotHairstyleBlur.color = _currentHairstyleBlur.color;
        _screenshotHairstyleMain.sprite = _currentHairstyleMain.sprite;
        _screenshotHairstyleMain.color = _currentHairstyleMain.color;
        _screenshotHairstyleShadows.sprite = _currentHairstyleShadows.sprite;
        _screenshotHairstyleShadows.color = _currentHairstyleShadows.color;
        _screenshotHairstyleDarker.sprite = _currentHairstyleDarker.sprite;
        _screenshotHairstyleDarker.color = _currentHairstyleDarker.color;
        _screenshotHairstyleHighlights.sprite = _currentHairstyleHighlights.sprite;
        _screenshotHairstyleHighlights.color = _currentHairstyleHighlights.color;
        _screenshotHairstyleOutlines.sprite = _currentHairstyleOutlines.sprite;
        _screenshotHairstyleOutlines.color = _currentHairstyleOutlines.color;
        _screenshotHairstyleStill.sprite = _currentHairstyleStill.sprite;
        _screenshotHairstyleStill.color = _currentHairstyleStill.color;

        // For example, a hairstyle with no back sprite leaves _currentHairstyleBack.sprite null,
        // so the screenshot back layer is disabled even if the live Image is enabled.
        if (_currentHairstyleBack.sprite == null)
        {
            _screenshotHairstyleBack.enabled = false;
        }
        
        else 
        {
            _screenshotHairstyleBack.enabled = true;
        }

        // The hairstyle skin layer is the only hairstyle layer with a BlendModeEffect, and the
        // effect is switched together with the Image by the same null-sprite test.
        if (_currentHairstyleSkin.sprite == null)
        {
            _screenshotHairstyleSkin.gameObject.GetComponent<BlendModeEffect>().enabled = false;
            _screenshotHairstyleSkin.enabled = false;
        }
        
        else 
        {
            _screenshotHairstyleSkin.gameObject.GetComponent<BlendModeEffect>().enabled = true;
            _screenshotHairstyleSkin.enabled = true;
        }

        if (_currentHairstyleBlur.sprite == null)
        {
            _screenshotHairstyleBlur.enabled = false;
        }
        
        else 
        {
            _screenshotHairstyleBlur.enabled = true;
        }

        if (_currentHairstyleMain.sprite == null)
        {
            _screenshotHairstyleMain.enabled = false;
        }
        
        else 
        {
            _screenshotHairstyleMain.enabled = true;
        }

        if (_currentHairstyleShadows.sprite == null)
        {
            _screenshotHairstyleShadows.enabled = false;
        }
        
        else 
        {
            _screenshotHairstyleShadows.enabled = true;
        }

        if (_currentHairstyleDarker.sprite == null)
        {
            _screenshotHairstyleDarker.enabled = false;
        }
        
        else 
        {
            _screenshotHairstyleDarker.enabled = true;
        }

        if (_currentHairstyleHighlights.sprite == null)
        {
            _screenshotHairstyleHighlights.enabled = false;
        }
        
        else 
        {
            _screenshotHairstyleHighlights.enabled = true;
        }

        if (_currentHairstyleOutlines.sprite == null)
        {
            _screenshotHairstyleOutlines.enabled = false;
        }
        
        else 
        {
            _screenshotHairstyleOutlines.enabled = true;
        }

        if (_currentHairstyleStill.sprite == null)
        {
            _screenshotHairstyleStill.enabled = false;
        }
        
        else 
        {
            _screenshotHairstyleStill.enabled = true;
        }

        // Visibility follows the live Mask component's enabled flag. GetComponent<Image> must find
        // an Image on both mask objects, and when the live mask is off the screenshot mask's
        // sprite is left unchanged.
        if (_currentEarsMask.enabled == true)
        {
            _screenshotEarsMask.GetComponent<Image>().sprite = _currentEarsMask.GetComponent<Image>().sprite;
            _screenshotEarsMask.GetComponent<Image>().enabled = true;
            _screenshotEarsMask.enabled = true;
        }
        
        else
        {
            _screenshotEarsMask.GetComponent<Image>().enabled = false;
            _screenshotEarsMask.enabled = false;
        }

        //If user is not premium, watermark will be shown

        if (DollifyManager.Instance.Premium == true)
        {
            _watermark.SetActive(false);
        }

        else 
        {
            _watermark.SetActive(true);
        }

        //Hat

        if (_currentHatMultiply.enabled == true)
        {
            // Hat layers follow the glasses pattern but also copy colour. The Multiply and
            // Softlight layers carry a BlendModeEffect switched with them, and a disabled source
            // hides the Image and its GameObject.
            _screenshotHatMultiply.GetComponent<BlendModeEffect>().enabled = true;
            _screenshotHatMultiply.sprite = _currentHatMultiply.sprite;
            _screenshotHatMultiply.color = _currentHatMultiply.color;
            _screenshotHatMultiply.enabled = true;
            _screenshotHatMultiply.gameObject.SetActive(true);
        }
        
        else
        {
            _screenshotHatMultiply.GetComponent<BlendModeEffect>().enabled = false;
            _screenshotHatMultiply.enabled = false;
            _screenshotHatMultiply.gameObject.SetActive(false);
        }

        if (_currentHatMain.enabled == true)
        {
            _screenshotHatMain.sprite = _currentHatMain.sprite;
            _screenshotHatMain.color = _currentHatMain.color;
            _screenshotHatMain.enabled = true;
            _screenshotHatMain.gameObject.SetActive(true);
        }
        
        else
        {
            _screenshotHatMain.enabled = false;
            _screenshotHatMain.gameObject.SetActive(false);
        }

        if (_currentHatShadows.enabled == true)
        {
            _screenshotHatShadows.sprite = _currentHatShadows.sprite;
            _screenshotHatShadows.color = _currentHatShadows.color;
            _screenshotHatShadows.enabled = true;
            _screenshotHatShadows.gameObject.SetActive(true);
        }
        
        else
        {
            _screenshotHatShadows.enabled = false;
            _screenshotHatShadows.gameObject.SetActive(false);
        }

        if (_currentHatDarker.enabled == true)
        {
            _screenshotHatDarker.sprite = _currentHatDarker.sprite;
            _screenshotHatDarker.color = _currentHatDarker.color;
            _screenshotHatDarker.enabled = true;
            _screenshotHatDarker.gameObject.SetActive(true);
        }
        
        else
        {
            _screenshotHatDarker.enabled = false;
            _screenshotHatDarker.gameObject.SetActive(false);
        }

        if (_currentHatHighlights.enabled == true)
        {
            _screenshotHatHighlights.sprite = _currentHatHighlights.sprite;
            _screenshotHatHighlights.color = _currentHatHighlights.color;
            _screenshotHatHighlights.enabled = true;
            _screenshotHatHighlights.gameObject.SetActive(true);
        }
        
        else
        {
            _screenshotHatHighlights.enabled = false;
            _screenshotHatHighlights.gameObject.SetActive(false);
        }

        if (_currentHatOutlines.enabled == true)
        {
            _screenshotHatOutlines.sprite = _currentHatOutlines.sprite;
            _screenshotHatOutlines.color = _currentHatOutlines.color;
            _screenshotHatOutlines.enabled = true;
            _screenshotHatOutlines.gameObject.SetActive(true);
        }
        
        else
        {
            _screenshotHatOutlines.enabled = false;
            _screenshotHatOutlines.gameObject.SetActive(false);
        }

        if (_currentHatSoftlight.enabled == true)
        {
            _screenshotHatSoftlight.GetComponent<BlendModeEffect>().enabled = true;
            _screenshotHatSoftlight.sprite = _currentHatSoftlight.sprite;
            _screenshotHatSoftlight.color = _currentHatSoftlight.color;
            _screenshotHatSoftlight.enabled = true;
            _screenshotHatSoftlight.gameObject.SetActive(true);
        }
        
        else
        {
            _screenshotHatSoftlight.GetComponent<BlendModeEffect>().enabled = false;
            _screenshotHatSoftlight.enabled = false;
            _screenshotHatSoftlight.gameObject.SetActive(false);
        }

        Debug.Log("SETTING GLASSES ON SCREENSHOT");

        // The background object is activated on every capture, and its sprite always comes from
        // the live background.
        _screenshotBackground.sprite = _currentBackground.sprite;
        _screenshotBackground.gameObject.SetActive(true);

        Debug.Log("Capturing screenshot background values:");
        Debug.Log("current sprite: " + _currentBackground.sprite);
        Debug.Log("screenshot sprite: " + _screenshotBackground.sprite);
        Debug.Log("Original image local position: " + _currentBackground.transform.localPosition);
        Debug.Log("Original image local scale: " + _currentBackground.transform.localScale);

        // A custom background takes its size, position and scale from the doll's saved values and
        // its rotation from the live background. Without a custom background, the screenshot
        // background's size, position, scale and rotation stay as they are.
        if (DollCreatorManager.Instance.CurrentDoll.UsingCustomBackground == true)
        {
            _screenshotBackground.GetComponent<RectTransform>().sizeDelta = DollCreatorManager.Instance.CurrentDoll.CustomBackgroundSizeDelta;
            _screenshotBackground.transform.localPosition = DollCreatorManager.Instance.CurrentDoll.CustomBackgroundPosition;
            _screenshotBackground.transform.localScale = DollCreatorManager.Instance.CurrentDoll.CustomBackgroundScale;
            _screenshotBackground.transform.rotation = _currentBackground.transform.rotation;
            Debug.Log("Screenshot image local position: " + _screenshotBackground.transform.localPosition);
            Debug.Log("Screenshot image local scale: " + _screenshotBackground.transform.localScale);
        }

        // The sprite is copied even when null. The next test then uses that null to hide the
        // screenshot filter.
        _screenshotFunFilter.sprite = _currentFunFilter.sprite;

        if (_currentFunFilter.sprite == null)
        {
            _screenshotFunFilter.enabled = false;
        }
        
        else 
        {
            _screenshotFunFilter.enabled = true;
        }

        // Moving the filter's parent after its siblings draws the filter over everything else
        // under that parent's own parent. This runs on every capture, after the glasses may have
        // been moved to the end of the picture root.
        _screenshotFunFilter.transform.parent.SetAsLastSibling();

        // FixEarrings runs after the earring sprites and flags are copied, so the hairstyle's
        // earring settings have the last word on their active state. Both calls come before the
        // closing waits so their changes are rendered.
        FixEarrings();
        GenerateMoles();

        // Two more end-of-frame and fixed-update rounds let the canvas and camera render the
        // updated layers into the render texture. They also let the Destroy calls on old moles,
        // which Unity defers to the end of the frame, take effect before the read.
        yield return new WaitForEndOfFrame();
        yield return new WaitForFixedUpdate(); 
        yield return new WaitForEndOfFrame();
        yield return new WaitForFixedUpdate(); 

        // ReadPixels reads from whatever RenderTexture.active is, so this has to be set before the
        // read for the pixels to come from the picture's render texture.
        RenderTexture.active = _renderTextureToRecord;

        // RGB24 keeps no alpha channel, so transparent areas of the render are saved with no
        // transparency. False requests no mipmaps.
        _screenshot = new Texture2D(1080, 1080, TextureFormat.RGB24, false);
        // Copies the 1080×1080 rectangle at the render texture's origin into the texture at offset
        // 0,0. In Unity, the origin of the read rectangle is the bottom-left corner.
        _screenshot.ReadPixels(new Rect(0, 0, 1080, 1080), 0, 0);
        _screenshot.Apply();

        // The PNG bytes are taken before the texture is destroyed on the next line, so the encoded
        // data is all that is kept from this capture.
        byte[] bytes = _screenshot.EncodeToPNG();   //PNG
        // A texture is created on every capture, so destroying it here keeps repeated captures
        // from accumulating textures.
        Destroy(_screenshot);

        var dirPath = Path.Combine(Application.persistentDataPath, "DollScreenshots");
        
        // CreateDirectory also creates any missing parent folders. On later captures the folder
        // already exists and this step is skipped.
        if(!Directory.Exists(dirPath)) 
        {
            Directory.CreateDirectory(dirPath);
        }

        Debug.Log("Saving picture on path: " + dirPath);

        // The file name depends only on the id, so a new capture of the same doll overwrites its
        // earlier picture. For example, id "42" gives DollScreenshots/DollPicture-42.png under
        // persistentDataPath.
        var picturePath = "DollPicture-" + id + ".png";
        var finalPath = dirPath + "/" + picturePath;

        // WriteAllBytes replaces an existing file of the same name. An IO exception here ends the
        // coroutine before SetDollScreenshot, so the manager then receives no path for this
        // capture.
        File.WriteAllBytes(finalPath, bytes);

        Debug.Log("Finished saving doll screenshot!");
        Debug.Log("Saved doll picture on path: " + finalPath);

        //Set path on Doll Screenshot
        _creatorManager.SetDollScreenshot(finalPath);

        PrintFileNamesInFolder(dirPath);
    }

    /// <summary>
    /// Rebuilds the mole layer from the current doll's Moles array. The mask is given a gender
    /// sprite and one prefab instance is placed per mole with its position, scale, rotation,
    /// opacity, dark overlay and type sprite. An empty array leaves the mask with no moles.
    /// </summary>
    void GenerateMoles()
    {
        // The moles of an earlier capture go first, so each picture has only the current ones.
        foreach (Transform oldMole in _molesMask)
            Destroy(oldMole.gameObject);

        // Only Female and Male set the mask sprite. Any other gender keeps the sprite from the
        // previous call.
        switch (DollCreatorManager.Instance.CurrentDoll.DollGender)
        {
            case Doll.Gender.Female:
            {
                _molesMask.gameObject.GetComponent<Image>().sprite = _molesMaskFemale;
                break;
            }
            case Doll.Gender.Male:
            {
                _molesMask.gameObject.GetComponent<Image>().sprite = _molesMaskMale;
                break;
            }
        }

        // Each mole reads its values straight from the doll data, and the instances are created in
        // array order. Later moles are therefore drawn over earlier ones where they overlap.
        for (int i = 0; i < DollCreatorManager.Instance.CurrentDoll.Moles.Length; i++)
        {
            Debug.Log("Generating mole " + i + "...");

            Mole mole = DollCreatorManager.Instance.CurrentDoll.Moles[i];

            Debug.Log("Type: " + mole.Type);
            Debug.Log("Position X: " + mole.PositionX);
            Debug.Log("Position Y: " + mole.PositionY);
            Debug.Log("Scale X: " + mole.ScaleX);
            Debug.Log("Scale Y: " + mole.ScaleY);
            Debug.Log("Transparency: " + mole.Transparency);
            Debug.Log("Rotation: " + mole.Rotation);

            // The instance is parented to the mask when it is created. Its local position and
            // scale below are therefore relative to _molesMask.
            GameObject moleInstance = Instantiate(_molesPrefab, _molesMask);
            GameObject moleGameObject = moleInstance.transform.GetChild(0).gameObject;
            GameObject moleDarkGameObject = moleGameObject.transform.GetChild(0).gameObject;
            Image moleImage = moleGameObject.GetComponent<Image>();
            Image moleDarkImage = moleDarkGameObject.GetComponent<Image>();
            Transform moleTransform = moleInstance.GetComponent<Transform>();
            RectTransform moleRectTransform = moleInstance.GetComponent<RectTransform>();

            // The z components of the position and scale vectors are left at their default of 0.
            moleRectTransform.localPosition  = new Vector3(mole.PositionX, mole.PositionY);
            moleRectTransform.localScale = new Vector3(mole.ScaleX, mole.ScaleY);

            // eulerAngles sets world-space rotation, so the mole is turned mole.Rotation degrees
            // about z on screen, regardless of any rotation of the mask.
            moleRectTransform.eulerAngles = new Vector3(0,0,mole.Rotation);
            // Only alpha varies. For example, a Transparency of 128 gives an alpha of 128/255,
            // about half opacity, on a white tint. The value is cast to byte, so it is expected in
            // 0 to 255.
            moleImage.color = new Color32(255,255,255,(byte)mole.Transparency);
            // The dark overlay is shown only for moles with MoleDark set. It keeps the prefab's
            // own RGB, and only its alpha is replaced by MoleDarkTransparency, cast to byte the
            // same way as the mole's transparency.
            moleDarkImage.gameObject.SetActive(mole.MoleDark);
            Color32 darkColor = moleDarkImage.color;
            moleDarkImage.color = new Color32(darkColor.r,darkColor.g,darkColor.b,(byte)mole.MoleDarkTransparency);
            // The type sprite is applied last, to the outer mole Image only. The dark overlay
            // keeps the prefab's sprite for every type.
            FixSprite(mole.Type,moleImage);
        }
    }

    /// <summary>
    /// Maps Light, Medium and Dark to their serialized sprites. Any other MoleType value leaves
    /// pMoleImage's sprite unchanged.
    /// </summary>
    public void FixSprite(Mole.MoleType pType, Image pMoleImage)
    {
        switch (pType)
        {
            case Mole.MoleType.Light:
            {
                pMoleImage.sprite = _moleLight;
            break;
            }
                        case Mole.MoleType.Medium:
            {
                pMoleImage.sprite = _moleMedium;
            break;
            }
            case Mole.MoleType.Dark:
            {
                pMoleImage.sprite = _moleDark;
            break;
            }
        }
    }

    /// <summary>
    /// Places the earrings container and shows each earring according to the current doll's
    /// hairstyle asset. It runs after the earring aliases are assigned, so it needs the gender
    /// switch to have run in the same capture.
    /// </summary>
    public void FixEarrings()
    {
        HairstyleScriptableObject hairstyle = DollCreatorManager.Instance.CurrentDoll.Hairstyle;

        // The container is already a child of its parent, so childCount includes it. With eight
        // children, index 4 leaves three siblings drawn over the earrings; otherwise the earrings
        // become the last child and draw on top.
        if (hairstyle.PlaceGlassesBehindStill)
            _earringsContainer.SetSiblingIndex(_earringsContainer.parent.childCount - 4);
        else
            _earringsContainer.SetAsLastSibling();

        // This sets the GameObject's active state. The Image.enabled flag copied from the live
        // earring still has to be true for the earring to appear.
        _screenshotEarringsL.gameObject.SetActive(
        hairstyle.LeftEarringOn
        );

        _screenshotEarringsR.gameObject.SetActive(
        hairstyle.RightEarringOn
        );
    }

    public static void PrintFileNamesInFolder(string pPath)
    {
    }

    /// <summary>
    /// Moves female primary outfit layers from the ResetOrder stacking. When the nine layers are
    /// their parent's only children, case 2 lifts Still from index 8 to 1, giving Skin, Still,
    /// Main, Shadow, Darker, Highlights, Outlines, Textures, MultiplyTexture. Any order value
    /// without a case keeps the reset order.
    /// </summary>
    void ReorderOutfit (int pOrderType)
    {
        switch (pOrderType)
        {
            case 2:
            {
                _screenshotPrimaryOutfitStillFemale.transform.SetSiblingIndex(1);
                break;
            }
            case 3:
            {
                // MultiplyTexture goes from index 7 to 8, which pushes Still down to 7. The next
                // line then lifts Still to index 1, ending in Skin, Still, Main, Shadow, Darker,
                // Highlights, Outlines, Textures, MultiplyTexture.
                _screenshotPrimaryOutfitMultiplyTextureFemale.transform.SetSiblingIndex(8);
                _screenshotPrimaryOutfitStillFemale.transform.SetSiblingIndex(1);
                break;
            }
            case 4:
            {
                // After ResetOrder, MultiplyTexture is already at index 7, so this call leaves it
                // at the position ResetOrder gave it.
                _screenshotPrimaryOutfitMultiplyTextureFemale.transform.SetSiblingIndex(7);
                break;
            }
        }
    }

    /// <summary>
    /// Puts the nine female primary outfit layers at indices 0 to 8. Setting them in ascending
    /// order means each move takes a layer from an index at or above its target, which never
    /// disturbs the layers already placed below it. The final order is therefore the same whatever
    /// order the layers started in.
    /// </summary>
    void ResetOrder()
    {
        _screenshotPrimaryOutfitSkinFemale.transform.SetSiblingIndex(0);
        _screenshotPrimaryOutfitMainFemale.transform.SetSiblingIndex(1);
        _screenshotPrimaryOutfitShadowFemale.transform.SetSiblingIndex(2);
        _screenshotPrimaryOutfitDarkerFemale.transform.SetSiblingIndex(3);
        _screenshotPrimaryOutfitHighlightsFemale.transform.SetSiblingIndex(4);
        _screenshotPrimaryOutfitOutlinesFemale.transform.SetSiblingIndex(5);
        _screenshotPrimaryOutfitTexturesFemale.transform.SetSiblingIndex(6);
        _screenshotPrimaryOutfitMultiplyTextureFemale.transform.SetSiblingIndex(7);
        _screenshotPrimaryOutfitStillFemale.transform.SetSiblingIndex(8);
    }
}
