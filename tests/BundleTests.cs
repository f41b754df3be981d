/*
 * Selects the male template and checks that the app downloads its asset bundles, caches them and
 * reports failures. UNITY_HOST_MAP points the bundle host at a chosen local address: a running
 * BundleServer, a port nothing listens on, or an HttpListener that answers with bytes that are no
 * bundle. A download counts as done when a file named by the lowercased type exists under
 * AssetBundles and PlayerPrefs holds that type's version. WithHostMap puts the variable back
 * afterwards, even when the test throws.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class BundleTests : AppTest
{
    /// <summary>
    /// The bundle types, used both as lowercased file names and as prefixes of the PlayerPrefs key
    /// that holds the downloaded version.
    /// </summary>
    static readonly string[] Types = { "Beards", "Hairstyles", "Outfits", "Sweaters", "Glasses" };

    /// <summary>A loopback port nothing listens on.</summary>
    static string ClosedPort()
    {
        // Port 0 lets the system pick a free port. The listener is stopped at once, so connections
        // to that port are refused. The host bundles.example is mapped to it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return "bundles.example=127.0.0.1:" + port;
    }

    /// <summary>Runs with UNITY_HOST_MAP set to map(), then puts the setting back.</summary>
    static void WithHostMap(Action run, Func<string> map)
    {
        string before = Environment.GetEnvironmentVariable("UNITY_HOST_MAP");
        try
        {
            // map() is called here, inside the try, so a server it starts does so just before the
            // test runs, and the variable is restored even if map() throws.
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP", map());
            run();
        }
        finally { Environment.SetEnvironmentVariable("UNITY_HOST_MAP", before); }
    }

    [Fact]
    public void AMaleDollDownloadsTheBundlesOnceThenOpensTheEditor() => WithHostMap(() =>
    {
        Start();
        Do("call DollListManager.SelectDoll Templates/template_male");
        foreach (string type in Types)
        {
            Assert.True(File.Exists(Path.Combine(Data, "AssetBundles", type.ToLowerInvariant())), type);
            // Each type is expected to record version 2 after a successful download.
            Assert.Equal(2, PlayerPrefs.GetInt(type + "SuccesfullyDownloadedVersion"));
        }
        bool editorOpened = UnityEngine.Object.FindObjectOfType<DollCreatorManager>() != null;

        // With the bundles cached, a second start must open the editor without reaching the now
        // unreachable host.
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", ClosedPort());
        Start();
        Assert.DoesNotContain("Failed all asset bundles download", Do("call DollListManager.SelectDoll Templates/template_male"));
        Assert.True(editorOpened);
        Assert.True(UnityEngine.Object.FindObjectOfType<DollCreatorManager>() != null);

        // The first pack's file is gone: it is asked for again, and its failure is not hidden by the cached packs after it.
        File.Delete(Path.Combine(Data, "AssetBundles", "beards"));
        Start();
        Assert.Contains("Failed all asset bundles download", Do("call DollListManager.SelectDoll Templates/template_male"));
    }, () => { BundleServer.Start(); return BundleServer.HostMap; });

    [Fact]
    public void AFailedDownloadShowsTheNoticeOverTheList() => WithHostMap(() =>
    {
        Start();
        Do("call DollListManager.SelectDoll Templates/template_male");
        Assert.Contains("FailedDownloadPanel", Do("show Overlay"));
        Do("tap FailedOkButton");
        string screen = Do("show");
        Assert.DoesNotContain("FailedDownloadPanel", screen);
        Assert.Contains("NewDollButton", screen);
        foreach (string type in Types)
            Assert.Equal(-1, PlayerPrefs.GetInt(type + "SuccesfullyDownloadedVersion", -1));

        // A server that answers with a file that is no bundle fails the same way.
        string map = ClosedPort();
        var server = new HttpListener();
        server.Prefixes.Add("http://" + map.Split('=')[1] + "/");
        server.Start();
        Task.Run(async () =>
        {
            // Every request is answered with the same few bytes. The loop ends when server.Close
            // makes GetContextAsync throw.
            try { while (true) (await server.GetContextAsync()).Response.Close(Encoding.ASCII.GetBytes("no bundle"), false); }
            catch (Exception) { } // the listener closed
        });
        try
        {
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP", map);
            Start();
            Do("call DollListManager.SelectDoll Templates/template_male");
            Assert.Contains("FailedDownloadPanel", Do("show Overlay"));
            // A download that is no bundle must leave no version stored.
            Assert.Equal(-1, PlayerPrefs.GetInt("BeardsSuccesfullyDownloadedVersion", -1));
        }
        finally { server.Close(); }
    }, ClosedPort);
}
