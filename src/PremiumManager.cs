/*
 * Premium upgrade screen, kept as one instance across scenes and loaded from a Resources prefab.
 * Premium state lives in the "Premium" PlayerPrefs key and, at runtime, in DollifyManager.Premium;
 * Start and a one-time check in Update copy the stored value into the runtime flag. Buying goes
 * through PurchasesManager. The caller's close callback receives the purchase result, or false
 * when the screen is closed by a button.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Doll;

public class PremiumManager : MonoBehaviour
{
    private const string PREFAB_PATH = "Managers/PremiumScreen";
    public const string PREMIUM_PREF_KEY = "Premium";
    public const string DOLLIFY_PURCHASE_ID = "com.nordenix.dollify.premium";
    public const string DOLLIFY_PRODUCT_ID = "upgrade_inapp";
    private bool _checkPremiumAfterStoreInit = true;

    [SerializeField]
    private GameObject _container;

    [SerializeField]
    private Button _buyButton;

    [SerializeField]
    private Button _closeButton;

    [SerializeField]
    private Button _closeButtonButton;


    private static PremiumManager _instance;
    private bool _isActive;
    private Action<bool> _onCloseScreen;

    public static PremiumManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = Instantiate(Resources.Load(PREFAB_PATH)) as GameObject;
                _instance = go.GetComponent<PremiumManager>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            DestroyImmediate(this.gameObject);
        }
        else
        {
            _instance = this;

            DontDestroyOnLoad(this.gameObject);

            _buyButton.onClick.RemoveAllListeners();
            _buyButton.onClick.AddListener(BuyPremium);

            _closeButton.onClick.RemoveAllListeners();
            _closeButton.onClick.AddListener(OnCloseButtonPressed);

            _closeButtonButton.onClick.RemoveAllListeners();
            _closeButtonButton.onClick.AddListener(OnCloseButtonPressed);
            Hide();
        }
    }

    public void Start()
    {
        if (CheckIfPremium())
        {
            Debug.Log("User is premium. Unlocking stuff...");
            MakePremium();
            Hide();
        }
    }

    private void Update()
    {
        // Checked every frame until the store reports it is initialized; the flag then stops
        // further checks, so the stored preference is applied again only once.
        if (_checkPremiumAfterStoreInit && PurchasesManager.Instance.IsInitialized())
        {
            _checkPremiumAfterStoreInit = false;
            if (CheckIfPremium())
            {
                MakePremium();
            }
        }
        if (_isActive && Input.GetKeyDown(KeyCode.Escape))
        {
            OnCloseButtonPressed();
        }
    }

    public static bool CheckIfPremium()
    {
        if (PlayerPrefs.GetInt(PremiumManager.PREMIUM_PREF_KEY) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static void MakeItPremium()
    {
        PlayerPrefs.SetInt(PremiumManager.PREMIUM_PREF_KEY, 1);
        PlayerPrefs.Save();
        Debug.Log("Made premium: " + PlayerPrefs.GetInt(PremiumManager.PREMIUM_PREF_KEY));
    }

    public void BuyPremium()
    {
        // Uses the runtime flag, not the stored preference, so a user already marked premium gets
        // the success popup without a store request.
        if (!DollifyManager.Instance.Premium)
        {
            _isActive = false;
            LoadingController.Instance.Show();
            // Escape is disabled and the overlay stays up until OnPurchaseCompleted runs.
            PurchasesManager.Instance.BuyProductID(DOLLIFY_PURCHASE_ID, DOLLIFY_PRODUCT_ID, new PurchasesManager.OnPurchaseCompleted(OnPurchaseCompleted));
        }
        else
        {
            // Show NotificationPopup
            NotificationPopup.Instance.Show("Success");
            MakePremium();
        }
    }

    public void OnPurchaseCompleted(bool pResult, string pMessage)
    {
        _isActive = true;
        LoadingController.Instance.Hide();
        if (pResult)
        {
            // On success the runtime flag is set and the popup is shown, and the callback below
            // receives the same result.
            MakePremium();
            NotificationPopup.Instance.Show("Purchase Completed!");
        }
        else
        {
            NotificationPopup.Instance.Show("Purchase Failed.");
        }
        // The callback is invoked once with the purchase result and then cleared, so a later close
        // cannot report again.
        if (_onCloseScreen != null)
        {
            _onCloseScreen(pResult);
            _onCloseScreen = null;
        }
        Hide();
    }

    // Menu Movement

    public void Show(System.Action<bool> pOnCloseScreen)
    {
        _isActive = true;
        _onCloseScreen = pOnCloseScreen;
        _container.SetActive(true);
    }

    public void Hide()
    {
        _container.SetActive(false);
    }

    // Events

    private void OnCloseButtonPressed()
    {
        if (_onCloseScreen != null)
        {
            // Closing without buying always reports false to the caller.
            _onCloseScreen(false);
            _onCloseScreen = null;
        }

        // Call to close
        Hide();

    }

    // PREMIUM 

    private void MakePremium()
    {
        DollifyManager.Instance.Premium = true;
    }
}
