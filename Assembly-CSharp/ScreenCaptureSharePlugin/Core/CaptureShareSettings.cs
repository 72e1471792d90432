/*
 * Lazily created singleton that gates callbacks by platform. Because GetTryIt always returns true,
 * DoTryIt runs the action only in the Windows or macOS editor. Elsewhere it skips the action, and
 * the generic overload returns default(T).
 */
using System;
using UnityEngine;

namespace ScreenCaptureSharePlugin.Core
{
    public sealed class CaptureShareSettings
    {
        private static CaptureShareSettings s_Instance = null;

        public static CaptureShareSettings Instance
        {
            get
            {
                // The instance is built on first access, and the private constructor keeps other
                // code from creating another.
                if (s_Instance == null)
                {
                    s_Instance = new CaptureShareSettings();
                }

                return s_Instance;
            }
        }

        public bool GetTryIt()
        {
            return true;
        }

        public bool GetInEditor()
        {
            return Application.platform == RuntimePlatform.WindowsEditor ||
                   Application.platform == RuntimePlatform.OSXEditor;
        }

        private CaptureShareSettings()
        {
        }

        public void DoTryIt(Action action)
        {
            if (GetTryIt())
            {
                if (GetInEditor())
                {
                    action();
                }
            }
            else
            {
                action();
            }
        }

        public T DoTryIt<T>(Func<T> action)
        {
            if (GetTryIt())
            {
                if (GetInEditor())
                {
                    return action();
                }
            }
            else
            {
                return action();
            }

            // This line is reached outside the editor, for example on Android, so callers get null
            // for reference types.
            return default(T);
        }
    }
}
