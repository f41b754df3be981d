using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Unity UI Button on the list screen for one saved doll: it shows the doll's picture and name
/// and carries the doll and the path of its file.
/// </summary>
public class DollAvatarButtonLoaded : Button
{
    [SerializeField] private Text _dollNameText;
    [SerializeField] private Image _dollImage;
    private Doll _doll;
    private string _dollPath;

    public Doll Doll { get => _doll; set => _doll = value; }
    public Text DollNameText { get => _dollNameText; }
    public string DollPath { get => _dollPath; set => _dollPath = value; }
    public Image DollImage { get => _dollImage; }
}
