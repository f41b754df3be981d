/*
 * Glasses option whose frame, softlight, linearlight and multiply sprite names are strings built
 * by SetObjectsStrings. Whether those names get a folder depends on the gender of the doll
 * selected in DollifyManager. The call therefore needs that instance and its selected doll to
 * exist, and must run again if the gender changes.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewGlasses", menuName = "Doll Feature/Glasses/Glasses")]
public class GlassesScriptableObject : DollFeatureScriptableObject
{
    [SerializeField] private string _glassesSprite;
    [SerializeField] private string _softlightSprite;
    [SerializeField] private string _linearlightSprite;
    [SerializeField] private string _multiplySprite;

    private string _assetsPath = "Art/Glasses/";

    #region Object Strings 

    public override void SetObjectsStrings()
    {
        // Replaces the initial value with a per-style folder, so _name "round" gives
        // "Art/Glasses/round/".
        _assetsPath = @"Art/Glasses/" + _name + @"/";

        // The frame uses the Unity object name (base.name) and the overlays use _name. For a
        // female doll, or the asset named "0_glasses", object name "round_a" with _name "round"
        // gives "Art/Glasses/round/round_a" and "Art/Glasses/round/round_softlight". Otherwise the
        // bare names "round_a" and "round_softlight" are stored.
        if((DollifyManager.Instance.SelectedDoll.DollGender == Doll.Gender.Female || base.name == "0_glasses"))
        {
            _glassesSprite = _assetsPath + base.name;

            _softlightSprite = _assetsPath + _name + "_softlight";

            _linearlightSprite = _assetsPath + _name + "_linearlight";

            _multiplySprite = _assetsPath + _name + "_multiply";
        }
        else
        {
            _glassesSprite = base.name;

            _softlightSprite = _name + "_softlight";

            _linearlightSprite = _name + "_linearlight";

            _multiplySprite = _name + "_multiply";
        }
    }

    #endregion

    #region Getter and Setters 

    public string GlassesSprite { get => _glassesSprite; set => _glassesSprite = value; }
    public string SoftlightSprite { get => _softlightSprite; set => _softlightSprite = value; }
    public string LinearlightSprite { get => _linearlightSprite; set => _linearlightSprite = value; }
    public string MultiplySprite { get => _multiplySprite; set => _multiplySprite = value; }

    #endregion


}
