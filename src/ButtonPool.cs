/*
 * Creates a fixed number of button instances from _buttonPrefab at startup, hides each one and
 * parents it under this object. Other code takes them from Buttons and activates them; _poolAmount
 * sets the count, sixty by default.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtonPool : MonoBehaviour
{
    [SerializeField] private GameObject _buttonPrefab;
    [SerializeField] private Transform _viewportContentTransform;
    [SerializeField] private int _poolAmount = 60;

    private List<GameObject> _buttons;

    // Start is called before the first frame update
    void Start()
    {
        Buttons = new List<GameObject>();

        for (int i = 0; i < _poolAmount; i++)
        {
            _buttons.Add(GameObject.Instantiate(_buttonPrefab));

            // The list starts empty and grows by one on each pass, so index i is always the
            // instance added just above.
            _buttons[i].SetActive(false);
            _buttons[i].transform.SetParent(this.transform);
        }
    }

    public List<GameObject> Buttons { get => _buttons; set => _buttons = value; }
}
