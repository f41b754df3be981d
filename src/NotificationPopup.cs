/*
 * Modal message box, kept as one instance across scenes and built from a Resources prefab on first
 * use. Show sets the text and a close callback, and the OK button and the Escape key both close
 * the box through the same handler.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NotificationPopup : MonoBehaviour
{
    private const string PREFAB_PATH = "Managers/NotificarionPopup";

    [SerializeField]
    private GameObject _container;

    [SerializeField]
    private Button _okButton;

    [SerializeField]
    private Text _message;

    /// <summary>
    /// Replaced on every Show, so only the callback from the latest Show runs when the popup
    /// closes.
    /// </summary>
    private Action _onOkButtonPressed;

    private static NotificationPopup _instance;

    public static NotificationPopup Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = Instantiate(Resources.Load(PREFAB_PATH)) as GameObject;
                _instance = go.GetComponent<NotificationPopup>();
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
            Hide();
            _instance = this;
            _okButton.onClick.AddListener(OnOkButtonPressed);
            DontDestroyOnLoad(this.gameObject);
        }
    }

    private void OnOkButtonPressed()
    {
        // The callback runs before the container is hidden; with a null callback the popup just
        // closes.
        if (_onOkButtonPressed != null)
        {
            _onOkButtonPressed();
        }
        Hide();
    }

    private void Hide()
    {
        _container.SetActive(false);
    }

    public void Show(string pMessage, Action pOnClosePopup = null)
    {
        _container.SetActive(true);
        _onOkButtonPressed = pOnClosePopup;
        _message.text = pMessage;
    }    

    private void Update()
    {
        // Escape is acted on only while the container is active, so a hidden popup ignores it.
        if (_container.activeSelf && Input.GetKeyDown(KeyCode.Escape))
        {
            OnOkButtonPressed();
        }
    }
}
