/*
 * Lets the user take a photo or pick a gallery image, shows it as the background panel's custom
 * background and stores a PNG copy under persistent data. OpenCamera and OpenGallery show the
 * loading overlay and unload unused assets before handing off to the native plugin, and both
 * report the chosen path to OnFileSelectedStart. That starts a coroutine that loads the image,
 * builds a sprite, writes the file, then has the panel save the path, close the choice, clear blur
 * and reset rotation. BackgroundPanel must be assigned from outside first, as nothing in this
 * class sets it.
 */
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Networking;

public class CustomBackgroundButton : MonoBehaviour
{
    private DollBackgroundPanel _backgroundPanel;
    private Coroutine _loadingImageCoroutine = null;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OpenChoice()
    {
        _backgroundPanel.OpenChoice();
    }

    public void OpenCamera()
    {
        StartCoroutine(UnloadAssets(FinishOpenCamera));
    }

    public void OpenGallery()
    {
        StartCoroutine(UnloadAssets(FinishOpenGallery));
    }

    /// <summary>
    /// Waits for Resources.UnloadUnusedAssets to finish before running pAction, so the picker or
    /// camera opens only after unused assets are released.
    /// </summary>
    IEnumerator UnloadAssets(UnityAction pAction)
    {
        LoadingController.Instance.Show("");

        AsyncOperation unloader = Resources.UnloadUnusedAssets();
        yield return unloader;

        pAction();
    }

    /// <summary>
    /// Set just before a camera capture and reset to false once the next selected path is loaded.
    /// </summary>
    bool _rotatePicPlease = false;

    private void FinishOpenCamera()
    {
        Debug.Log("OPENING CAMERA");

        // When permission is still undecided, it is requested and then checked again straight
        // away. If the check after the request is not Granted, the overlay is hidden and the
        // choice panel closed, as when there is no camera.
        if (NativeCamera.CheckPermission() == NativeCamera.Permission.ShouldAsk && NativeCamera.DeviceHasCamera())
        {
            NativeCamera.RequestPermission();
            if (NativeCamera.CheckPermission() == NativeCamera.Permission.Granted && NativeCamera.DeviceHasCamera())
            {
                NativeCamera.CameraCallback callback = new NativeCamera.CameraCallback(OnFileSelectedStart);
                Debug.Log("STARTING PICTURE TAKE");

                _rotatePicPlease = true;
                NativeCamera.TakePicture(callback, -1);
            }
            else
            {
                LoadingController.Instance.Hide();
                _backgroundPanel.CloseChoice();
            }
        }
        else if (NativeCamera.CheckPermission() == NativeCamera.Permission.Granted && NativeCamera.DeviceHasCamera())
        {
            NativeCamera.CameraCallback callback = new NativeCamera.CameraCallback(OnFileSelectedStart);
            Debug.Log("STARTING PICTURE TAKE");

            _rotatePicPlease = true;
            NativeCamera.TakePicture(callback, -1);
        }
        else
        {
            LoadingController.Instance.Hide();
            _backgroundPanel.CloseChoice();
        }
    }

    private void FinishOpenGallery()
    {
        NativeGallery.GetImageFromGallery(OnFileSelectedStart, "Choose a Background", "image/*", -1);
    }

    /// <summary>
    /// The overlay may already be showing from UnloadAssets, and showing it again keeps it up for
    /// the whole load. The callback returns right after starting the coroutine.
    /// </summary>
    public void OnFileSelectedStart(string pPath)
    {
        LoadingController.Instance.Show("");
        StartCoroutine(OnFileSelectedCoroutine(pPath));
    }

    /// <summary>
    /// Returns the larger screen side, for example 1920 for a 1080 by 1920 screen.
    /// </summary>
    private int GetScreenSize()
    {
        if (Screen.width > Screen.height)
        {
            return Screen.width;
        }
        
        return Screen.height;
    }

    IEnumerator OnFileSelectedCoroutine(string pPath)
    {
        // Loading starts only after the current frame has ended and one fixed update step has run.
        yield return new WaitForEndOfFrame();
        yield return new WaitForFixedUpdate();

        Debug.Log("Image selected path: " + pPath);
        Debug.Log("File exists: " + pPath);

        // A null or empty path only hides the overlay and leaves the choice panel open.
        if (pPath != null && pPath.Length != 0)
        {
            // The third argument false keeps the texture readable, which EncodeToPNG below
            // requires.
            Texture2D texture = NativeGallery.LoadImageAtPath(pPath, 720, false, false, false);

            if (_rotatePicPlease)
            {
                _rotatePicPlease = false;
            }

            // On a failed load nothing is shown or saved and the choice panel stays open.
            if (texture == null)
            {
                LoadingController.Instance.Hide();
                yield break;
            }

            Debug.Log("IMAGE LOADED");
            Debug.Log("Width: " + texture.width);
            Debug.Log("Height: " + texture.height);

            // The sprite covers the whole texture with its pivot at the centre.
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

            Debug.Log("Texture width? " + sprite.texture.width);
            Debug.Log("Texture height? " + sprite.texture.height);

            _backgroundPanel.ChangeCustomBackground(sprite);

            Byte[] bytesOfImage = texture.EncodeToPNG();

            string pathBase = Path.Combine(Application.persistentDataPath, "CustomBackgrounds");

            if (!Directory.Exists(pathBase))
            {
                Directory.CreateDirectory(pathBase);
            }

            Debug.Log("Background path: " + pathBase);

            // A new GUID in each name means every pick gets its own file and earlier backgrounds
            // are never overwritten.
            string fullName = pathBase + "/" + "CustomBackground" + " - " + Guid.NewGuid() + ".png";

            Debug.Log("Full file path: " + fullName);

            File.WriteAllBytes(fullName, bytesOfImage);

            // The path is handed over only after the file has been written, so what the panel
            // stores already exists on disk.
            _backgroundPanel.SaveCustomBackground(fullName);

            _backgroundPanel.CloseChoice();

            LoadingController.Instance.Hide();
            // A new background starts with no blur and with the panel's rotation reset.
            _backgroundPanel.SetBackgroundBlur(0);

            _backgroundPanel.ResetRotation();
        }
        else
        {
            LoadingController.Instance.Hide();
        }

        yield return null;
    }

    /// <summary>
    /// Turns the texture 90 degrees clockwise into a new texture with width and height swapped;
    /// result pixel (j, i) takes original (width-1-i, j). For a 4 by 2 original the result is 2 by
    /// 4, and result (0, 0) takes original (3, 0). Apply uploads the written pixels before the
    /// texture is returned.
    /// </summary>
    Texture2D RotatePicture(Texture2D pOriginal)
    {
        Texture2D rotatedTexture = new Texture2D(pOriginal.height, pOriginal.width, pOriginal.format, false);

        for(int i = 0; i < pOriginal.width; i++)
        {
            for(int j = 0; j < pOriginal.height; j++)
            {
                rotatedTexture.SetPixel(j, i, pOriginal.GetPixel(pOriginal.width - 1 - i, j));
            }
        }

        rotatedTexture.Apply();

        return rotatedTexture;
    }

    public DollBackgroundPanel BackgroundPanel { get => _backgroundPanel; set => _backgroundPanel = value; }
}
