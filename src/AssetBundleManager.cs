/*
 * Downloads five asset packs one after another and keeps each loaded AssetBundle in a slot list
 * indexed by AssetBundleType; GetAssetBundle hands them out. DownloadAllAssets stores the caller's
 * progress widgets and callbacks, unloads anything already loaded, then starts a coroutine that
 * walks the types in order. For each type it either loads the pack from StreamingAssets or fetches
 * it into persistentDataPath through GetABFileDownloadCoroutine. Each fetch reports progress to
 * the shared text and bar. Any failed fetch sets a shared error flag, and after the last pack that
 * flag decides whether the finished or the failed callback runs. A single instance survives scene
 * loads and is reached through Instance.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/*
 * AssetBundleManager
 *
 * This class handles the downloading and usage of the asset bundles for the scene.
 */

public class AssetBundleManager : MonoBehaviour
{
    /// <summary>
    /// Entries are indexed by AssetBundleType, so their order must match the enum, and the same
    /// holds for the descriptor and local name arrays.
    /// </summary>
    private readonly string[] _assetBundleAddressesDevelopment = {
        "https://bundles.example/beards",
        "https://bundles.example/hairstyles",
        "https://bundles.example/outfits",
        "https://bundles.example/sweaters",
        "https://bundles.example/glasses",
    };

    private readonly string[] _assetBundleDescriptors = {
        "Male beards",
        "Male Hairstyles",
        "Male Outfits",
        "Male Sweaters",
        "Male Glasses"
    };

    /// <summary>
    /// These file names are used both under StreamingAssets for local loading and under
    /// persistentDataPath/AssetBundles for downloaded copies.
    /// </summary>
    private readonly string[] _assetBundleLocalNames = {
        "beards",
        "hairstyles",
        "outfits",
        "sweaters",
        "glasses"
    };

    /// <summary>
    /// There is one flag per type, and all are false at construction, so every pack is downloaded
    /// unless its flag is set; a true flag makes that pack load from StreamingAssets instead.
    /// </summary>
    private readonly bool[] _assetBundleLocalOverrides = new bool[(int)AssetBundleType.Count];

    /// <summary>
    /// Holds one slot per AssetBundleType, filled with nulls in Awake; a slot stays null until its
    /// pack loads.
    /// </summary>
    private List<AssetBundle> _assetBundles;
    private System.Action _onDownloadStarted;
    private System.Action _onDownloadFinishedCallback;
    private System.Action _onDownloadFailedCallback;

    private Text _loadingNumberText;
    private Image _loadingBar;
    
    private const string PREFAB_PATH = "Managers/AssetBundleManager";

    /// <summary>
    /// Seconds a download may go without any progress change before it is treated as failed.
    /// </summary>
    private const float ERROR_WITHOUT_CHANGE = 10.0f;

    /// <summary>
    /// Compared with the version stored in PlayerPrefs, so raising it makes every pack fetch again
    /// once.
    /// </summary>
    private const int BUNDLE_VERSION_DEV = 2;

    private static AssetBundleManager _instance;

    public static AssetBundleManager Instance
    {
        get
        {
            // The lookup tries an existing component in the scene first, then creates a new
            // GameObject; AddComponent runs Awake at once, which sets _instance to that same
            // component.
            if (_instance == null)
            {
                _instance = FindObjectOfType<AssetBundleManager>();

                if (_instance == null)
                {
                    var newInstance = new GameObject("AssetBundleManager");
                    _instance = newInstance.AddComponent<AssetBundleManager>();
                }
            }

            return _instance;
        }
    }

    public enum AssetBundleType
    {
        Beards,
        Hairstyles,
        Outfits,
        Sweaters,
        Glasses,
        /// <summary>
        /// Count is not a pack; it gives the number of types and sizes the arrays and loops.
        /// </summary>
        Count
    }

    private bool _downloadError;
    private void Awake()
    {
        // A second manager, for example one placed in a later scene, destroys itself so that only
        // the first one survives.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }

        _instance = this;

        DontDestroyOnLoad(gameObject);

        // Prefilling with nulls lets the download code assign by index without calling Add.
        _assetBundles = new List<AssetBundle>((int)AssetBundleType.Count);
        for (int i = 0; i < (int)AssetBundleType.Count; i++)
        {
            _assetBundles.Add(null);
        }

    }

    /// <summary>
    /// The caller passes the progress text and bar plus the started, finished and failed callbacks,
    /// which the coroutines use until the next call replaces them.
    /// </summary>
    public void DownloadAllAssets(Text pLoadingNumberText, Image pLoadingBar, System.Action pOnDownloadStarted, System.Action pOnDownloadFinishedCallback, System.Action pOnDownloadFailedCallback)
    {
        //Text for tracking download progress
        //Image for tracking download progress
        UnloadLoadedAssets();

        _onDownloadStarted = pOnDownloadStarted;
        _onDownloadFinishedCallback = pOnDownloadFinishedCallback;
        _onDownloadFailedCallback = pOnDownloadFailedCallback;
        _loadingNumberText = pLoadingNumberText;
        _loadingBar = pLoadingBar;

        StartCoroutine(DownloadAllAssetsCoroutine());
    }

    /// <summary>
    /// Packs are handled strictly one at a time because each fetch is yielded, and the index i is
    /// passed as pCurrent so the progress bar places each pack in its own share of the bar.
    /// </summary>
    private IEnumerator DownloadAllAssetsCoroutine()
    {
        // Reset on each run; a failing pack sets it, and the later packs still run before the
        // result callback fires.
        _downloadError = false;
        for (int i = 0; i < (int)AssetBundleType.Count; i++)
        {
            if (!_assetBundleLocalOverrides[i])
                yield return GetABFileDownloadCoroutine((AssetBundleType)i, (int)AssetBundleType.Count, i);
            else
                GetAssetBundleLocally((AssetBundleType)i);
        }

        if (!_downloadError)
        {
            _onDownloadFinishedCallback?.Invoke();
        }
        else
        {
            _onDownloadFailedCallback();
        }
    }

    /// <summary>
    /// Loads synchronously from StreamingAssets; on failure it only logs, leaving the slot null,
    /// and does not set _downloadError.
    /// </summary>
    private void GetAssetBundleLocally(AssetBundleType pAssetBundleType)
    {
        AssetBundle bundle = AssetBundle.LoadFromFile(System.IO.Path.Combine(Application.streamingAssetsPath, _assetBundleLocalNames[(int)pAssetBundleType]));

        if (bundle == null)
        {
            Debug.Log("Failed to load AssetBundle!");
            return;
        }
        else
        {
            _assetBundles[(int) pAssetBundleType] = bundle;
        }

    }

    /// <summary>
    /// Unloads first so the retry starts from empty slots, then reruns the whole sequence with the
    /// callbacks kept from the last DownloadAllAssets call.
    /// </summary>
    private void OnRetrybuttonPressed()
    {
        UnloadLoadedAssets();
        StartCoroutine(DownloadAllAssetsCoroutine());
    }
    
    /// <summary>
    /// Unload(true) also destroys objects already taken from the bundles, so callers must not hold
    /// on to them across a reload; clearing the slots prevents a second unload and lets the same
    /// files load again.
    /// </summary>
    private void UnloadLoadedAssets()
    {
        for (int i = 0; i < _assetBundles.Count; i++)
        {
            if (_assetBundles[i] != null)
            {
                _assetBundles[i].Unload(true);
                _assetBundles[i] = null;
            }
        }
    }

    /// <summary>
    /// This variant lets Unity's bundle cache store the pack, keyed by URL and version, instead of
    /// writing a file itself.
    /// </summary>
    private IEnumerator GetAssetBundleDownloadCoroutine(AssetBundleType pAssetBundleType, int pTotal, int pCurrent)
    {
        int currentVersion = -1;
        string assetBundleAddress = "";

        currentVersion = BUNDLE_VERSION_DEV;
        assetBundleAddress = _assetBundleAddressesDevelopment[(int)pAssetBundleType];

        
        StringBuilder prefNameBuilder = new StringBuilder();
        prefNameBuilder.Append(pAssetBundleType.ToString());
        prefNameBuilder.Append("SuccesfullyDownloadedVersion");
        
        string assetBundleSavePath = System.IO.Path.Combine(Application.persistentDataPath, "AssetBundles");
        {
            
            assetBundleSavePath = System.IO.Path.Combine(assetBundleSavePath, _assetBundleLocalNames[(int) pAssetBundleType]);
        };
        
        // A CRC of 0 tells Unity to skip the checksum check.
        using (UnityWebRequest www = UnityWebRequestAssetBundle.GetAssetBundle(assetBundleAddress, (uint) currentVersion, 0))
        {
            //Send the request
            var downloadOperation = www.SendWebRequest();

            float previousProgress = 0.0f;
            float timeWithoutProgressChange = 0.0f;
            
            Debug.Log("Downloading: " + assetBundleAddress);

            // The started callback fires only after half a second, and this coroutine is stopped
            // once the request ends, so short downloads never trigger it.
            var waitBeforeShowingProgress = StartCoroutine(WaitBeforeShowingProgress());
            
            // The loop ends when the request is done, on a network or HTTP error, or after
            // ERROR_WITHOUT_CHANGE seconds with no progress.
            while (!downloadOperation.isDone && !www.isNetworkError && !www.isHttpError && timeWithoutProgressChange < ERROR_WITHOUT_CHANGE)
            {
                // Progress counts as unchanged only when it matches the previous frame almost
                // exactly, and any change resets the stall timer.
                if (System.Math.Abs(downloadOperation.progress - previousProgress) < Mathf.Epsilon)
                {
                    timeWithoutProgressChange += Time.deltaTime;
                }
                else
                {
                    timeWithoutProgressChange = 0.0f;
                }

                // With pTotal 5, pCurrent 2 and progress 0.5, 100 / pTotal is the integer 20,
                // giving 40 + 10 = 50%, and the bar gets 0.4 + 0.1 = 0.5.
                _loadingNumberText.text = Mathf.RoundToInt(((100 / pTotal) * pCurrent) + (((downloadOperation.progress / pTotal) * 100))) + "%";
                _loadingBar.fillAmount = (1.0f / pTotal) * pCurrent + (downloadOperation.progress / (float)pTotal);

                if (downloadOperation.progress >= 0.99f)
                {
                    Debug.Log("Download finished");
                }
                
                previousProgress = downloadOperation.progress;

                yield return null;
            }

            // Drawn once more after the loop so the last progress value is shown even when the
            // loop exits right after a change.
            _loadingNumberText.text = Mathf.RoundToInt(((100 / pTotal) * pCurrent) + (((downloadOperation.progress / pTotal) * 100))) + "%";
            _loadingBar.fillAmount = (1.0f / pTotal) * pCurrent + (downloadOperation.progress / (float)pTotal);
            
            // A stall counts as a failure in the same way as a network or HTTP error.
            if (www.isNetworkError || www.isHttpError || timeWithoutProgressChange >= ERROR_WITHOUT_CHANGE)
            {
                if(waitBeforeShowingProgress != null)
                    StopCoroutine(waitBeforeShowingProgress);
                
                Debug.Log(www.error);
                _downloadError = true;
                
            }
            else
            {
                if (waitBeforeShowingProgress != null)
                    StopCoroutine(waitBeforeShowingProgress);

                //Get the downloaded AssetBundle
                AssetBundle bundle = DownloadHandlerAssetBundle.GetContent(www);
                _assetBundles[(int)pAssetBundleType] = bundle;
                if (bundle == null)
                {
                    _downloadError = true;
                }
                else
                {
                    Debug.Log("bundle count:" + bundle.GetAllAssetNames().Length);

                    // The version is recorded only after the bundle loads.
                    PlayerPrefs.SetInt(prefNameBuilder.ToString(), currentVersion);
                }
                
            }
        }
    }

    /// <summary>
    /// Used only by the cache-based variant; the file-based fetch calls the started callback
    /// directly.
    /// </summary>
    private IEnumerator WaitBeforeShowingProgress()
    {
        yield return new WaitForSeconds(0.5f);

        _onDownloadStarted();
    }

    /// <summary>
    /// Downloads a pack to persistentDataPath/AssetBundles under its local name and loads it from
    /// there, or skips the network when the file already exists and the stored version is current.
    /// </summary>
    private IEnumerator GetABFileDownloadCoroutine(AssetBundleType pAssetBundleType, int pTotal, int pCurrent)
    {
        int currentVersion = -1;
        string assetBundleAddress = "";

        currentVersion = BUNDLE_VERSION_DEV;
        StringBuilder prefNameBuilder = new StringBuilder();
        prefNameBuilder.Append(pAssetBundleType.ToString());
        prefNameBuilder.Append("SuccesfullyDownloadedVersion");
        
        string assetBundleSavePath = System.IO.Path.Combine(Application.persistentDataPath, "AssetBundles");
        assetBundleSavePath = System.IO.Path.Combine(assetBundleSavePath, _assetBundleLocalNames[(int)pAssetBundleType]);

        // The key looks like "BeardsSuccesfullyDownloadedVersion". The -1 default means a pack
        // never downloaded is always fetched, and so is one whose cached file is gone. The version
        // is saved only after a successful load, so a failed pack is fetched again next time.
        if (PlayerPrefs.GetInt(prefNameBuilder.ToString(), -1) < currentVersion || !System.IO.File.Exists(assetBundleSavePath))
        {
            assetBundleAddress = _assetBundleAddressesDevelopment[(int)pAssetBundleType];
            
            //Create the directory if it doesn't exist
            if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(assetBundleSavePath)))
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(assetBundleSavePath));



            // A plain GET with a file handler streams the body straight to disk, and
            // removeFileOnAbort deletes a partial file if the request is aborted.
            using (var www = new UnityWebRequest())
            {
                www.url = assetBundleAddress;
                www.method = UnityWebRequest.kHttpVerbGET;

                var dh = new DownloadHandlerFile(assetBundleSavePath);
                dh.removeFileOnAbort = true;
                www.downloadHandler = dh;

                //Send the request
                var downloadOperation = www.SendWebRequest();

                float previousProgress = 0.0f;
                float timeWithoutProgressChange = 0.0f;

                // Here the started callback fires immediately, once for every pack that needs
                // fetching.
                _onDownloadStarted();

                while (!downloadOperation.isDone && !www.isNetworkError && !www.isHttpError && timeWithoutProgressChange < ERROR_WITHOUT_CHANGE)
                {
                    if (System.Math.Abs(downloadOperation.progress - previousProgress) < Mathf.Epsilon)
                    {
                        timeWithoutProgressChange += Time.deltaTime;
                    }
                    else
                    {
                        timeWithoutProgressChange = 0.0f;
                    }


                    _loadingNumberText.text = Mathf.RoundToInt(((100 / pTotal) * pCurrent) + (((downloadOperation.progress / pTotal) * 100))) + "%";
                    _loadingBar.fillAmount = (1.0f / pTotal) * pCurrent + (downloadOperation.progress / (float)pTotal);


                    if (downloadOperation.progress >= 0.99f)
                    {
                        Debug.Log("Download finished");
                    }
                    
                    previousProgress = downloadOperation.progress;
               
                    yield return null;
                }

                _loadingNumberText.text = Mathf.RoundToInt(((100 / pTotal) * pCurrent) + (((downloadOperation.progress / pTotal) * 100))) + "%";
                _loadingBar.fillAmount = (1.0f / pTotal) * pCurrent + (downloadOperation.progress / (float)pTotal);

                // The same failure rule as the loop condition: a network error, an HTTP error or a
                // stall marks the whole run as failed.
                if (www.isNetworkError || www.isHttpError || timeWithoutProgressChange >= ERROR_WITHOUT_CHANGE)
                {
                    Debug.Log(www.error);
                    _downloadError = true;
                }
                else
                {
                    //Load the AssetBundle from the downloaded file
                    AssetBundle bundle = AssetBundle.LoadFromFile(assetBundleSavePath);
                    // The slot is set even when the load returns null, so GetAssetBundle then
                    // returns null for this type.
                    _assetBundles[(int)pAssetBundleType] = bundle;
                    if (bundle == null)
                    {
                        _downloadError = true;
                    }
                    else
                    {
                        Debug.Log("bundle count:" + bundle.GetAllAssetNames().Length);

                        PlayerPrefs.SetInt(prefNameBuilder.ToString(), currentVersion);
                    }
                }
            }
        }
        else
        {
            // This path loads the existing file with no progress update and no error flag, even if
            // the load returns null.
            AssetBundle bundle = AssetBundle.LoadFromFile(assetBundleSavePath);
            _assetBundles[(int)pAssetBundleType] = bundle;

        }
    }

    /// <summary>
    /// Returns the slot for the type, or null if it has not loaded; a slot is filled only once its
    /// pack's step in the download sequence has run.
    /// </summary>
    public AssetBundle GetAssetBundle(AssetBundleType pType)
    {
        AssetBundle bundle = null;

        bundle = _assetBundles[(int)pType];

        Debug.Log("Returning bundle. Null? " + (bundle == null));
        return bundle;
    }
}
