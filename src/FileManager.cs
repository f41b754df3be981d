/*
 * Stores each doll as a JSON file in a folder under Application.persistentDataPath and exports
 * doll images as PNG files. One persistent instance is reached through Instance, which finds or
 * creates it on demand, and Start removes any later duplicate. GetFilePaths lists saved files
 * newest first, LoadDoll reads one path back, and SaveDoll writes by the doll's Id. DeleteDoll
 * finds its target by loading every listed file and comparing Ids, then removes both the JSON and
 * the doll's picture.
 */
using System;
using System.IO;
using UnityEngine;

public class FileManager : MonoBehaviour
{
    private DollScriptableObject _doll;

    // File Information
    private const string FOLDER_NAME = "DollData";
    private const string FILE_EXTENSION = ".JSON";
    
    private static FileManager _instance;
    public static FileManager Instance
    {
        get
        {
            // Looks for a FileManager already in the scene before creating a new GameObject, so
            // callers that run before Start still get an instance.
            if (_instance == null)
            {
                _instance = FindObjectOfType<FileManager>();
                if (_instance == null)
                {
                    GameObject go = new GameObject("FileManager");
                    _instance = go.AddComponent<FileManager>();
                }
            }
            return _instance;
        }
    }

    public DollScriptableObject Doll { get => _doll; set => _doll = value; }

    // Start is called before the first frame update
    void Start()
    {
        // Only the first registered instance is kept, and it survives scene loads; any other copy
        // destroys its whole GameObject.
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public string[] GetFilePaths()
    {
        Debug.Log("Getting file paths");
        DirectoryInfo directory = new DirectoryInfo(Path.Combine(Application.persistentDataPath, FOLDER_NAME));
        Debug.Log("Directory info: " + directory.Name);

        // Creates the folder when it is missing, so GetFiles below has a directory to read and
        // returns an empty array on first run.
        if (!Directory.Exists(directory.ToString()))
        {
            Directory.CreateDirectory(directory.ToString());
        }

        FileInfo[] info = directory.GetFiles("*" + FILE_EXTENSION);

        FileInfo temp = null;

        // Sorting algorithm to sort files by creation time
        for (int i = 0; i < info.Length; i++)
        {
            // Bubble sort by creation time, newest first: a pair is swapped when the earlier
            // element is older. With times 1, 3, 2, the first pass gives 3, 1, 2 and then 3, 2, 1.
            for (int j = 0; j < info.Length - 1; j++)
            {
                if (DateTime.Compare(info[j].CreationTime, info[j + 1].CreationTime) < 0)
                {
                    temp = info[j + 1];
                    info[j + 1] = info[j];
                    info[j] = temp;
                }
            }
        }
        Debug.Log("Found: " + info.Length + " files");
        string[] paths = new string[info.Length];
        for (int i = 0; i < info.Length; i++)
        {
            paths[i] = Path.Combine(info[i].DirectoryName, info[i].Name);
        }
        return paths;
    }
    public void SaveDoll(Doll pDoll)
    {
        string _folderPath = Path.Combine(Application.persistentDataPath, FOLDER_NAME);

        if (!Directory.Exists(_folderPath))
        {
            Directory.CreateDirectory(_folderPath);
        }

        Debug.Log("Saving character on path: " + _folderPath);

        Debug.Log("Doll ID: " + pDoll.Id);
        // The file name is the Id plus the extension, so File.CreateText replaces an existing save
        // for the same Id rather than adding a second file.
        string filePath = Path.Combine(_folderPath, pDoll.Id + FILE_EXTENSION);

        // Encode our json.
        string json = JsonUtility.ToJson(pDoll);
        

        using (StreamWriter streamWriter = File.CreateText(filePath))
        {
            // Write to it.
            streamWriter.Write(json);
        }
    }

    public Doll LoadDoll(string pPath)
    {
        Doll doll;
        

        Debug.Log("LOADING DOLL FROM JSON: " + pPath);
        // Open our file for reading.
        using (StreamReader streamReader = File.OpenText(pPath))
        {
            // Read our full string.
            string fullString = streamReader.ReadToEnd();

            Debug.Log("FULL STRING");
            Debug.Log(fullString);

            // Decode our json.
            doll = JsonUtility.FromJson<Doll>(fullString);
        }

        return doll;
    }

    public void DeleteDoll(Doll pDoll)
    {
        string[] filePaths = GetFilePaths();

        for (int i = 0; i < filePaths.Length; i++)
        {
            // Every listed file is deserialized just to read its Id, so a file that fails to open
            // or parse stops the loop with an exception.
            Doll doll = LoadDoll(filePaths[i]);

            if (pDoll.Id == doll.Id)
            {
                // Every file whose Id matches is removed, and each removal first deletes the
                // picture path held by the passed doll.
                DeletePicture(pDoll.Picture);
                File.Delete(filePaths[i]);
            }
        }
    }

    public void DeletePicture(string pPicturePath)
    {
        File.Delete(pPicturePath);
    }

    public void DownloadDoll(Texture2D pDollTexture, NativeGallery.MediaSaveCallback pOnDownloadComplete = null)
    {
        byte[] bytes = pDollTexture.EncodeToPNG();
        // GetInt yields 0 when the key has never been set, so the first export is numbered 0 and
        // stores 1 for the next.
        int downloadCounter = PlayerPrefs.GetInt("DollDownloadCounter");
        Debug.Log("Download counter: " + downloadCounter);
        string fileName = "Dollify-" + Guid.NewGuid().ToString() + "-" + downloadCounter + ".png"; ;
        // The PNG goes to the root of persistentDataPath, outside the doll folder and with a
        // different extension, so GetFilePaths never lists it.
        string path = Path.Combine(Application.persistentDataPath, fileName);

        // Save the image file to the gallery
        NativeGallery.SaveImageToGallery(bytes, // image to be saved
        folderName: "Dollify", // album to contain the saved image
         fileName: fileName, // randomize a file-name
         pOnDownloadComplete); // called when the saving of image completes

        // Save file to the local data as well
        File.WriteAllBytes(path, bytes);

        downloadCounter += 1;

        Debug.Log("New download counter: " + downloadCounter);
        PlayerPrefs.SetInt("DollDownloadCounter", downloadCounter);
        Debug.Log("Written download counter: " + PlayerPrefs.GetInt("DollDownloadCounter"));
    }
}
