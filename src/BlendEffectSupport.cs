/*
 * Switches the Image to a fresh material using the stock UI shader when the support flag is off,
 * removing any BlendModeEffect first. A guard flag makes this run once, whether from Awake or from
 * the controller.
 */
using BlendModes;
using UnityEngine;
using UnityEngine.UI;

public class BlendEffectSupport : MonoBehaviour
{
    private Image _image;

    private bool _initialized;

    private void Awake()
    {
        this.ConfirmSupport();
    }

    public void ConfirmSupport()
    {
        if (!this._initialized)
        {
            if (!BlendModeSupportController.IsBlendModeSupport)
            {
                this._image = GetComponent<Image>();

                BlendModeEffect blendModeEffect = GetComponent<BlendModeEffect>();
                if (blendModeEffect != null)
                {
                    Object.DestroyImmediate(blendModeEffect);
                }
                
                this._image.material = new Material(Shader.Find("UI/Default"));
            }
            // Set even when support exists, so later calls do nothing.
            this._initialized = true;
        }
    }
}
