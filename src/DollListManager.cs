/*
 * Drives the overlays on the doll list screen, showing and hiding the edit, rate, gender, premium
 * and failed-download panels over one overlay canvas and switching a SuperBlur effect on and off
 * around them. Start sets up the premium button and advances a launch count toward the rate
 * prompt, which is kept in PlayerPrefs. Opening a doll loads it through FileManager and hands it
 * to DollEditManager. Save writes the doll back and relies on the doll and name label stored by
 * OpenEditScreen. Selecting a template doll stores it on DollifyManager and then loads the edit
 * scene, either directly or after an asset bundle download.
 */
using UnityEngine;
using UnityEngine.UI;

public class DollListManager : MonoBehaviour
{
    //Fields
    [SerializeField] private GameObject _editScreen;
    [SerializeField] private GameObject _overlayCanvas;
    [SerializeField] private GameObject _overlayBackground;
    [SerializeField] private DollEditManager _editManager;
    [SerializeField] private DollListPopulator _listPopulator;
    [SerializeField] private SuperBlur.SuperBlurFast _superBlur;
    [SerializeField] private GameObject _premiumButton;
    [SerializeField] private GameObject _popupsScreen;
    [SerializeField] private GameObject _rateScreen;
    [SerializeField] private Image _rateScreenWindow;
    [SerializeField] private GameObject _premiumScreen;
    [SerializeField] private GameObject _genderScreen;
    [SerializeField] private Sprite _rateFirstWindow;
    [SerializeField] private Sprite _rateSecondWindow;
    [SerializeField] private Button _optionButton;
    [SerializeField] private GameObject _failedDownloadNotificationPanel;
    private Doll _currentDoll;
    private Text _currentDollText;
    /// <summary>
    /// Set only by CheckRateStatus, and read and cleared by CheckOpenRateScreen within the same
    /// Start call.
    /// </summary>
    private bool _bypassRateCheck = false;

    [SerializeField] private GameObject _downloadPanel;
    [SerializeField] private Image _downloadBar;
    [SerializeField] private Text _downloadTextNumber;

    [SerializeField] private Image _testImage;

    // Start is called before the first frame update

    //Methods
    public void Start()
    {
        // Clearing first leaves the options handler as the button's only listener, including
        // removing any listener set in the Inspector.
        _optionButton.onClick.RemoveAllListeners();
        _optionButton.onClick.AddListener(OnOptionsButtonPressed);
        // The premium button is shown only to non-premium users; OnOptionPanelClosed repeats the
        // same check once the options panel closes.
        if (DollifyManager.Instance.Premium == true) { _premiumButton.SetActive(false); }
        else { _premiumButton.SetActive(true); }
        RemoveBlur();
        CheckOpenRateScreen();
    }

    private void OnOptionsButtonPressed()
    {
        OptionsScreen.Instance.Show(OnOptionPanelClosed);
    }

    private void OnOptionPanelClosed()
    {
        if (DollifyManager.Instance.Premium == true) { _premiumButton.SetActive(false); }
        else { _premiumButton.SetActive(true); }
    }

    /// <summary>
    /// Counts runs of Start in the TimesOpenedApp preference and opens the rate window when the
    /// count reaches 5 or CheckRateStatus has just granted a bypass, but only while ShowRateScreen
    /// is 1. Example: a stored 4 becomes 5; with ShowRateScreen at 1 the window opens with the
    /// second sprite and 0 is saved, otherwise 5 is saved and the count keeps rising. A missing key
    /// reads as 0, so the first run stores 1.
    /// </summary>
    private void CheckOpenRateScreen()
    {
        CheckRateStatus();
        var _timesOpenedApp = PlayerPrefs.GetInt("TimesOpenedApp");
        _timesOpenedApp++;
        var _showRateScreen = PlayerPrefs.GetInt("ShowRateScreen") == 1;
        Debug.Log("times opened app: " + _timesOpenedApp);
        Debug.Log("Ready to show rate screen: " + _showRateScreen);
        if ((_timesOpenedApp >= 5 || _bypassRateCheck == true) && _showRateScreen == true)
        {
            //Open rate window
            if (_bypassRateCheck == true) { _rateScreenWindow.sprite = _rateFirstWindow; }
            else { _rateScreenWindow.sprite = _rateSecondWindow; }
            OpenRateWindow();
            _bypassRateCheck = false;
            _timesOpenedApp = 0;
        }
        PlayerPrefs.SetInt("TimesOpenedApp", _timesOpenedApp);
    }

    /// <summary>
    /// Grants a one-time bypass once the user has both saved and shared and FirstTimeRate is still
    /// 0 or absent. Writing FirstTimeRate as 1 stops it from firing again, and setting
    /// ShowRateScreen to 1 lets the bypassed prompt pass the check in CheckOpenRateScreen.
    /// </summary>
    private void CheckRateStatus()
    {
        var _savedAlready = PlayerPrefs.GetInt("DoneSave") == 1;
        var _sharedAlready = PlayerPrefs.GetInt("DoneShare") == 1;
        var _firstTimeRate = PlayerPrefs.GetInt("FirstTimeRate") == 0;
        Debug.Log("Already saved: " + _savedAlready);
        Debug.Log("Already shared: " + _sharedAlready);
        Debug.Log("First time rate: " + _firstTimeRate);
        if (_savedAlready && _sharedAlready && _firstTimeRate)
        {
            PlayerPrefs.SetInt("ShowRateScreen", 1);
            _bypassRateCheck = true;
            PlayerPrefs.SetInt("FirstTimeRate", 1);
        }
    }

    public void OpenEditScreen(Sprite pDollPicture, string pDollPath, Text pDollText)
    {
        Debug.Log("Opening edit screen...");
        Debug.Log("Doll path: " + pDollPath);
        // The label is kept so Save can rename the doll's list entry without refilling the list.
        _currentDollText = pDollText;
        DoBlur();
        _currentDoll = FileManager.Instance.LoadDoll(pDollPath);
        Debug.Log("Doll name: " + _currentDoll.DollName);
        Debug.Log("Doll picture path: " + _currentDoll.Picture);
        _overlayCanvas.SetActive(true);
        PremiumManager.Instance.Hide();
        _rateScreen.SetActive(false);
        _editScreen.SetActive(true);
        _editManager.InitializePanel(pDollPicture, _currentDoll.DollName, _currentDoll);
    }

    public void OpenPremiumScreen()
    {
        DoBlur();
        _editScreen.SetActive(false);
        _rateScreen.SetActive(false);
        PremiumManager.Instance.Show(OnPremiumPanelClosed);
    }

    private void OnPremiumPanelClosed(bool pValue)
    {
        // A true result refills the list, which recomputes CanCreateDoll, and hides the premium
        // button.
        if (pValue == true)
        {
            RefillList();
            DisablePremiumButton();
        }
        _rateScreen.SetActive(false);
        RemoveBlur();
    }

    public void SaveAndClose(string pDollName)
    {
        DeactivateOverlay();
        Save(pDollName);
    }

    /// <summary>
    /// Writes the name to both the list label and the doll before FileManager saves the doll, so
    /// the button shows the new name straight away.
    /// </summary>
    public void Save(string pDollName)
    {
        _currentDollText.text = pDollName;
        _currentDoll.DollName = pDollName;
        FileManager.Instance.SaveDoll(_currentDoll);
    }

    public void RefillList() { _listPopulator.RefillList(); }

    public void DeactivateOverlay()
    {
        RemoveBlur();
        _editScreen.SetActive(false);
        PremiumManager.Instance.Hide();
        _overlayCanvas.SetActive(false);
    }

    /// <summary>
    /// Blur settings used while an overlay is open; RemoveBlur sets all three values to 0 for the
    /// plain list view.
    /// </summary>
    public void DoBlur()
    {
        _superBlur.interpolation = 0.75f;
        _superBlur.downsample = 1;
        _superBlur.iterations = 2;
    }

    public void RemoveBlur()
    {
        _superBlur.interpolation = 0;
        _superBlur.downsample = 0;
        _superBlur.iterations = 0;
    }

    public void DisablePremiumButton()
    {
        _premiumButton.SetActive(false);
    }

    public void OpenRateWindow()
    {
        DoBlur();
        _overlayCanvas.SetActive(true);
        _editScreen.SetActive(false);
        _genderScreen.SetActive(false);
        _rateScreen.SetActive(true);
    }

    public void CloseRateWindow()
    {
        RemoveBlur();
        _overlayCanvas.SetActive(false);
        _editScreen.SetActive(false);
        _rateScreen.SetActive(false);
        _genderScreen.SetActive(false);
    }

    public void OpenGenderWindow()
    {
        // Once a non-premium user reaches the doll cap, DollListPopulator sets CanCreateDoll to
        // false, and this method opens the premium offer instead of the gender choice.
        if (!_listPopulator.CanCreateDoll) { OpenPremiumScreen(); return; }
        _overlayCanvas.SetActive(true);
        _editScreen.SetActive(false);
        _rateScreen.SetActive(false);
        _genderScreen.SetActive(true);
    }

    public void CloseAllOverlay()
    {
        RemoveBlur();
        _overlayCanvas.SetActive(false);
        _editScreen.SetActive(false);
        _rateScreen.SetActive(false);
        _genderScreen.SetActive(false);
    }

    /// <summary>
    /// Female dolls go straight to the DollEdit scene. Any other gender first passes through
    /// StartDownload, which reaches the same scene only when the download succeeds.
    /// </summary>
    public void SelectDoll(DollScriptableObject pDoll)
    {
        var _receivedDoll = DollifyManager.Instance.ConvertDollFromScriptable(pDoll);
        DollifyManager.Instance.SelectedDoll = _receivedDoll;
        Debug.Log("Loading doll: "+ _receivedDoll.ToString());
        CloseAllOverlay();
        if (DollifyManager.Instance.SelectedDoll.DollGender == Doll.Gender.Female)
        {
            LoadingController.Instance.LoadScene("DollEdit", null);
        }
        else
        {
            StartDownload();
        }
    }

    public void GoToStorePage()
    {
        // Clearing ShowRateScreen stops CheckOpenRateScreen from opening the rate window on later
        // starts, unless CheckRateStatus sets it to 1 again.
        PlayerPrefs.SetInt("ShowRateScreen", 0);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.dollify");
    }

    #region Download
    /// <summary>
    /// The loading indicator stays up until OnDownloadStarted swaps it for the progress panel.
    /// AssetBundleManager receives that panel's bar and counter text to update. OnDownloadSuccess
    /// and OnDownloadFailed each hide the panel again.
    /// </summary>
    public void StartDownload()
    {
        _editScreen.SetActive(false);
        _downloadPanel.SetActive(false);
        LoadingController.Instance.Show("");
        AssetBundleManager.Instance.DownloadAllAssets(_downloadTextNumber, _downloadBar, OnDownloadStarted, OnDownloadSuccess, OnDownloadFailed);
    }

    public void OnDownloadStarted()
    {
        LoadingController.Instance.Hide();
        _downloadPanel.SetActive(true);
    }

    public void OnDownloadSuccess()
    {
        Debug.LogWarning("Finished all asset bundles download");
        LoadingController.Instance.Hide();
        _downloadPanel.SetActive(false);
        LoadingController.Instance.LoadScene("DollEdit", null);
    }

    /// <summary>
    /// On failure the user stays on the list, with the notification shown on the overlay canvas;
    /// CloseFailedDownloadNotification hides both again.
    /// </summary>
    public void OnDownloadFailed()
    {
        Debug.LogWarning("Failed all asset bundles download");
        LoadingController.Instance.Hide();
        _downloadPanel.SetActive(false);
        _overlayCanvas.SetActive(true);
        _failedDownloadNotificationPanel.SetActive(true);
    }

    public void CloseFailedDownloadNotification()
    {
        _overlayCanvas.SetActive(false);
        _failedDownloadNotificationPanel.SetActive(false);
    }

    #endregion
}
