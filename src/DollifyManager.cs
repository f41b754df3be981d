/*
 * Keeps app-wide state that outlives scene loads: the premium flag, the doll picked for editing,
 * and whether the screen is unusually tall. Instance finds the manager in the scene or creates
 * one, and Start makes the first manager persistent and destroys any extras.
 * ConvertDollFromScriptable turns a template asset into a Doll by copying each part's
 * ScriptableID. DollListManager.SelectDoll stores the result in SelectedDoll before loading the
 * edit scene.
 */
using UnityEngine;

public class DollifyManager : MonoBehaviour
{
    #region Singleton
    private static DollifyManager _instance;
    public static DollifyManager Instance
    {
        get
        {
            // A lookup or creation happens only while no instance is cached; a manager created
            // here has default fields, so _premium starts false.
            if (_instance == null)
            {
                _instance = FindObjectOfType<DollifyManager>();
                if (_instance == null)
                {
                    var _singleton = new GameObject("DollifyManager");
                    _instance = _singleton.AddComponent<DollifyManager>();
                }
            }
            return _instance;
        }
    }
    #endregion

    [SerializeField] private bool _premium;

    private Doll _selectedDoll;
    private bool _deviceHasIPhoneXRatio = false;

    /// <summary>
    /// Every part reference on the asset, from Skin to HatColor, is read for its ScriptableID, so
    /// each one must be assigned. The arguments follow the positional order of the Doll
    /// constructor.
    /// </summary>
    public Doll ConvertDollFromScriptable(DollScriptableObject pScriptableDoll)
    {
        if(pScriptableDoll == null) { Debug.Log("Received doll null"); }
        else { Debug.Log("Doll exists"); }
        Debug.Log("Loading doll: " + pScriptableDoll);
        Debug.Log("Scriptable doll is using custom background? " + pScriptableDoll.UsingCustomBackground);
        var _convertedDoll = new Doll (pScriptableDoll.DollGender,
            pScriptableDoll.Id,
            pScriptableDoll.DollName,
            pScriptableDoll.Picture,
            pScriptableDoll.Skin.ScriptableID,
            pScriptableDoll.Eyes.ScriptableID,
            pScriptableDoll.Eyelashes.ScriptableID,
            pScriptableDoll.EyebrowsStyle.ScriptableID,
            pScriptableDoll.EyebrowsColor.ScriptableID,
            pScriptableDoll.Mouth.ScriptableID,
            pScriptableDoll.Hairstyle.ScriptableID,
            pScriptableDoll.HairstyleColor.ScriptableID,
            pScriptableDoll.Outfit.ScriptableID,
            pScriptableDoll.OutfitColor.ScriptableID,
            pScriptableDoll.Sweater.ScriptableID,
            pScriptableDoll.SweaterColor.ScriptableID,
            pScriptableDoll.Freckles.ScriptableID,
            pScriptableDoll.Glasses.ScriptableID,
            pScriptableDoll.Necklace.ScriptableID,
            pScriptableDoll.Earrings.ScriptableID,
            pScriptableDoll.FunFilter.ScriptableID,
            pScriptableDoll.Background.ScriptableID,
            pScriptableDoll.NecklaceBelow,
            pScriptableDoll.Moles,
            pScriptableDoll.FrecklesMaskActive,
            pScriptableDoll.FrecklesTransparency,
            pScriptableDoll.FrecklesMaskTransparency,
            pScriptableDoll.UsingCustomBackground,
            pScriptableDoll.CustomBackgroundPath,
            pScriptableDoll.CustomBackgroundScale,
            pScriptableDoll.CustomBackgroundPosition,
            pScriptableDoll.BackgroundBlur,
            pScriptableDoll.BackgroundRotation,
            pScriptableDoll.CustomBackgroundSizeDelta,
            pScriptableDoll.Beard.ScriptableID,
            pScriptableDoll.BeardColor.ScriptableID,
            pScriptableDoll.SecondaryOutfitColor.ScriptableID,
            pScriptableDoll.SecondarySweaterColor.ScriptableID,
            pScriptableDoll.HatColor.ScriptableID);

        Debug.Log("converted doll: " + _convertedDoll);
        Debug.Log("Converted Doll is using custom background? " + _convertedDoll.UsingCustomBackground);
        return _convertedDoll;
    }

    public Doll SelectedDoll { get => _selectedDoll; set => _selectedDoll = value; }
    /// <summary>
    /// A stored true is returned at once. Otherwise PremiumManager.CheckIfPremium runs and its
    /// result is stored, so a false answer is checked again on every read until a check returns
    /// true or the setter changes it.
    /// </summary>
    public bool Premium { get => _premium ? _premium : _premium = PremiumManager.CheckIfPremium(); set => _premium = value; }
    public bool DeviceHasIPhoneXRatio { get => _deviceHasIPhoneXRatio; set => _deviceHasIPhoneXRatio = value; }

    private void Start()
    {
        // A second manager, such as one placed in a later scene, destroys itself here so that
        // Instance keeps pointing at the persistent one.
        if (_instance != null && _instance != this) { Destroy(gameObject); return; }
        _instance = this;
        DontDestroyOnLoad(gameObject);
        TouchScreenKeyboard.hideInput = true;
        Application.targetFrameRate = 60;
        // The ratio is height over width: 2436 by 1125 gives about 2.17 and sets the flag, while
        // 1920 by 1080 gives about 1.78 and clears it. A ratio of exactly 2 counts as not tall.
        var _screenRatio = (float)Screen.height / (float)Screen.width;
        if (_screenRatio > 2)
        {
            _deviceHasIPhoneXRatio = true;
        }
        else
        {
            _deviceHasIPhoneXRatio = false;
        }
    }
}
