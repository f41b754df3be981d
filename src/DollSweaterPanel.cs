/*
 * Loads a sweater's layered sprites onto the doll and tints its colour layers. LoadFeature records
 * the sweater on the current doll, then, by gender, shows one layer set and hides the other:
 * female sprites come from Resources paths, male sprites from the sweaters asset bundle, which is
 * fetched once and cached in SweatersAssetBundle. When no secondary main sprite is found, the
 * two-colour view is switched off. The colour methods store the chosen colour on the current doll
 * and copy its Main, Shadows, BackBlurDarker, Highlights and Outlines colours onto the matching
 * primary or secondary image layers.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class DollSweaterPanel : DollOutfitPanel
{

    /// <summary>
    /// Extra blend layer used only by male sweaters; its Image and BlendModeEffect are switched on
    /// together only when the sweater supplies a softlight sprite.
    /// </summary>
    [SerializeField] private Image _softlightImage = default;

    public override void LoadFeature(DollFeatureScriptableObject pFeature)
    {
        // The bundle is requested on the first load and reused on later calls; it is fetched
        // whatever the gender, although only the male branch reads from it.
        if (SweatersAssetBundle == null)
        {
            SweatersAssetBundle = AssetBundleManager.Instance.GetAssetBundle(AssetBundleManager.AssetBundleType.Sweaters);
        }

        // A direct cast, so a feature of any other type throws InvalidCastException; a null
        // feature gets through here and fails at the first sprite-name lookup in either gender
        // branch.
        OutfitScriptableObject sweaterScriptable = (OutfitScriptableObject)pFeature;
        Debug.Log("Loading Sweater. Received Sweater: " + pFeature);
        Debug.Log("Converted Sweater: " + sweaterScriptable);

        // The sweater is recorded on the doll before any sprite is loaded, so the record changes
        // even if loading later throws.
        Manager.CurrentDoll.Sweater = sweaterScriptable;

        Debug.Log("Sweater set to current doll: " + Manager.CurrentDoll.Sweater);

        // For a gender that is neither Female nor Male, only the doll record above changes and no
        // layers are touched.
        if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female)
        {
            // Starts from the two-colour view and is cleared below when the sweater has no
            // secondary main sprite.
            DualColorView = true;
            FemaleLayers.gameObject.SetActive(true);
            MaleLayers.gameObject.SetActive(false);
            // Resources.Load returns null for a path with no sprite, and those nulls are passed on
            // to ChangeOutfitFemaleNew unchanged.
            Sprite outfitSkin = Resources.Load<Sprite>(sweaterScriptable.OutfitSkin);
            Sprite outfitMain = Resources.Load<Sprite>(sweaterScriptable.OutfitMain);
            Sprite outfitShadows = Resources.Load<Sprite>(sweaterScriptable.OutfitShadows);
            Sprite outfitDarker = Resources.Load<Sprite>(sweaterScriptable.OutfitDarker);
            Sprite outfitHighlights = Resources.Load<Sprite>(sweaterScriptable.OutfitHighlights);
            Sprite outfitOutlines = Resources.Load<Sprite>(sweaterScriptable.OutfitOutlines);
            Sprite outfitTextures = Resources.Load<Sprite>(sweaterScriptable.OutfitTextures);
            Sprite outfitMultiplyTexture = Resources.Load<Sprite>(sweaterScriptable.OutfitMultiplyTexture);
            Sprite outfitStill = Resources.Load<Sprite>(sweaterScriptable.OutfitStill);
            Sprite secondaryOutfitSkin = Resources.Load<Sprite>(sweaterScriptable.SecondaryOutfitSkin);
            Sprite secondaryOutfitMain = Resources.Load<Sprite>(sweaterScriptable.SecondaryOutfitMain);
            Sprite secondaryOutfitShadows = Resources.Load<Sprite>(sweaterScriptable.SecondaryOutfitShadows);
            Sprite secondaryOutfitDarker = Resources.Load<Sprite>(sweaterScriptable.SecondaryOutfitDarker);
            Sprite secondaryOutfitHighlights = Resources.Load<Sprite>(sweaterScriptable.SecondaryOutfitHighlights);
            Sprite secondaryOutfitOutlines = Resources.Load<Sprite>(sweaterScriptable.SecondaryOutfitOutlines);
            Sprite secondaryOutfitTextures = Resources.Load<Sprite>(sweaterScriptable.SecondaryOutfitTextures);
            Sprite secondaryOutfitStill = Resources.Load<Sprite>(sweaterScriptable.SecondaryOutfitStill);

            // Only the secondary main layer decides this: a sweater whose secondary main path
            // finds no sprite is shown in one colour, even if other secondary layers did load.
            if (secondaryOutfitMain == null)
            {
                DualColorView = false;
            }

            ChangeOutfitFemaleNew(outfitSkin, outfitMain, outfitShadows, outfitDarker, outfitHighlights, outfitOutlines, outfitTextures, outfitStill,
                secondaryOutfitSkin, secondaryOutfitMain, secondaryOutfitShadows, secondaryOutfitDarker, secondaryOutfitHighlights, secondaryOutfitOutlines, secondaryOutfitTextures, secondaryOutfitStill);
            // The female multiply-texture layer is fully on only when a sprite was found; a null
            // sprite also clears the previous sweater's texture and disables its blend effect.
            PrimaryMultiplyTextureImageFemale.sprite = outfitMultiplyTexture;
            PrimaryMultiplyTextureImageFemale.enabled = outfitMultiplyTexture != null;
            PrimaryMultiplyTextureImageFemale.GetComponent<BlendModes.BlendModeEffect>().enabled = outfitMultiplyTexture != null;
        }
        else if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
        {
            DualColorView = true;
            MaleLayers.gameObject.SetActive(true);
            FemaleLayers.gameObject.SetActive(false);
            Debug.Log("Retrieving skin: " + sweaterScriptable.OutfitSkin);
            // Male layers are looked up by asset name inside the bundle rather than by Resources
            // path; LoadAsset returns null for a name the bundle does not contain.
            Sprite outfitSkin = SweatersAssetBundle.LoadAsset<Sprite>(sweaterScriptable.OutfitSkin);
            Debug.Log("Retrieving main: " + sweaterScriptable.OutfitMain);
            Sprite outfitMain = SweatersAssetBundle.LoadAsset<Sprite>(sweaterScriptable.OutfitMain);
            Debug.Log("Primary main null? " + (outfitMain == null));
            Sprite outfitShadows = SweatersAssetBundle.LoadAsset<Sprite>(sweaterScriptable.OutfitShadows);
            Sprite outfitDarker = SweatersAssetBundle.LoadAsset<Sprite>(sweaterScriptable.OutfitDarker);
            Sprite outfitHighlights = SweatersAssetBundle.LoadAsset<Sprite>(sweaterScriptable.OutfitHighlights);
            Sprite outfitOutlines = SweatersAssetBundle.LoadAsset<Sprite>(sweaterScriptable.OutfitOutlines);
            Sprite outfitTextures = SweatersAssetBundle.LoadAsset<Sprite>(sweaterScriptable.OutfitTextures);
            Sprite outfitStill = SweatersAssetBundle.LoadAsset<Sprite>(sweaterScriptable.OutfitStill);
            Sprite secondaryOutfitSkin = SweatersAssetBundle.LoadAsset<Sprite>(sweaterScriptable.SecondaryOutfitSkin);
            Sprite secondaryOutfitMain = SweatersAssetBundle.LoadAsset<Sprite>(sweaterScriptable.SecondaryOutfitMain);
            Sprite secondaryOutfitShadows = SweatersAssetBundle.LoadAsset<Sprite>(sweaterScriptable.SecondaryOutfitShadows);
            Sprite secondaryOutfitDarker = SweatersAssetBundle.LoadAsset<Sprite>(sweaterScriptable.SecondaryOutfitDarker);
            Sprite secondaryOutfitHighlights = SweatersAssetBundle.LoadAsset<Sprite>(sweaterScriptable.SecondaryOutfitHighlights);
            Sprite secondaryOutfitOutlines = SweatersAssetBundle.LoadAsset<Sprite>(sweaterScriptable.SecondaryOutfitOutlines);
            Sprite secondaryOutfitTextures = SweatersAssetBundle.LoadAsset<Sprite>(sweaterScriptable.SecondaryOutfitTextures);
            Sprite secondaryOutfitStill = SweatersAssetBundle.LoadAsset<Sprite>(sweaterScriptable.SecondaryOutfitStill);

            if (secondaryOutfitMain == null)
            {
                DualColorView = false;
            }

            // Softlight is loaded only for male sweaters; the female branch leaves _softlightImage
            // as it was.
            Sprite softlightSprite = SweatersAssetBundle.LoadAsset<Sprite>(sweaterScriptable.OutfitSoftlight);

            ChangeOutfitMaleNew(outfitSkin, outfitMain, outfitShadows, outfitDarker, outfitHighlights, outfitOutlines, outfitTextures, outfitStill,
                secondaryOutfitSkin, secondaryOutfitMain, secondaryOutfitShadows, secondaryOutfitDarker, secondaryOutfitHighlights, secondaryOutfitOutlines, secondaryOutfitTextures, secondaryOutfitStill);

            // Both branches assign the sprite, so when none is found the previous sweater's
            // softlight sprite is replaced with null as well as hidden.
            if (softlightSprite != null)
            {
                _softlightImage.enabled = true;
                _softlightImage.sprite = softlightSprite;
                _softlightImage.gameObject.GetComponent<BlendModes.BlendModeEffect>().enabled = true;
            }
            else
            {
                _softlightImage.enabled = false;
                _softlightImage.sprite = softlightSprite;
                _softlightImage.gameObject.GetComponent<BlendModes.BlendModeEffect>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Stores the colour in the primary SweaterColor slot but tints only the female primary layers,
    /// unlike ChangeOutfitColorPrimary, which tints both genders; male layers keep their previous
    /// colours.
    /// </summary>
    public override void ChangeOutfitColor(DollFeatureScriptableObject pDollSweaterColor)
    {
        OutfitColorScriptableObject colorScriptable = (OutfitColorScriptableObject)pDollSweaterColor;
        Manager.CurrentDoll.SweaterColor = colorScriptable;

        Debug.Log("Loading sweater color: " + colorScriptable);
        PrimaryMainImageFemale.color = colorScriptable.Main;
        PrimaryShadowsImageFemale.color = colorScriptable.Shadows;
        PrimaryDarkerImageFemale.color = colorScriptable.BackBlurDarker;
        PrimaryHighlightsImageFemale.color = colorScriptable.Highlights;
        PrimaryOutlinesImageFemale.color = colorScriptable.Outlines;
    }

    /// <summary>
    /// Tints the male and the female primary layers alike, so the hidden layer set already carries
    /// the colour when the other gender's layers are shown by LoadFeature.
    /// </summary>
    public override void ChangeOutfitColorPrimary(DollFeatureScriptableObject pDollOutfitColor)
    {
        OutfitColorScriptableObject colorScriptable = (OutfitColorScriptableObject)pDollOutfitColor;
        Manager.CurrentDoll.SweaterColor = colorScriptable;

        Debug.Log("Loading outfit color: " + colorScriptable);
        PrimaryMainImageMale.color = colorScriptable.Main;
        PrimaryShadowsImageMale.color = colorScriptable.Shadows;
        PrimaryDarkerImageMale.color = colorScriptable.BackBlurDarker;
        PrimaryHighlightsImageMale.color = colorScriptable.Highlights;
        PrimaryOutlinesImageMale.color = colorScriptable.Outlines;

        PrimaryMainImageFemale.color = colorScriptable.Main;
        PrimaryShadowsImageFemale.color = colorScriptable.Shadows;
        PrimaryDarkerImageFemale.color = colorScriptable.BackBlurDarker;
        PrimaryHighlightsImageFemale.color = colorScriptable.Highlights;
        PrimaryOutlinesImageFemale.color = colorScriptable.Outlines;
    }

    /// <summary>
    /// Same as the primary method but for SecondarySweaterColor and the secondary layers; the
    /// colours are applied even when DualColorView is false.
    /// </summary>
    public override void ChangeOutfitColorSecondary(DollFeatureScriptableObject pDollOutfitColor)
    {
        OutfitColorScriptableObject colorScriptable = (OutfitColorScriptableObject)pDollOutfitColor;
        Manager.CurrentDoll.SecondarySweaterColor = colorScriptable;

        Debug.Log("Loading outfit color: " + colorScriptable);
        SecondaryMainImageMale.color = colorScriptable.Main;
        SecondaryShadowsImageMale.color = colorScriptable.Shadows;
        SecondaryDarkerImageMale.color = colorScriptable.BackBlurDarker;
        SecondaryHighlightsImageMale.color = colorScriptable.Highlights;
        SecondaryOutlinesImageMale.color = colorScriptable.Outlines;

        SecondaryMainImageFemale.color = colorScriptable.Main;
        SecondaryShadowsImageFemale.color = colorScriptable.Shadows;
        SecondaryDarkerImageFemale.color = colorScriptable.BackBlurDarker;
        SecondaryHighlightsImageFemale.color = colorScriptable.Highlights;
        SecondaryOutlinesImageFemale.color = colorScriptable.Outlines;
    }

}
