/*
 * A DollButtonBox for mouth options that also exposes six separate Image layers (black, main,
 * shadows, highlights, outlines, darker), so other code can reach each layer individually while
 * selection and shadow handling come from the base class.
 */
using UnityEngine;
using UnityEngine.UI;

public class DollMouthButton : DollButtonBox
{
    [SerializeField] private Image _black;
    [SerializeField] private Image _main;
    [SerializeField] private Image _shadows;
    [SerializeField] private Image _highlights;
    [SerializeField] private Image _outlines;
    [SerializeField] private Image _darker;

    public Image Black { get => _black; set => _black = value; }
    public Image Main { get => _main; set => _main = value; }
    public Image Shadows { get => _shadows; set => _shadows = value; }
    public Image Highlights { get => _highlights; set => _highlights = value; }
    public Image Outlines { get => _outlines; set => _outlines = value; }
    public Image Darker { get => _darker; set => _darker = value; }
}
