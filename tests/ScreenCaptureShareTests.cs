/*
 * Drives CaptureAndShare end to end through the Capture helper, checking the written bytes and the
 * captured event for each format and for Android.
 */
using System.IO;
using System.Linq;
using System.Text;
using ScreenCaptureSharePlugin;
using ScreenCaptureSharePlugin.CaptureIO;
using ScreenCaptureSharePlugin.Core;
using ScreenCaptureSharePlugin.Render;
using UnityEngine;
using Xunit;

public partial class PluginTests
{
    /// <summary>
    /// Returns the args of the last captured event, or null if none was raised. The background (0,
    /// 0.2, 1) makes every pixel 0, 51, 255.
    /// </summary>
    private static CaptureEventArgs Capture(string baseFilename, int width, int height, CaptureFormat format)
    {
        ScreenCaptureShare screenCaptureShare = new ScreenCaptureShare
        {
            captureCamera = new Camera { backgroundColor = new Color(0f, 0.2f, 1f) },
            config = new Config(baseFilename, width, height, format)
        };
        CaptureEventArgs captured = null;
        screenCaptureShare.captured += (sender, e) => captured = e;
        screenCaptureShare.CaptureAndShare("message");
        return captured;
    }

    [Fact]
    public void PpmCaptureWritesTheHeaderThenTheCamerasPixels()
    {
        CaptureEventArgs captured = Capture("shot", 4, 3, CaptureFormat.PPM);

        // The resolved name ends in .png even for a PPM capture.
        Assert.Equal(dir + "/shot.png", captured.filename);
        // The header for 4 × 3 comes first, then 12 pixels of 3 bytes each.
        Assert.Equal(Encoding.ASCII.GetBytes("P6\n4 3\n255\n")
                .Concat(Enumerable.Repeat(new byte[] { 0, 51, 255 }, 12).SelectMany(b => b)),
            File.ReadAllBytes(captured.filename));
    }

    [Fact]
    public void RawJpgAndPngCapturesWriteTheirFormats()
    {
        // RAW is 3 bytes per pixel with no header (4 × 3 × 3 = 36), and the JPG file starts with
        // the FF D8 marker.
        Assert.Equal(4 * 3 * 3, File.ReadAllBytes(Capture("raw", 4, 3, CaptureFormat.RAW).filename).Length);
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(Capture("jpg", 4, 3, CaptureFormat.JPG).filename)[..2]);

        Texture2D png = CaptureFile.LoadFromFile(Capture("png", 5, 2, CaptureFormat.PNG).filename);
        Assert.Equal((5, 2), (png.width, png.height));
    }

    [Fact]
    public void OnAndroidNothingIsWrittenAndTheEventIsEmpty()
    {
        Application.platform = RuntimePlatform.Android;

        // Android resolves no path, so the shared Empty instance arrives and the folder stays
        // empty.
        Assert.Same(CaptureEventArgs.Empty, Capture("shot", 4, 3, CaptureFormat.PNG));
        Assert.Empty(Directory.GetFiles(dir));
    }
}
