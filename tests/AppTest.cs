using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the app through the player, with its own persistent data folder, and types commands.</summary>
public abstract class AppTest : IDisposable
{
    protected readonly StringWriter Log = new StringWriter();
    protected readonly string Data = Directory.CreateTempSubdirectory("dolls").FullName;
    protected readonly Player Player;

    protected AppTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Data);
        Player = new Player(Log);
    }

    protected void Start() => Player.Start();

    /// <summary>Runs a command and returns what it printed.</summary>
    protected string Do(string command)
    {
        int from = Log.GetStringBuilder().Length;
        Player.Do(command);
        return Log.ToString().Substring(from);
    }

    /// <summary>A saved doll as the app writes it: DollData/id.JSON and its picture.</summary>
    protected void SaveDoll(string id, string name)
    {
        Directory.CreateDirectory(Path.Combine(Data, "DollData"));
        Directory.CreateDirectory(Path.Combine(Data, "DollScreenshots"));
        string picture = Path.Combine(Data, "DollScreenshots", "DollPicture-" + id + ".png");
        var texture = new Texture2D(2, 2);
        File.WriteAllBytes(picture, texture.EncodeToPNG());
        File.WriteAllText(Path.Combine(Data, "DollData", id + ".JSON"), "{\"_id\":\"" + id + "\",\"_dollName\":\"" + name + "\",\"_picture\":\"" + picture.Replace("\\", "\\\\") + "\"}");
    }

    /// <summary>A new doll from the female template, with the first-run tutorial closed.</summary>
    protected void OpenFemaleDoll()
    {
        Do("tap NewDollButton");
        Do("tap FemaleButton");
        Do("tap CloseTutorialButton");
    }

    protected void Prefs(string json) => File.WriteAllText(Path.Combine(Data, "PlayerPrefs.json"), json);

    public void Dispose()
    {
        EngineHost.Reset();
        Directory.Delete(Data, true);
    }
}
