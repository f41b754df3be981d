/*
 * Builds the list of saved dolls by loading each doll file that FileManager reports and adding one
 * button per doll under the container, showing its name and picture. A click on a button is routed
 * to DollListManager.OpenEditScreen. The fill runs as a coroutine that adds one button per frame,
 * and RefillList tears the buttons down and runs the fill again. Each fill also sets
 * CanCreateDoll, which DollListManager reads before offering a new doll.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class DollListPopulator : MonoBehaviour
{
    FileManager _fileManager;

    [SerializeField] private GameObject _buttonPrefab;
    [SerializeField] private Transform _buttonsContainerTransform;
    [SerializeField] private Button _newAvatarButton;
    [SerializeField] private Image _plusIcon;
    [SerializeField] private Sprite _lockedPlusIcon;
    [SerializeField] private Sprite _defaultPlusIcon;

    //Private fields
    List<GameObject> _buttonObjects = new List<GameObject>();
    DollListManager _dollListManager;

    //Public
    private bool _canCreateDoll = true;
    public bool CanCreateDoll { get => _canCreateDoll; set => _canCreateDoll = value; }

    /// <summary>
    /// Non-premium users can keep at most this many dolls: with 7 saved files creation is allowed,
    /// while with 8 or more it is locked.
    /// </summary>
    private const int MAX_DOLLS = 8;

    // Start is called before the first frame update
    void Start()
    {
        _dollListManager = FindObjectOfType<DollListManager>();
        _fileManager = FindObjectOfType<FileManager>();
        // _fileManager is found before the fill starts because FillDollList calls it on its very
        // first step.
        StartCoroutine(FillDollList());
    }

    /// <summary>
    /// Child 0 of the container is skipped on the assumption it is the fixed new-avatar entry; old
    /// doll buttons are deactivated and destroyed with their pictures, and a fill still running is
    /// stopped, before new ones are added.
    /// </summary>
    public void RefillList()
    {
        StopAllCoroutines();
        int _childs = _buttonsContainerTransform.childCount;
        // Destroy is deferred to the end of the frame, so childCount does not shrink during the
        // loop and GetChild(i + 1) stays valid; SetActive(false) hides each button right away.
        for (int i = 0; i < _childs - 1; ++i)
        {
            GameObject _child = _buttonsContainerTransform.GetChild(i + 1).gameObject;
            DollAvatarButtonLoaded _buttonScript = _child.GetComponent<DollAvatarButtonLoaded>();
            _buttonScript.onClick.RemoveAllListeners();
            _child.SetActive(false);
            // A texture made by LoadSprite is not freed along with its button, so it is destroyed
            // here.
            if (_buttonScript.DollImage.sprite != null)
                Destroy(_buttonScript.DollImage.sprite.texture);
            Destroy(_child);
            Debug.Log("Removed all listeners from button: " + _buttonScript.gameObject.name + " + " + i);
        }
        // The fill indexes _buttonObjects with its loop counter, so the list must be empty before
        // the fill runs.
        _buttonObjects.Clear();
        StartCoroutine(FillDollList());
    }

    private IEnumerator FillDollList()
    {
        //Loads all filenames into array
        ScreenCapture.PrintFileNamesInFolder(Path.Combine(Application.persistentDataPath, "DollScreenshots"));
        string[] filePaths = _fileManager.GetFilePaths();
        if (DollifyManager.Instance.Premium == false)
        {
            // Reaching the cap keeps the button clickable but shows the locked icon, and setting
            // CanCreateDoll to false makes OpenGenderWindow show the premium screen instead.
            if (filePaths.Length >= MAX_DOLLS)
            {
                _newAvatarButton.interactable = true;
                _plusIcon.sprite = _lockedPlusIcon;
                _newAvatarButton.enabled = true;
                CanCreateDoll = false;
            }
            else
            {
                _newAvatarButton.enabled = true;
                _newAvatarButton.interactable = true;
                _plusIcon.sprite = _defaultPlusIcon;
                CanCreateDoll = true;
            }
        }
        else
        {
            _newAvatarButton.enabled = true;
            _newAvatarButton.interactable = true;
            _plusIcon.sprite = _defaultPlusIcon;
            CanCreateDoll = true;
        }

        for (int i = 0; i < filePaths.Length; i++)
        {
            //Loads saved dolls from array
            Doll doll = _fileManager.LoadDoll(filePaths[i]);

            //Instantiates prefab and fills fields in its DollAvatarButtonLoaded script
            _buttonObjects.Add(Instantiate(_buttonPrefab));
            _buttonObjects[i].transform.SetParent(_buttonsContainerTransform, false);
            DollAvatarButtonLoaded buttonScript = _buttonObjects[i].GetComponent<DollAvatarButtonLoaded>();
            buttonScript.Doll = doll;
            buttonScript.DollNameText.text = doll.DollName;
            Debug.Log("Doll name in text: " + buttonScript.DollNameText.text);
            buttonScript.DollPath = filePaths[i];
            Debug.Log("Added doll to button: " + i + ", Doll ID: " + buttonScript.Doll.Id);
            Debug.Log("Doll name: " + buttonScript.Doll.DollName);

            //Loads doll picture
            string _dollPicture = doll.Picture;

            Sprite _buttonSprite = LoadSprite(_dollPicture);

            if (_buttonSprite == null) { Debug.Log("Couldn't find texture at path " + _dollPicture); }
            buttonScript.DollImage.sprite = _buttonSprite;
            // buttonScript and _buttonSprite are declared inside the loop, so each click handler
            // captures its own button's values.
            buttonScript.onClick.AddListener(() => OpenEditScreen(_buttonSprite, buttonScript.DollPath, buttonScript.DollNameText));

            //Prints file paths
            ScreenCapture.PrintFileNamesInFolder(filePaths[i]);

            // Yielding after each button spreads the loading of doll files and pictures over
            // frames, one per frame.
            yield return new WaitForEndOfFrame();
        }
    }

    private Sprite LoadSprite(string path)
    {
        Debug.Log("Loading doll picture: " + path);
        if (string.IsNullOrEmpty(path)) { Debug.Log("string is null or empty"); return null; }
        if (File.Exists(path))
        {
            Debug.Log("File exists: " + path);
            var bytes = System.IO.File.ReadAllBytes(path);
            // The 1080 size is only a starting size: LoadImage resizes the texture to the image's
            // own dimensions, and the sprite rect reads the resized width and height and uses a
            // centred pivot.
            Texture2D _texture = new Texture2D(1080, 1080);
            _texture.LoadImage(bytes);
            return Sprite.Create(_texture, new Rect(0.0f, 0.0f, _texture.width, _texture.height), new Vector2(0.5f, 0.5f));
        }
        else { Debug.Log("Couldn't find file"); }

        return null;
    }

    public void OpenEditScreen(Sprite pDollPicture, string pDollPath, Text pDollText)
    {
        _dollListManager.OpenEditScreen(pDollPicture, pDollPath, pDollText);
    }
}
