using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SuperBlur;

/// <summary>
/// Sits on the DollBackgroundPanel object and blurs the background by an integer level, 0 being
/// no blur. The level applied, from the slider or a loaded or new background, is stored on the current doll.
/// </summary>
public class BackgroundBlur : MonoBehaviour
{
    [SerializeField] private Slider _blurSlider;
    [SerializeField] private SuperBlurFast _superBlur;

    private void Awake()
    {
        _blurSlider.onValueChanged.AddListener(OnBlurSliderChanged);
    }

    private void OnBlurSliderChanged(float pValue)
    {
        ChangeBlurWait(Mathf.RoundToInt(pValue));
    }

    /// <summary>
    /// Stores the level on the current doll and applies it one frame later.
    /// </summary>
    public void ChangeBlurWait(int pLevel)
    {
        DollCreatorManager.Instance.CurrentDoll.BackgroundBlur = pLevel;
        StartCoroutine(WaitBeforeBlurring(pLevel));
    }

    private IEnumerator WaitBeforeBlurring(int pLevel)
    {
        yield return null;

        // Level 0 zeroes the effect as the managers' RemoveBlur does. Any other level uses DoBlur's
        // settings with one blur iteration per level.
        _superBlur.interpolation = pLevel > 0 ? 0.75f : 0f;
        _superBlur.downsample = pLevel > 0 ? 1 : 0;
        _superBlur.iterations = pLevel;
    }

    /// <summary>
    /// Moves the slider to a stored level without storing or applying it again.
    /// </summary>
    public void FixBlurSlider(int pLevel)
    {
        _blurSlider.SetValueWithoutNotify(pLevel);
    }
}
