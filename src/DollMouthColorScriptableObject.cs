/*
 * Mouth color option holding seven floating-point Color values for the mouth's layers. It uses
 * Color rather than the Color32 of the hair, eye and eyebrow colors, and it derives from the plain
 * feature base, so it carries no compatible skin list.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewMouthColor", menuName = "Doll Feature/Mouths/Mouth Color")]
public class DollMouthColorScriptableObject : DollFeatureScriptableObject
{
    [SerializeField] private Color _darker;

    [SerializeField] private Color _outlines;
    [SerializeField] private Color _highlights;
    [SerializeField] private Color _shadows;
    [SerializeField] private Color _main;




    [SerializeField] private Color _black;
    [SerializeField] private Color _circle;

    #region Getter and Setters 

    public Color Darker { get => _darker; set => _darker = value; }
    public Color Outlines { get => _outlines; set => _outlines = value; }
    public Color Highlights { get => _highlights; set => _highlights = value; }
    public Color Shadows { get => _shadows; set => _shadows = value; }
    public Color Main { get => _main; set => _main = value; }
    public Color Black { get => _black; set => _black = value; }
    public Color Circle { get => _circle; set => _circle = value; }


    #endregion 
}
