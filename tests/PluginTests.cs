/*
 * Checks the plug-in's parts one at a time: quitting, the camera capture and its cleanup, the
 * frame-delayed file write, loading a PNG back, and the per-platform save path. Each test runs in
 * a fresh temporary folder set as the persistent data path, with the platform reset to the Windows
 * editor.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using ScreenCaptureSharePlugin.CaptureIO;
using ScreenCaptureSharePlugin.Render;
using ScreenCaptureSharePlugin.Wrappers;
using UnityEngine;
using Xunit;

// The tests set the engine stand-in's static Application, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public partial class PluginTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance per test, so each test gets its own folder, and Dispose deletes
    /// it with its files.
    /// </summary>
    private readonly string dir = Directory.CreateTempSubdirectory().FullName;

    public PluginTests()
    {
        // Tests that switch the platform would otherwise leak that change into the next test
        // through the static Application.
        Application.platform = RuntimePlatform.WindowsEditor;
        Application.persistentDataPath = dir;
    }

    public void Dispose()
    {
        Directory.Delete(dir, true);
    }

    [Fact]
    public void SalirQuitsTheApplication()
    {
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        new salir().Salir();
        // Unsubscribed before asserting, so the handler does not stay on the static event for
        // later tests.
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void RecordScreenshotHoldsTheCamerasPixelsAndResetValuesDropsTheTargets()
    {
        Camera camera = new Camera { backgroundColor = new Color(1f, 0.2f, 0f) };
        CaptureRenderer renderer = CaptureRenderer.RecordScreenshot(camera, new Config("shot", 3, 2, CaptureFormat.RAW));

        Assert.Equal((3, 2), (renderer.screenshot.width, renderer.screenshot.height));
        // The background (1, 0.2, 0) becomes bytes 255, 51, 0 (0.2 × 255 = 51), repeated for all 3
        // × 2 = 6 pixels.
        Assert.Equal(Enumerable.Repeat(new byte[] { 255, 51, 0 }, 6).SelectMany(b => b),
            renderer.screenshot.GetRawTextureData());
        // After the capture, both the camera's target and the active render texture are back to
        // null.
        Assert.Null(camera.targetTexture);
        Assert.Null(RenderTexture.active);

        renderer.ResetValues();
        Assert.Null(renderer.renderTexture);
        Assert.Null(renderer.screenshot);
    }

    [Fact]
    public void SaveToFileWritesAfterOneFrameHeaderFirstReplacingAnOlderFile()
    {
        string path = Path.Combine(dir, "shot.png");
        IEnumerator save = CaptureFile.SaveToFile(path, new byte[] { 1, 2 }, new byte[] { 3 });
        // The first step only yields a frame, so nothing is on disk yet.
        Assert.True(save.MoveNext());
        Assert.False(File.Exists(path));
        // The second step ends the routine, writing the header bytes before the data.
        Assert.False(save.MoveNext());
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(path));

        // A null header writes only the data, replacing the earlier file.
        IEnumerator saveWithoutHeader = CaptureFile.SaveToFile(path, null, new byte[] { 9 });
        while (saveWithoutHeader.MoveNext())
        {
        }

        Assert.Equal(new byte[] { 9 }, File.ReadAllBytes(path));
    }

    [Fact]
    public void LoadFromFileGivesThePngsSizeOrNullWhenMissing()
    {
        string path = Path.Combine(dir, "shot.png");
        File.WriteAllBytes(path, new Texture2D(5, 4).EncodeToPNG());

        Texture2D loaded = CaptureFile.LoadFromFile(path);
        Assert.Equal((5, 4), (loaded.width, loaded.height));
        Assert.Null(CaptureFile.LoadFromFile(Path.Combine(dir, "missing.png")));
    }

    [Fact]
    public void GetFilenameFullResolvesOnlyInTheEditor()
    {
        // In the editor the path is the data folder, a slash, and the base name with .png; Android
        // gives null and the Linux editor throws.
        Assert.Equal(dir + "/shot.png", AndroidShareWrapper.GetFilenameFull("shot"));

        Application.platform = RuntimePlatform.Android;
        Assert.Null(AndroidShareWrapper.GetFilenameFull("shot"));

        Application.platform = RuntimePlatform.LinuxEditor;
        Assert.Throws<UnityException>(() => AndroidShareWrapper.GetFilenameFull("shot"));
    }
}
