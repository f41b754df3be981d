/*
 * Resizes a serialized UI RectTransform to suit the screen's shape. FixBackgroundScale reads the
 * current screen size, picks a sizeDelta from the height-to-width ratio, then resets the scale and
 * local position, logging as it goes.
 */
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;


public class BackgroundScaler : MonoBehaviour
{
    [SerializeField] private RectTransform _backgroundImage;


    // Start is called before the first frame update
    private void Start()
    {
    }


    public void FixBackgroundScale()
    {
        Debug.Log("FIXING BACKGROUND");
        
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;
        
        // Height over width, so portrait screens give values above 1; for example, a 1080x2400
        // screen gives about 2.22.
        float deviceRatio = screenHeight / screenWidth;
        
        Debug.Log("Getting device ratio: " + deviceRatio);
        Debug.Log("Height: " + screenHeight);
        Debug.Log("Width: " + screenWidth);
        
        // Thresholds are checked from highest down, so a ratio takes the first branch it exceeds;
        // for example, 1080x1920 (about 1.78) lands in the 1.7 branch.
        if (deviceRatio > 2.15f) // Has notch
        {
            _backgroundImage.sizeDelta = new Vector2(294, -60);
        }
        else if (deviceRatio > 1.7f)
        {
            _backgroundImage.sizeDelta = new Vector2(294, 60);
        }
        else if (deviceRatio > 1.6f)
        {
            _backgroundImage.sizeDelta = new Vector2(294, 60);
        }
        else if (deviceRatio > 1.5f)
        {
            _backgroundImage.sizeDelta = new Vector2(590, 296);
        }
        else
        {
            _backgroundImage.sizeDelta = new Vector2(590, 296);
        }
        
        _backgroundImage.localScale = new Vector3(1, 1);
        _backgroundImage.transform.localPosition = new Vector3(0.5f, 0.5f, 0);
        
        Debug.Log("Current local position: " + _backgroundImage.transform.position);
    }
}
