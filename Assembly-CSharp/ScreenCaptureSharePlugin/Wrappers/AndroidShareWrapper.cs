/*
 * Bridges screenshot sharing to a Java plugin through Unity's Android JNI classes, with editor
 * fallbacks that log or build a local path. Every operation goes through PlatformSpecificCall,
 * which picks the editor or Android delegate by Application.platform and hands it to
 * CaptureShareSettings.DoTryIt. With those settings, the editor delegate runs and the Android one
 * yields default. GetFilenameFull stores its result in filenameFull, which CallShareIntent later
 * sends, so GetFilenameFull must be called first.
 */
using System;
using System.IO;
using ScreenCaptureSharePlugin.Core;
using UnityEngine;

namespace ScreenCaptureSharePlugin.Wrappers
{
    public class AndroidShareWrapper
    {
        /// <summary>
        /// These three properties create a new Java class or object reference on every access
        /// instead of caching one.
        /// </summary>
        private static AndroidJavaClass unityPlayer
        {
            get { return GetUnityPlayer(); }
        }

        private static AndroidJavaObject currentActivity
        {
            get { return GetCurrentActivity(); }
        }

        private static AndroidJavaClass sharePlugin
        {
            get { return GetShareCapture(); }
        }

        /// <summary>
        /// Set only by GetFilenameFull and null until that has run.
        /// </summary>
        public static string filenameFull { get; private set; }

        public static void CallShareIntent(string message)
        {
            // Uses the filenameFull set by an earlier GetFilenameFull call, and passes the message
            // and current activity to the plugin's androidShareIntent.
            PlatformSpecificCall(
                () =>
                {
                    // Editor
                    Debug.Log(GetEditorLogMessage("CallShareIntent -> " + filenameFull));
                },
                () =>
                {
                    // Android
                    sharePlugin.CallStatic("androidShareIntent", filenameFull, message, currentActivity);
                });
        }

        /// <summary>
        /// In the editor, a filename of "shot" gives persistentDataPath + "/shot.png"; on Android,
        /// the plugin's getFilename supplies the path from the activity.
        /// </summary>
        public static string GetFilenameFull(string filename)
        {
            filenameFull = PlatformSpecificCall<string>(
                () =>
                {
                    // Editor
                    return Application.persistentDataPath + Path.AltDirectorySeparatorChar + filename + ".png";
                },
                () =>
                {
                    // Android
                    return sharePlugin.CallStatic<string>("getFilename", currentActivity, filename);
                });
            return filenameFull;
        }

        private static AndroidJavaClass GetShareCapture()
        {
            return PlatformSpecificCall<AndroidJavaClass>(
                () =>
                {
                    // Editor
                    Debug.Log(GetEditorLogMessage("GetShareCapture"));
                    // Editor delegates return null, so the Java accessors yield no objects outside
                    // Android.
                    return null;
                },
                () =>
                {
                    // Android
                    return new AndroidJavaClass("seltevel.android.lib.screensnapshot.ShareCapture");
                });
        }

        private static AndroidJavaObject GetCurrentActivity()
        {
            return PlatformSpecificCall<AndroidJavaObject>(
                () =>
                {
                    // Editor
                    Debug.Log(GetEditorLogMessage("GetCurrentActivity"));
                    return null;
                },
                () =>
                {
                    // Android
                    return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                });
        }

        private static AndroidJavaClass GetUnityPlayer()
        {
            return PlatformSpecificCall<AndroidJavaClass>(
                () =>
                {
                    // Editor
                    Debug.Log(GetEditorLogMessage("GetUnityPlayer"));
                    return null;
                },
                () =>
                {
                    // Android
                    return new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                });
        }

        private static string GetEditorLogMessage(string postScript)
        {
            return $"Editor -> AndroidShareWrapper -> {postScript}";
        }

        private static T PlatformSpecificCall<T>(Func<T> editorAction, Func<T> androidAction)
        {
            // The editor is checked first, then Android, and any other platform throws a
            // UnityException.
            if (Application.platform == RuntimePlatform.WindowsEditor ||
                Application.platform == RuntimePlatform.OSXEditor)
            {
                return CaptureShareSettings.Instance.DoTryIt(editorAction);
            }

            if (Application.platform == RuntimePlatform.Android)
            {
                return CaptureShareSettings.Instance.DoTryIt(androidAction);
            }

            throw new UnityException(
                $"Application platform '{Application.platform}' is not supported, please contact the developer.");
        }

        private static void PlatformSpecificCall(Action editorAction, Action androidAction)
        {
            // The void overload wraps each Action in a Func that returns null, using
            // AndroidShareWrapper only as a reference type for T.
            PlatformSpecificCall<AndroidShareWrapper>(
                () =>
                {
                    editorAction();
                    return null;
                },
                () =>
                {
                    androidAction();
                    return null;
                });
        }
    }
}
