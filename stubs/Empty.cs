// Stand-in for TextMesh Pro: src/ only imports the namespace, which needs one type to exist.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Text { }
}
