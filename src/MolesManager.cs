using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Manager in charge of the moles
/// </summary>
public class MolesManager : MonoBehaviour
{
    //Attributes
    //Doll's panel
    [SerializeField]
    private DollMolesPanel _molesPanel;
    //Quantity panel
    [SerializeField]
    private MolesPanel _defaultPanel;
    //Position panel
    [SerializeField]
    private MolesPanel _positionPanel;
    //Mole's container
    [SerializeField]
    private Transform _molesContainer;
    //Mole's overlay
    [SerializeField]
    private Transform _molesOverlay;
    //Mole's prefab
    [SerializeField]
    private GameObject _molesPrefab;
    //Mole's outline
    [SerializeField]
    private GameObject _selectionOutlinePrefab;
    //Array of moles panels
    [SerializeField]
    private MolesPanel [] _molePanels;
    //Frame of the doll
    [SerializeField]
    private RectTransform _frame;

    /// <summary>
    /// The selection is tracked twice: the data entry here and its scene object below. Both must
    /// point at the same mole, and every Save* method writes from the object into this entry, so
    /// they throw if either is null.
    /// </summary>
    private Mole _currentMole;
    private GameObject _currentMoleObject;
    private MolesPanel _currentPanel;
    private GameObject _currentMoleOutline;
    private GameObject _currentMoleDarkMask;

    //Moles list
    private List<Mole> _molesList = new List<Mole>();
    /// <summary>
    /// Kept index-aligned with MolesList: entry i here is the scene object for data entry i. Every
    /// add and remove must touch both lists, or index-based selection and controller indices go out
    /// of step.
    /// </summary>
    private List<GameObject> _moleObjectsList = new List<GameObject>();

    /// <summary>
    /// Bounds in the frame's local rect space, read once at Start. ClampMole compares them against
    /// the mole's localPosition, so they only hold while the mole container shares the frame's
    /// coordinate space.
    /// </summary>
    private float _frameTop;
    private float _frameBottom;
    private float _frameLeft;
    private float _frameRight;

    /// <summary>
    /// Uniform scale given to every newly created mole, for example 0.5 on both axes.
    /// </summary>
    private const float STARTING_SCALE = .5f;

    //Properties
    public GameObject CurrentMoleObject
    {
        get
        {
            return _currentMoleObject;
        }

        set
        {
            _currentMoleObject = value;
        }
    }

    public List<Mole> MolesList
    {
        get
        {
            return _molesList;
        }

        set
        {
            _molesList = value;
        }
    }

    public List<GameObject> MoleObjectsList
    {
        get
        {
            return _moleObjectsList;
        }

        set
        {
            _moleObjectsList = value;
        }
    }

    public float FrameTop
    {
        get
        {
            return _frameTop;
        }

        set
        {
            _frameTop = value;
        }
    }

    public float FrameBottom
    {
        get
        {
            return _frameBottom;
        }

        set
        {
            _frameBottom = value;
        }
    }

    public float FrameLeft
    {
        get
        {
            return _frameLeft;
        }

        set
        {
            _frameLeft = value;
        }
    }

    public float FrameRight
    {
        get
        {
            return _frameRight;
        }

        set
        {
            _frameRight = value;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        //Initialize manager
        Initialize();
        // Must be set before SetFrameBounds and Initialize, since later panel switches call Exit
        // on whatever panel is current.
        _currentPanel = _defaultPanel;

        //Set frame boundaries
        SetFrameBounds();

        //Initialize default panel
        _currentPanel.Initialize();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Attempts to create a mole
    /// </summary>
    ///<returns>The index of the newly created mole</returns>
    public int CreateMole()
    {
        //Unselect any currently selected mole
        UnselectMole();

        //Instantiate a mole prefab as child of the mole's container
        GameObject newMoleObject = Instantiate(_molesPrefab, _molesContainer);

        //Inspect object
        MolesController controller = newMoleObject.GetComponent<MolesController>();
        
        // Relies on prefab layout: child 0 is the mole image, and its child 0 is the dark mask
        // overlay.
        GameObject moleMedium = newMoleObject.transform.GetChild(0).gameObject;
        GameObject moleMediumDark = moleMedium.transform.GetChild(0).gameObject;

        //Get the image of the mole
        Image molePNGImage = moleMedium.GetComponent<Image>();
        Image moleDarkMaskImage = moleMediumDark.GetComponent<Image>();

        //Create a mole object
        Mole newMoleData = new Mole(
            Mole.MoleType.Medium,
            newMoleObject.transform.position.x,
            newMoleObject.transform.position.y,
            newMoleObject.transform.localScale.x,
            newMoleObject.transform.localScale.y,
            molePNGImage.color.a,
            moleDarkMaskImage.color.a,
            moleMediumDark.activeSelf,
            newMoleObject.transform.rotation.z);

        Debug.Log("CREATED MOLE");
        Debug.Log("Type: " + newMoleData.Type);
        Debug.Log("Position X: " + newMoleData.PositionX);
        Debug.Log("Position X: " + newMoleData.PositionY);
        Debug.Log("Scale X: " + newMoleData.ScaleX);
        Debug.Log("Scale Y: " + newMoleData.ScaleY);
        Debug.Log("Transparency: " + newMoleData.Transparency);
        Debug.Log("Rotation: " + newMoleData.Rotation);

        //Add the mole to the existing lists
        MoleObjectsList.Add(newMoleObject);
        // Both lists grow together so that the new mole ends up at index Count - 1 in each of
        // them.
        MolesList.Add(newMoleData);

        //Set as current mole
        _currentMole = newMoleData;
        CurrentMoleObject = newMoleObject;
        // Order below matters: scale is set before saving, saves need _currentMole and
        // _currentMoleObject assigned, and Initialize must run before SetPositionOnDragger because
        // Initialize creates the outline that SetPositionOnDragger reads.
        _currentMoleDarkMask = moleMediumDark;

        //Make the default mole initial scale
        SetStartingScale();

        //Save the position on scale
        SaveMolePosition();
        // The rotation is taken from the world euler angle rather than from transform.rotation.z,
        // which is a quaternion component and not an angle.
        SaveMoleRotation(_currentMoleObject.GetComponent<RectTransform>().eulerAngles.z);
        SaveMoleTransparency();

        //Set the mole appearance
        FixMolesColor();

        //Initialize manager
        Initialize();

        //Set position on outline
        SetPositionOnDragger();

        //Set the new mole as current on the position panel
        GoToPositionPanel();

        //Save the changes on the doll
        SaveDoll();

        //Set the mole index
        int index = MoleObjectsList.Count - 1;
        controller.Index = index;
        controller.Manager = this;

        //Return the index
        return index;
    }
    /// <summary>
    /// Attempts to create a mole of a loaded doll
    /// </summary>
    public void CreateMole(Mole pMole)
    {
        //Log input
        Debug.Log("CREATE MOLE");
        Debug.Log("Type: " + pMole.Type);
        Debug.Log("Position X: " + pMole.PositionX);
        Debug.Log("Position X: " + pMole.PositionY);
        Debug.Log("Scale X: " + pMole.ScaleX);
        Debug.Log("Scale Y: " + pMole.ScaleY);
        Debug.Log("Transparency: " + pMole.Transparency);
        Debug.Log("Dark: " + pMole.MoleDark);
        Debug.Log("Dark transparency: " + pMole.MoleDarkTransparency);
        Debug.Log("Rotation: " + pMole.Rotation);

        //Instanitae a mole prefab as child of the mole's container
        GameObject newMoleObject = Instantiate(_molesPrefab, _molesContainer);

        //Inspect object
        MolesController controller = newMoleObject.GetComponent<MolesController>();
        // The same prefab layout is assumed here as in the parameterless CreateMole.
        GameObject moleMedium = newMoleObject.transform.GetChild(0).gameObject;
        GameObject moleMediumDark = moleMedium.transform.GetChild(0).gameObject;
        
        //Get the image of the mole
        Image molePNGImage = moleMedium.GetComponent<Image>();
        Image moleDarkMaskImage = moleMediumDark.GetComponent<Image>();
        
        //Create a mole object
        Mole newMoleData = new Mole(pMole._type, pMole.PositionX, pMole.PositionY, pMole.ScaleX, pMole.ScaleY, pMole.Transparency, pMole.MoleDarkTransparency, pMole.MoleDark, pMole.Rotation);

        //Add the mole to the existing lists
        MoleObjectsList.Add(newMoleObject);
        MolesList.Add(newMoleData);

        //Set as current mole
        _currentMole = newMoleData;
        CurrentMoleObject = newMoleObject;
        _currentMoleDarkMask = moleMediumDark;

        //Set the saved mole data
        //Get his parent
        Transform parentTransform = newMoleObject.GetComponent<Transform>();
        RectTransform childRectTransform = newMoleObject.GetComponent<RectTransform>();
        
        // Saved positions are local to the container, which matches what SaveMolePosition stores.
        childRectTransform.localPosition = new Vector3(newMoleData.PositionX, newMoleData.PositionY);

        //Set the scale
        childRectTransform.localScale = new Vector3(newMoleData.ScaleX, newMoleData.ScaleY);

        //Set the rotation
        childRectTransform.eulerAngles = new Vector3(0, 0, pMole.Rotation);

        //Set the mole transparency
        molePNGImage.color = new Color32(255, 255, 255, (byte)pMole.Transparency);

        //Set the mask of mole
        moleMediumDark.SetActive(pMole.MoleDark);
        // The mask keeps its own colour; only alpha takes the saved value.
        Color32 maskColor = moleDarkMaskImage.color;
        moleDarkMaskImage.color = new Color32(maskColor.r, maskColor.g, maskColor.b, (byte)pMole.MoleDarkTransparency);
       
        //Set the mole appearance
        FixMolesColor();
        
        //Add it on the default panel buttons
        MolesQuantityPanel quantityPanel = (MolesQuantityPanel) _defaultPanel;
        int index = MoleObjectsList.Count - 1;
        // Loaded moles are not selected and are not saved to the doll; only a button is added, at
        // the index the mole was appended at.
        quantityPanel.CreateMoleButton(index);
        controller.Index = index;
        controller.Manager = this;
    }

    /// <summary>
    /// Changes the image of the moles depending on the skin
    /// </summary>
    public void FixMolesColor()
    {
        Debug.Log("Current doll skin: " + DollCreatorManager.Instance.CurrentDoll.Skin);
        // Takes the first run of digits in the skin's name, for example "Skin7" gives 7. This
        // throws when the name contains no digit.
        int skinnum = int.Parse(System.Text.RegularExpressions.Regex
                       .Match(DollCreatorManager.Instance.CurrentDoll.Skin.ToString(), @"\d+").Value);
        Debug.Log("number: "+skinnum);
        //If the index of the skin is 0, 1 or 2
        if (skinnum < 3)
        {
            Debug.Log("Set mole light");
            //Change the image of every mole
            ChangeAllMoles(_molesPanel.MoleLight);

            //Set the current list of moles to be of the light type
            SetAllMolesColor(Mole.MoleType.Light);
        }
        //Else if the index of the skin is greater than 12
        else if (skinnum > 12)
        {
            Debug.Log("Set mole dark");
            //Change the image of every mole
            ChangeAllMoles(_molesPanel.MoleDark);

            //Set the current list of moles to be of the dark type
            SetAllMolesColor(Mole.MoleType.Dark);
        }
        //Else
        else
        {
            Debug.Log("Set mole medium");
            //Change the image of every mole
            ChangeAllMoles(_molesPanel.MoleMedium);

            //Set the current list of moles to be of the medium type
            SetAllMolesColor(Mole.MoleType.Medium);
        }

    }
    /// <summary>
    /// Sets a sprite on every mole
    /// </summary>
    /// <param name="pSprite">The sprite to set</param>
    private void ChangeAllMoles(Sprite pSprite)
    {

        //For each mole
        for (int i = 0; i < MoleObjectsList.Count; i++)
        {
            //Change the sprite
            MoleObjectsList[i].transform.GetChild(0).GetComponent<Image>().sprite = pSprite;
        }

    }
    /// <summary>
    /// Sets the type of color on all moles of the list
    /// </summary>
    /// <param name="pType">The type to set</param>
    private void SetAllMolesColor(Mole.MoleType pType)
    {
        for (int i = 0; i < MolesList.Count; i++)
        {
            MolesList[i].Type = pType;
        }
    }


    /// <summary>
    /// Attempts to disable all buttons available
    /// </summary>
    public void Initialize()
    {
        //Log
        Debug.Log("Initializing moles manager");
        //If the current mole is null
        if(_currentMole == null)
        {
            //Log
            Debug.Log("mole is null");

            //Attempt to disable all buttons
            DisableButtons();

            //Return
            return;
        }
        //Log
        Debug.Log("There's a mole");

        //Enable any other button
        EnableButtons();

        //Select the existing mole
        SelectMole();
    }
    /// <summary>
    /// Disables all panel available
    /// </summary>
    public void DisableButtons()
    {
        //Loop throught all buttons
        for (int i = 0; i < _molePanels.Length; i++)
        {
            //Disable the buttons
            _molePanels[i].DisableButton();
        }
    }
    /// <summary>
    /// Enables all panel available
    /// </summary>
    public void EnableButtons()
    {
        //Loop throught all buttons
        for (int i = 0; i < _molePanels.Length; i++)
        {
            //Enable the buttons
            _molePanels[i].EnableButton();
        }
    }
    /// <summary>
    /// Unselects the current mole
    /// </summary>
    public void UnselectMole()
    {
        //Log 
        Debug.Log("Unselecting");
        //If the current mole outline is not null
        if (_currentMoleOutline != null)
        {
            //Log
            Debug.Log("Destroyed current outline", _currentMoleOutline);

            //Destroy the object
            Destroy(_currentMoleOutline);
        }
        //Else
        else
        {
            //Log
            Debug.Log("Couldn't find current outline");
        }
        
        //Set the current mole object and mole to null
        _currentMole = null;
        // _currentMoleDarkMask is not cleared here, so it can still refer to the previously
        // selected mole.
        CurrentMoleObject = null;
    }
    /// <summary>
    /// Sets the current mole from a specified index
    /// </summary>
    /// <param name="pMoleIndex">The index of the mole to set</param>
    public void SelectMole(int pMoleIndex)
    {
        //Log
        Debug.Log("Selecting mole from index");

        //Unselect the current mole
        UnselectMole();

        //Log
        Debug.Log("Selecting mole: " + pMoleIndex);

        //Set current mole and mole object
        _currentMole = MolesList[pMoleIndex];
        CurrentMoleObject = MoleObjectsList[pMoleIndex];
        _currentMoleDarkMask = CurrentMoleObject.transform.GetChild(0).GetChild(0).gameObject;

        //Create a selection outline prefab on the manager
        GameObject moleOutline = Instantiate(_selectionOutlinePrefab, _molesOverlay);

        //Set the position of the outline equal to the mole
        moleOutline.transform.position = CurrentMoleObject.transform.position;

        //Set as current mole outline
        _currentMoleOutline = moleOutline;

        //Set the position panel to the current outlien
        SetPositionOnDragger();

        //Enable the events in the panels
        EnableButtons();
    }
    /// <summary>
    /// Sets the current mole on the existing one
    /// </summary>
    public void SelectMole()
    {
        //Log
        Debug.Log("Selecting mole from current");

        //Destroy the currently selected mole
        Destroy(_currentMoleOutline);

        //If the current mole is not null
        if(_currentMoleObject != null)
        {
            //Log
            Debug.Log("Selecting existing mole");

            // Create a selection outline prefab on the manager
            GameObject moleOutline = Instantiate(_selectionOutlinePrefab, _molesOverlay);

            //Set the position of the outline equal to the mole
            moleOutline.transform.position = CurrentMoleObject.transform.position;

            //Set as current mole outline
            _currentMoleOutline = moleOutline;

            //Log
            Debug.Log("Set mole outline", _currentMoleOutline);

            //Set the position panel to the current outlien
            SetPositionOnDragger();
        }
        //Else
        else
        {
            //Disable all panels
            DisableButtons();
        }
    }
    /// <summary>
    /// Attempts to set the current mole X value
    /// </summary>
    /// <param name="pX">The X value to set</param>
    public void SetX(float pX)
    {
        //Set X value of mole
        if(CurrentMoleObject != null)
        {
            // These setters work in world space and force z to 0; ClampMole then re-clamps in
            // local space.
            CurrentMoleObject.transform.position = new Vector3(pX, CurrentMoleObject.transform.position.y, 0);
        }

        //Set X value of outline
        if (_currentMoleOutline != null)
        {
            _currentMoleOutline.transform.position = new Vector3(pX, _currentMoleOutline.transform.position.y, 0);
        }

        //Clamp the mole
        ClampMole();
    }
    /// <summary>
    /// Attempts to set the current mole Y value
    /// </summary>
    /// <param name="pY">The Y value to set</param>
    public void SetY(float pY)
    {
        //Set Y value of mole
        if (CurrentMoleObject != null)
        {
            CurrentMoleObject.transform.position = new Vector3(CurrentMoleObject.transform.position.x, pY, 0);
        }

        //Set Y value of outline
        if (_currentMoleOutline != null)
        {
            _currentMoleOutline.transform.position = new Vector3(_currentMoleOutline.transform.position.x, pY, 0);
        }
        
        //Clamp the mole
        ClampMole();
    }
    /// <summary>
    /// Attempts to set the current mole position
    /// </summary>
    /// <param name="pPosition">The position to set</param>
    public void SetPosition(Vector3 pPosition)
    {
        //Set mole position
        if (CurrentMoleObject != null)
        {
            CurrentMoleObject.transform.position = pPosition;
        }

        //Set outline position
        if (_currentMoleOutline != null)
        {
            _currentMoleOutline.transform.position = pPosition;
        }

        //Clamp the mole
        ClampMole();
    }
    /// <summary>
    /// Clamps the mole position inside the frame boundaries
    /// </summary>
    private void ClampMole()
    {
        //Log
        Debug.Log("Clamping mole");
        Debug.Log("Frame bottom: " + FrameBottom);
        Debug.Log("Frame top: " + FrameTop);
        Debug.Log("Frame left: " + FrameLeft);
        Debug.Log("Frame right: " + FrameRight);

        //Clamp mole object local position
        if (CurrentMoleObject != null)
        {
            // Local space is used here because the frame bounds come from the frame's local rect.
            _currentMoleObject.transform.localPosition = new Vector3(
            Mathf.Clamp(_currentMoleObject.transform.localPosition.x, FrameLeft, FrameRight),
            Mathf.Clamp(_currentMoleObject.transform.localPosition.y, FrameBottom, FrameTop),
            0);

        }

        //Clamp mole outline local position
        if (_currentMoleOutline != null)
        {
            // The outline lives under the overlay, so this clamp is only correct if the overlay
            // shares the frame's local space.
            _currentMoleOutline.transform.localPosition = new Vector3(
            Mathf.Clamp(_currentMoleOutline.transform.localPosition.x, FrameLeft, FrameRight),
            Mathf.Clamp(_currentMoleOutline.transform.localPosition.y, FrameBottom, FrameTop),
            0);

        }
    }
    /// <summary>
    /// Attempts to set the corners of the frame
    /// </summary>
    public void SetFrameBounds()
    {
        FrameBottom = _frame.rect.yMin;
        FrameTop = _frame.rect.yMax;
        FrameLeft = _frame.rect.xMin;
        FrameRight = _frame.rect.xMax;
    }
    /// <summary>
    /// Attempts to save the mole position
    /// </summary>
    public void SaveMolePosition()
    {
        //Set the position in the current mole
        _currentMole.PositionX = _currentMoleObject.transform.localPosition.x;
        _currentMole.PositionY = _currentMoleObject.transform.localPosition.y;

        //Save changes
        SaveDoll();

        //Log
        Debug.Log("Mole saved!");
        Debug.Log("Mole position X: " + _currentMole.PositionX);
        Debug.Log("Mole position Y: " + _currentMole.PositionY);
    }
    /// <summary>
    /// Sets the default scale for the moles
    /// </summary>
    private void SetStartingScale()
    {
        //Set mole scale to default values
        _currentMoleObject.GetComponent<RectTransform>().localScale = new Vector3(STARTING_SCALE, STARTING_SCALE);

        //Save the scale
        SaveMoleScale();
    }
    /// <summary>
    /// Attemps to set the mole scale
    /// </summary>
    /// <param name="pScale">Scale to set</param>
    public void SetMoleScale(float pScale)
    {
        //Log
        Debug.Log("SETTING MOLE SCALE");
        Debug.Log("Received scale: " + pScale);

        //Get current scale
        Vector3 currentScale = _currentMoleObject.GetComponent<RectTransform>().localScale;
        Debug.Log("Previous Scale X: " + currentScale.x);
        Debug.Log("Previous Scale Y: " + currentScale.y);

        //Picks the minimum scale between the two axis
        float minimumScale = Mathf.Min(currentScale.x, currentScale.y);

        //Calculate difference
        float scaleDifference = (pScale - minimumScale);

        //Add the difference to the current scale
        float newScaleX = currentScale.x + scaleDifference;
        float newScaleY = currentScale.y + scaleDifference;

        //Log
        Debug.Log("New scale X: " + newScaleX);
        Debug.Log("New scale Y: " + newScaleY);
        
        //Set the new scales
        _currentMoleObject.GetComponent<RectTransform>().localScale = new Vector3(newScaleX, newScaleY);
    }
    /// <summary>
    /// Sets the scale of the mole on the X and Y axis
    /// </summary>
    /// <param name="pStretchX">Value to strech in X</param>
    /// <param name="pMinScale">Minimum value for Y, according to stretch</param>
    public void SetMoleScaleX(float pStretchX, float pMinScale)
    {
        // Only the scene object changes; the data is updated by SaveMoleScale.
        _currentMoleObject.GetComponent<RectTransform>().localScale = new Vector3(pStretchX, pMinScale);
    }
    /// <summary>
    /// Sets the scale of the mole on the X and Y axis
    /// </summary>
    /// <param name="pStretchY">Value to strech in Y</param>
    /// <param name="pMinScale">Minimum value for X, according to stretch</param>
    public void SetMoleScaleY(float pStretchY, float pMinScale)
    {
        _currentMoleObject.GetComponent<RectTransform>().localScale = new Vector3(pMinScale, pStretchY);
    }
    /// <summary>
    /// Save the mole scale
    /// </summary>
    public void SaveMoleScale()
    {
        //Save the scale on the current mole
        _currentMole.ScaleX = _currentMoleObject.GetComponent<RectTransform>().localScale.x;
        _currentMole.ScaleY = _currentMoleObject.GetComponent<RectTransform>().localScale.y;

        //Save changes
        SaveDoll();
    }
    /// <summary>
    /// Attempts to set the mole rotation
    /// </summary>
    /// <param name="pAngle">The angle to set</param>
    public void SetMoleRotation(float pAngle)
    {
        // Only the scene object changes; SaveMoleRotation stores the angle.
        _currentMoleObject.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, pAngle);
    }
    /// <summary>
    /// Attempts to save the mole rotation angle
    /// </summary>
    /// <param name="pAngle">The angle to set</param>
    public void SaveMoleRotation(float pAngle)
    {
        _currentMole.Rotation = pAngle;

        //Save changes
        SaveDoll();
    }
    /// <summary>
    /// Attempts to set the mole transparency
    /// </summary>
    /// <param name="pTransparency">Value to set the transparency</param>
    public void SetTransparency(int pTransparency)
    {
        //Log
        Debug.Log("Received transparency: " + pTransparency);
        //Get current color
        Color32 currentColor = _currentMoleObject.transform.GetChild(0).GetComponent<Image>().color;

        //Set the alpha of the color
        Color32 newColor = new Color32(currentColor.r, currentColor.g, currentColor.b, (byte)pTransparency);

        //Set the sprite color
        _currentMoleObject.transform.GetChild(0).GetComponent<Image>().color = newColor;
    }
    /// <summary>
    /// Sets the transparency of the mole mask
    /// </summary>
    /// <param name="pTransparency">Value to set</param>
    public void SetMaskTransparency(int pTransparency)
    {
        //Log
        Debug.Log("Received transparency: " + pTransparency);
        //Get current color
        Color32 currentColor = _currentMoleDarkMask.GetComponent<Image>().color;

        //Set the alpha of the color
        Color32 newColor = new Color32(currentColor.r, currentColor.g, currentColor.b, (byte)pTransparency);

        //Set the sprite color
        _currentMoleDarkMask.GetComponent<Image>().color = newColor;

        //Log
        Debug.Log("Set transparency: " + _currentMoleDarkMask.GetComponent<Image>().color.a);
    }
    /// <summary>
    /// Sets the state of the dark mask
    /// </summary>
    /// <param name="pState">State to set</param>
    public void ToggleMoleDarkMask(bool pState)
    {
        //Set the state of the mask
        _currentMoleDarkMask.SetActive(pState);
    }
    /// <summary>
    /// Saves the current mole transparency
    /// </summary>
    public void SaveMoleTransparency()
    {
        Debug.Log("Saving mole transparency: " + _currentMoleObject.transform.GetChild(0).GetComponent<Image>().color.a);
        Debug.Log("After: " + (_currentMoleObject.transform.GetChild(0).GetComponent<Image>().color.a * 255));
        //Set the new opacity to the current mole
        _currentMole.Transparency = _currentMoleObject.transform.GetChild(0).GetComponent<Image>().color.a * 255;
        _currentMole.MoleDarkTransparency = _currentMoleDarkMask.GetComponent<Image>().color.a * 255;
        _currentMole.MoleDark = _currentMoleDarkMask.activeSelf;

        //Save Doll
        SaveDoll();
    }
    /// <summary>
    /// Destroy the current mole outline
    /// </summary>
    public void DisableMole()
    {
        //Destroy the current outline
        Destroy(_currentMoleOutline);
    }
    /// <summary>
    /// Destroy the current mole and replaces it with other if it exists
    /// </summary>
    public void DeleteMole()
    {
        //Delete the Mole from the array
        MolesList.Remove(_currentMole);
        MoleObjectsList.Remove(_currentMoleObject);
        //Each remaining mole's controller holds its list position again
        for (int i = 0; i < MoleObjectsList.Count; i++)
            MoleObjectsList[i].GetComponent<MolesController>().Index = i;

        //Destroy the current mole
        Destroy(_currentMoleObject);

        //Check if there are more moles
        if(MoleObjectsList.Count > 0 && MoleObjectsList[0] != null)
        {
            //Select the first mole of the list
            SelectMole(0);
        }
        //If there is no more moles
        else
        {
            //Destroy its own outline
            Destroy(_currentMoleOutline);

            //Disable buttons
            DisableButtons();
        }


        //Reset the default panel buttons
        MolesQuantityPanel quantityPanel = (MolesQuantityPanel)_defaultPanel;
        quantityPanel.ResetButtons();

        //Go back to the default panel
        GoToDefaultPanel();

        //Save the changes on the doll
        SaveDoll();
    }
    /// <summary>
    /// Changes to the default panel
    /// </summary>
    public void GoToDefaultPanel()
    {
        OnSelectPanel(_defaultPanel);
    }
    /// <summary>
    /// Selects a new panel
    /// </summary>
    /// <param name="pNewPanel">The new panel to select</param>
    public void OnSelectPanel(MolesPanel pNewPanel)
    {
        //Log
        Debug.Log("Select panel");
        Debug.Log("Closing: " + _currentPanel);
        Debug.Log("Opening: " + pNewPanel);

        //If there is a current panel
        if(_currentPanel != null)
        {
            //Exit it
            _currentPanel.Exit();
        }

        //Set the current panel as the new panel
        _currentPanel = pNewPanel;

        //Enter the new panel
        _currentPanel.Initialize();
    }
    /// <summary>
    /// Saves the moles in the current doll
    /// </summary>
    public void SaveDoll()
    {
        //Convert list to array
        Mole[] molesArray = MolesList.ToArray();

        Debug.Log("Saving moles: " + molesArray.Length);

        //Set the array on the doll
        DollCreatorManager.Instance.CurrentDoll.Moles = molesArray;

        Debug.Log("Moles on doll: " + DollCreatorManager.Instance.CurrentDoll.Moles.Length);
    }
    /// <summary>
    /// Sets the position panel to the mole dragged
    /// </summary>
    private void SetPositionOnDragger()
    {
        //Set the position panel from the current mole outline to the prefab
        _currentMoleOutline.GetComponent<MoleDragger>().PositionPanel = (MolesPositionPanel) _positionPanel;

        //Log
        Debug.Log("Added mole position");
    }
    /// <summary>
    /// Activates a mole button
    /// </summary>
    public void ActivateButton()
    {
        // The cast assumes the default panel is a MolesQuantityPanel; any other type throws
        // InvalidCastException.
        MolesQuantityPanel quantityPanel = (MolesQuantityPanel)_defaultPanel;

        quantityPanel.ActivateButton();
    }
    /// <summary>
    /// Goes to the position panel
    /// </summary>
    public void GoToPositionPanel()
    {
        OnSelectPanel(_positionPanel);
    }
    /// <summary>
    /// Loads moles from a doll a loaded doll
    /// </summary>
    /// <param name="pMolesArray"></param>
    public void LoadMoles(Mole [] pMolesArray)
    {
        int moleCount = 0;
        //Go trought all moles of the doll
        for (int i = 0; i < pMolesArray.Length; i++)
        {
            //Add a mole
            moleCount++;
            // Each call appends to both lists, so loading onto existing moles adds to them rather
            // than replacing them.
            CreateMole(pMolesArray[i]);
            Debug.Log("Found mole: " + i);
        }
        Debug.Log("Found "  + moleCount + "Moles");
    }
    /// <summary>
    /// Goes to the back panel
    /// </summary>
    public void GoToBackPanel()
    {
        // A null BackPanel makes OnSelectPanel throw when it calls Initialize.
        OnSelectPanel(_currentPanel.BackPanel);
    }
}
