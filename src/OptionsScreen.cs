/*
 * Options panel, kept as one instance across scenes and loaded from a Resources prefab on first
 * use. Show opens it with a close callback, and the close buttons, the background and Escape all
 * route through OnCloseButtonPressed. Restoring purchases hands off to PurchasesManager with
 * success and failure callbacks, which clear the loading overlay. On success with the premium
 * product present, they store the "Premium" preference and set DollifyManager's runtime flag. The
 * remaining buttons open external pages.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using static Doll;
using static PurchasesManager;

public class OptionsScreen : MonoBehaviour
{
    public const string PREFAB_PATH = "Managers/OptionsScreen";
    private bool _checkPremiumAfterStoreInit = true;

    [SerializeField]
    private GameObject _container;

    [SerializeField]
    private Button _restorePurchasesButton;

    [SerializeField]
    private Text _restorePurchasesText;

    [SerializeField]
    private Color32 _niceOrange;

    [SerializeField]
    private Sprite _whiteButton;

    [SerializeField]
    private Sprite _orangeButton;

    [SerializeField]
    private Button _closeButton;

    [SerializeField]
    private Button _closeButtonButton;

    [SerializeField]
    private Button _youtubeButton;

    [SerializeField]
    private Button _instagramButton;

    [SerializeField]
    private Button _lorvavioButton;

    [SerializeField]
    private Button _backgroundButton;

    private static OptionsScreen _instance;
    private Action _onCloseScreen;
    /// <summary>
    /// Gates the Escape handler in Update; it is false while the panel is hidden and during a
    /// restore request.
    /// </summary>
    private bool _isActive;

    public static OptionsScreen Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = Instantiate(Resources.Load(PREFAB_PATH)) as GameObject;
                _instance = go.GetComponent<OptionsScreen>();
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

            // Each button's listeners are cleared before the handler is added, so after Awake only
            // these handlers remain on the buttons.
            _restorePurchasesButton.onClick.RemoveAllListeners();
            _restorePurchasesButton.onClick.AddListener(RestorePurchases);

            _closeButton.onClick.RemoveAllListeners();
            _closeButton.onClick.AddListener(OnCloseButtonPressed);

            _closeButtonButton.onClick.RemoveAllListeners();
            _closeButtonButton.onClick.AddListener(OnCloseButtonPressed);

            _backgroundButton.onClick.RemoveAllListeners();
            _backgroundButton.onClick.AddListener(OnCloseButtonPressed);

            _youtubeButton.onClick.RemoveAllListeners();
            _instagramButton.onClick.RemoveAllListeners();
            _lorvavioButton.onClick.RemoveAllListeners();
            _youtubeButton.onClick.AddListener(OnYoutubeButtonPressed);
            _instagramButton.onClick.AddListener(OnInstagramButtonPressed);
            _lorvavioButton.onClick.AddListener(OnLorvavioButtonPressed);
            Hide();
        }
    }

    public void InitializeButton()
    {
        // Called from Show, so the restore button is hidden every time the panel opens.
        _restorePurchasesButton.gameObject.SetActive(false);
    }

    private void OnLorvavioButtonPressed()
    {
        Application.OpenURL("http://www.studio.example");
    }

    private void OnInstagramButtonPressed()
    {
        Application.OpenURL("https://www.instagram.com/example.profile/");
    }

    private void OnYoutubeButtonPressed()
    {
        Application.OpenURL("https://www.youtube.com/channel/YOUR_CHANNEL_ID");
    }

    public static bool CheckIfPremium()
    {
        // Reads the same key as PremiumManager.PREMIUM_PREF_KEY; an absent key reads as 0, which
        // counts as not premium.
        if (PlayerPrefs.GetInt("Premium") == 1)
        {
            Debug.Log("User is already premium");
            return true;
        } else
        {
            Debug.Log("User is not premium");
            return false;
        }
    }

    public static void MakeItPremium()
    {
       PlayerPrefs.SetInt("Premium", 1);
       // Save writes the preference to storage right away rather than leaving it pending in
       // memory.
       PlayerPrefs.Save();
    }

    public void RestorePurchases()
    {
        // Turning _isActive off keeps Escape from closing the panel while the restore request is
        // pending.
        _isActive = false;
        _restorePurchasesText.color = _niceOrange;//set disable color text
        LoadingController.Instance.Show();
        PurchasesManager.Instance.RestorePurchases(OnRestorePurchaseSucceded, OnPurchaseRestoredFailed);
    }

    private void OnPurchaseRestoredFailed()
    {
        _isActive = true;
        _restorePurchasesText.color = UnityEngine.Color.white;
        LoadingController.Instance.Hide();
        NotificationPopup.Instance.Show("Restore Failed");
    }

    private void OnRestorePurchaseSucceded(List<string> obj)
    {
        _isActive = true;
        // A restore that returns no products, or only other products, just hides the overlay and
        // shows no message. On a match, both the stored preference and the runtime flag are set,
        // so premium holds now and after a restart.
        if (obj.Count > 0 && obj.Contains(PremiumManager.DOLLIFY_PRODUCT_ID))
        {
            MakeItPremium();
            MakePremium();
            NotificationPopup.Instance.Show("Restore Succeded");
        }
        LoadingController.Instance.Hide();
    }

    public void Show(Action pOnCloseScreen)
    {
        _isActive = true;
        _onCloseScreen = pOnCloseScreen;
        InitializeButton();
        _container.SetActive(true);
    }

    public void Hide()
    {
        _isActive = false;
        _container.SetActive(false);
    }

    // Events & Movement

    private void OnCloseButtonPressed()
    {
        // Clearing the callback after the call means it runs at most once per Show, even if
        // several close paths fire.
        if (_onCloseScreen != null)
        {
            _onCloseScreen();
            _onCloseScreen = null;
        }

        // Call to close
        Hide();
    }

    // PREMIUM 

    private void MakePremium()
    {
        Debug.Log("Unlocking premium stuff!");
        DollifyManager.Instance.Premium = true;
    }

    private void Update()
    {
        if (_isActive && Input.GetKeyDown(KeyCode.Escape))
        {
            OnCloseButtonPressed();
        }
    }
}
