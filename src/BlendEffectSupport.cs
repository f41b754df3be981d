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
        // Runs once per component, so a call from the controller after Awake does no repeat work.
        if (!this._initialized)
        {
            if (!BlendModeSupportController.IsBlendModeSupport)
            {
                // The Image is fetched only on the unsupported path, and the assignment below
                // needs one on this object.
                this._image = base.GetComponent<Image>();

                BlendModeEffect component = base.GetComponent<BlendModeEffect>();
                if (component != null)
                {
                    Object.DestroyImmediate(component);
                }
                
                Material material = new Material(Shader.Find("UI/Default"));
                this._image.material = material;
            }
            this._initialized = true;
        }
    }
}
