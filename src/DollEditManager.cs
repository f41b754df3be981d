using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The list screen's overlay for one saved doll: shows its picture and name, renames it when the
/// name edit ends, and opens it in the editor again, deletes it or saves its picture to the gallery.
/// </summary>
public class DollEditManager : MonoBehaviour
{
    [SerializeField] private Image _dollImage;
    [SerializeField] private InputField _dollNameInput;
    [SerializeField] private DollListManager _listManager;
    private Doll _doll;

    private void Awake()
    {
        // SaveAndClose renames the doll opened by DollListManager.OpenEditScreen, which is this one.
        _dollNameInput.onEndEdit.AddListener(_listManager.SaveAndClose);
    }

    public void InitializePanel(Sprite pDollPicture, string pDollName, Doll pDoll)
    {
        _dollImage.sprite = pDollPicture;
        _dollNameInput.text = pDollName;
        _doll = pDoll;
    }

    /// <summary>
    /// Opens the doll in the editor the way DollListManager.SelectDoll opens a template.
    /// </summary>
    public void EditDoll()
    {
        DollifyManager.Instance.SelectedDoll = _doll;
        _listManager.CloseAllOverlay();
        if (_doll.DollGender == Doll.Gender.Female)
        {
            LoadingController.Instance.LoadScene("DollEdit", null);
        }
        else
        {
            _listManager.StartDownload();
        }
    }

    public void DeleteDoll()
    {
        FileManager.Instance.DeleteDoll(_doll);
        _listManager.RefillList();
        _listManager.DeactivateOverlay();
    }

    public void DownloadDoll()
    {
        FileManager.Instance.DownloadDoll(_dollImage.sprite.texture, OnDownloadComplete);
    }

    /// <summary>
    /// Saving the picture is the app's share, which the rate prompt waits for.
    /// </summary>
    private void OnDownloadComplete(bool pSuccess, string pPath)
    {
        if (pSuccess)
        {
            PlayerPrefs.SetInt("DoneShare", 1);
        }
        NotificationPopup.Instance.Show(pSuccess ? "Saved to Gallery" : "Download Failed");
    }
}
