/*
 * Event payload that pairs a capture's filename with its texture; Empty hides the base
 * EventArgs.Empty and holds an empty filename with a 1x1 texture.
 */
using System;
using UnityEngine;

namespace ScreenCaptureSharePlugin.Core
{
    public class CaptureEventArgs : EventArgs
    {
        public readonly string filename;

        public readonly Texture2D texture2D;

        public static readonly new CaptureEventArgs Empty = new CaptureEventArgs(string.Empty, new Texture2D(1, 1));

        public CaptureEventArgs(string filename, Texture2D texture2D)
        {
            this.filename = filename;
            this.texture2D = texture2D;
        }
    }
}
