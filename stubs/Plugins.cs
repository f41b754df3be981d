// Stand-ins for the plugins src/ calls: BlendModes and SuperBlur (render effects: plain components
// with the fields src/ sets), NativeGallery and NativeCamera (the device: the gallery is a folder and
// the user's pick comes from the player), and PurchasesManager (the store; billing is not rebuilt:
// every purchase answers unpaid and restore finds nothing, unless a test sets an owned product).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace BlendModes
{
    public class BlendModeEffect : MonoBehaviour { }
}

namespace SuperBlur
{
    public class SuperBlurBase : MonoBehaviour
    {
        public float interpolation;
        public int downsample;
        public int iterations;
    }

    public class SuperBlurFast : SuperBlurBase { }
}

public static class NativeGallery
{
    public enum Permission { Denied = 0, Granted = 1, ShouldAsk = 2 }
    public delegate void MediaPickCallback(string path);
    public delegate void MediaSaveCallback(bool success, string path);

    internal static MediaPickCallback Pending;

    /// <summary>The gallery folder (setting NATIVE_GALLERY_PATH).</summary>
    internal static string Folder => Path.GetFullPath(Environment.GetEnvironmentVariable("NATIVE_GALLERY_PATH") is string p && p != "" ? p : Path.Combine(Application.persistentDataPath, "Gallery"));

    public static Permission SaveImageToGallery(byte[] mediaBytes, string folderName, string fileName, MediaSaveCallback callback = null)
    {
        string path = Path.Combine(Folder, folderName, fileName);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, mediaBytes);
        callback?.Invoke(true, path);
        return Permission.Granted;
    }

    /// <summary>Waits for the user's pick, which the player hands over (a file, or null when cancelled).</summary>
    public static Permission GetImageFromGallery(MediaPickCallback callback, string title = "", string mime = "image/*", int maxSize = -1)
    {
        Pending = callback;
        return Permission.Granted;
    }

    public static Texture2D LoadImageAtPath(string imagePath, int maxSize = -1, bool markTextureNonReadable = true, bool generateMipmaps = true, bool linearColorSpace = false)
    {
        if (!File.Exists(imagePath)) return null;
        var source = new Texture2D(2, 2);
        if (!source.LoadImage(File.ReadAllBytes(imagePath))) return null;
        int largest = Math.Max(source.width, source.height);
        if (maxSize <= 0 || largest <= maxSize) return source;
        float scale = (float)maxSize / largest;
        var scaled = new Texture2D(Math.Max(1, (int)(source.width * scale)), Math.Max(1, (int)(source.height * scale)));
        for (int y = 0; y < scaled.height; y++)
            for (int x = 0; x < scaled.width; x++)
                scaled.SetPixel(x, y, source.GetPixel((int)(x / scale), (int)(y / scale)));
        return scaled;
    }
}

public static class NativeCamera
{
    public enum Permission { Denied = 0, Granted = 1, ShouldAsk = 2 }
    public delegate void CameraCallback(string path);

    static Permission _permission = Permission.ShouldAsk;
    /// <summary>The user's answer when asked: allows the camera, unless a test says otherwise.</summary>
    internal static Permission Answer = Permission.Granted;
    internal static CameraCallback Pending;

    public static Permission CheckPermission() => _permission;
    public static Permission RequestPermission() => _permission = Answer;
    /// <summary>A fresh install: the camera is not asked for yet.</summary>
    internal static void Reset() { _permission = Permission.ShouldAsk; Answer = Permission.Granted; }
    public static bool DeviceHasCamera() => true;

    public static Permission TakePicture(CameraCallback callback, int maxSize = -1)
    {
        Pending = callback;
        return _permission;
    }
}

public class PurchasesManager
{
    public delegate void OnPurchaseCompleted(bool pResult, string pMessage);

    /// <summary>Products the store says this user owns: only a test may add one.</summary>
    internal static readonly HashSet<string> Owned = new HashSet<string>();

    public static PurchasesManager Instance { get; } = new PurchasesManager();

    public bool IsInitialized() => true;

    public void BuyProductID(string purchaseId, string productId, OnPurchaseCompleted callback)
    {
        Debug.Log("[Store] purchase of " + productId + " not paid");
        callback(false, "Purchase failed: no payment was made");
    }

    public void RestorePurchases(Action<List<string>> onSucceeded, Action onFailed) => onSucceeded(new List<string>(Owned));
}
