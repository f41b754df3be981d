/*
 * Exposes a global blend-mode support flag and, when it is off, makes each listed
 * BlendEffectSupport fall back at Awake. Ticking the inspector box refills that list with every
 * active such component in the loaded scenes.
 */
using UnityEngine;

public class BlendModeSupportController : MonoBehaviour
{
	public static bool IsBlendModeSupport
	{
		get
		{
		    return true;
		}
	}

	private void Awake()
	{
		if (!BlendModeSupportController.IsBlendModeSupport)
		{
			Debug.Log("Blending mode not supported");
			for (int i = 0; i < this._effects.Length; i++)
			{
				if (this._effects[i] != null)
				{
					this._effects[i].ConfirmSupport();
				}
			}
		}
	}

    [SerializeField]
    private bool _validate;

    [SerializeField]
    private BlendEffectSupport[] _effects;

    public void OnValidate()
    {
        if (_validate)
        {
            _validate = false;
            this._effects = FindObjectsOfType<BlendEffectSupport>();
        }
    }
}
