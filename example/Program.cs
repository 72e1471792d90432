// The start: plays Unity's part for the scripts, on the engine stand-in. It sets the platform,
// captures a camera with ScreenCaptureShare, loads the file back and quits through salir.
using System;
using System.IO;
using ScreenCaptureSharePlugin;
using ScreenCaptureSharePlugin.CaptureIO;
using ScreenCaptureSharePlugin.Render;
using ScreenCaptureSharePlugin.Wrappers;
using UnityEngine;

if (args.Length < 4)
{
    Console.WriteLine("usage: example baseFilename width height RAW|JPG|PNG|PPM [platform]");
    return 1;
}

Application.platform = args.Length > 4 ? Enum.Parse<RuntimePlatform>(args[4]) : RuntimePlatform.WindowsEditor;
Application.persistentDataPath = Directory.GetCurrentDirectory();
Application.quitting += () => Console.WriteLine("Application quit");

ScreenCaptureShare screenCaptureShare = new ScreenCaptureShare();
screenCaptureShare.captureCamera = new Camera();
screenCaptureShare.config = new Config(args[0], int.Parse(args[1]), int.Parse(args[2]), Enum.Parse<CaptureFormat>(args[3]));
screenCaptureShare.captured += (sender, e) =>
    Console.WriteLine($"Captured '{e.filename}', texture {e.texture2D.width}x{e.texture2D.height}");
try
{
    screenCaptureShare.CaptureAndShare("My capture");
}
catch (UnityException e)
{
    Console.WriteLine(e.Message);
    return 1;
}

Texture2D loaded = CaptureFile.LoadFromFile(AndroidShareWrapper.filenameFull);
Console.WriteLine(loaded == null ? "No file to load" : $"Loaded {loaded.width}x{loaded.height}");
new salir().Salir();
return 0;
