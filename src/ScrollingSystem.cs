using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pages a horizontal ScrollRect with next/back arrow buttons. The panels hand over the button
/// counts, then PrepareScroll works out the step of one screen and shows the arrows only when the
/// rows are wider than a screen.
/// </summary>
public class ScrollingSystem : MonoBehaviour
{
    [SerializeField] private ScrollRect _scrollRect;
    [SerializeField] private GameObject _buttonNext;
    [SerializeField] private GameObject _buttonBack;

    private int _buttonsOnTop;
    private int _buttonsOnBot;
    private float _columnsPerScreen;
    private float _scrollAmount;
    private bool _doCheck;

    #region GETTERS and SETTERS
    public int ButtonsOnTop { get => _buttonsOnTop; set => _buttonsOnTop = value; }
    public int ButtonsOnBot { get => _buttonsOnBot; set => _buttonsOnBot = value; }
    public float ColumnsPerScreen { get => _columnsPerScreen; set => _columnsPerScreen = value; }
    /// <summary>
    /// Normalized step of one screen; 0 when everything fits, which keeps the arrows hidden.
    /// </summary>
    public float ScrollAmount { get => _scrollAmount; set => _scrollAmount = value; }
    /// <summary>
    /// When set, the next Update shows or hides the arrows for the scroll position, then clears it.
    /// </summary>
    public bool DoCheck { get => _doCheck; set => _doCheck = value; }
    #endregion

    private void Update()
    {
        if (DoCheck)
        {
            DoCheck = false;
            CheckArrows();
        }
    }

    /// <summary>
    /// Each button in a row is one column, so the wider row sets the number of columns. The arrows
    /// are checked on the next Update, after the panel has restored its scroll position.
    /// </summary>
    public void PrepareScroll()
    {
        float columns = Mathf.Max(ButtonsOnTop, ButtonsOnBot);
        ScrollAmount = columns > ColumnsPerScreen ? ColumnsPerScreen / (columns - ColumnsPerScreen) : 0f;
        DoCheck = true;
    }

    /// <summary>
    /// Hides the arrows until the next PrepareScroll. The content buttons belong to the panels.
    /// </summary>
    public void RemoveButtons()
    {
        ScrollAmount = 0f;
        CheckArrows();
    }

    /// <summary>
    /// Button target of the next arrow.
    /// </summary>
    public void Next()
    {
        Move(ScrollAmount);
    }

    /// <summary>
    /// Button target of the back arrow.
    /// </summary>
    public void Back()
    {
        Move(-ScrollAmount);
    }

    private void Move(float pAmount)
    {
        _scrollRect.horizontalNormalizedPosition = Mathf.Clamp01(_scrollRect.horizontalNormalizedPosition + pAmount);
        CheckArrows();
    }

    private void CheckArrows()
    {
        float position = _scrollRect.horizontalNormalizedPosition;
        _buttonBack.SetActive(ScrollAmount > 0f && position > 0.01f);
        _buttonNext.SetActive(ScrollAmount > 0f && position < 0.99f);
    }
}
