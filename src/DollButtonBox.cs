/*
 * Wraps one selectable button with its shadow, check mark and premium icon. Initialize must run
 * first: it caches the DollEditButton and DollButtonAnimator from the Button object and the Image
 * on the shadow, hides shadow and check, and sets the shadow sprite. DoClickSequence shows the
 * selected look and plays the click animation, and DoNormalSequence hides shadow and check and
 * returns the animator to its default state.
 */
using UnityEngine;
using UnityEngine.UI;

public class DollButtonBox : MonoBehaviour
{
    /// <summary>
    /// Chooses one of the three serialized shadow sprites in SetShadowImage.
    /// </summary>
    public enum ShadowType
    {
        four,
        six,
        eight
    }

    [SerializeField] private GameObject _shadow;
    [SerializeField] private GameObject _button;
    [SerializeField] private GameObject _check;

    [SerializeField] private Sprite _shadowFour;
    [SerializeField] private Sprite _shadowSix;
    [SerializeField] private Sprite _shadowEight;

    [SerializeField] private GameObject _premiumIcon;

    [SerializeField] private Image _buttonImage;

    private DollEditButton _editButton;
    private DollButtonAnimator _buttonAnimator;
    private Image _shadowImage;

    /// <summary>
    /// When false, DoClickSequence only animates; shadow, check and premium icon stay as they were.
    /// </summary>
    private bool _activateAdditionalIcons = true;

    public void Initialize(ShadowType pShadowType)
    {
        EditButton = Button.GetComponent<DollEditButton>();
        _buttonAnimator = Button.GetComponent<DollButtonAnimator>();
        _shadowImage = _shadow.GetComponent<Image>();

        _shadow.SetActive(false);
        _check.SetActive(false);

        SetShadowImage(pShadowType);
    }

    /// <summary>
    /// Needs Initialize to have cached _shadowImage first; an enum value outside the three cases
    /// leaves the sprite unchanged.
    /// </summary>
    public void SetShadowImage(ShadowType pShadowType)
    {
        switch (pShadowType)
        {
            case ShadowType.four:
                _shadowImage.sprite = _shadowFour;
                break;
            case ShadowType.six:
                _shadowImage.sprite = _shadowSix;
                break;
            case ShadowType.eight:
                if (_shadowImage == null) Debug.Log("Shadow image null!", this);
                if (_shadowEight == null) Debug.Log("Shadow eight sprite null!", this);
                _shadowImage.sprite = _shadowEight;
                break;
        }
    }

    public void DoClickSequence()
    {
        Debug.Log("Doing select click sequence");

        if (_activateAdditionalIcons)
        {
            EnableCheckState();
        }

        AnimateButton();
    }

    /// <summary>
    /// Selecting hides the premium icon, and DisableCheckState does not bring it back, so
    /// EnablePremiumIcon must be called to show it again.
    /// </summary>
    private void EnableCheckState()
    {
        _shadow.SetActive(true);
        _check.SetActive(true);

        _premiumIcon.SetActive(false);
    }

    private void AnimateButton()
    {
        Debug.Log("Animate click sequence");

        _buttonAnimator.DoEnableAnimation();
    }

    public void DoNormalSequence()
    {
        DisableCheckState();
        ReturnButtonToNormal();
    }

    private void DisableCheckState()
    {
        Debug.Log("Disabling check state");
        Debug.Log("Feature in button: " + EditButton.DollEditFeature);
        // Logs false when no feature is assigned, since the null check comes before reading
        // IsPremium.
        Debug.Log("Feature is premium? " + (EditButton.DollEditFeature != null && EditButton.DollEditFeature.IsPremium).ToString());

        _shadow.SetActive(false);
        _check.SetActive(false);
    }

    private void ReturnButtonToNormal()
    {
        _buttonAnimator.ReturnToNormal();
    }

    public void EnablePremiumIcon()
    {
        _premiumIcon.SetActive(true);
    }

    public DollEditButton EditButton { get => _editButton; set => _editButton = value; }
    public GameObject Button { get => _button; set => _button = value; }
    public bool ActivateAdditionalIcons { get => _activateAdditionalIcons; set => _activateAdditionalIcons = value; }
    public Image ButtonImage { get => _buttonImage; set => _buttonImage = value; }
}
