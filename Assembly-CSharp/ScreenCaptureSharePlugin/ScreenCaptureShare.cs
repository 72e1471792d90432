/*
 * Renders one frame from the configured camera and encodes its pixels as JPG, PNG, PPM (a text
 * header plus raw bytes) or headerless raw bytes. It then resolves a save path and writes the file
 * across frames in a coroutine, before raising captured and requesting the share intent. Both
 * serialized fields must be set before CaptureAndShare, which dereferences them directly.
 */
using System;
using System.Collections;
using System.Text;
using ScreenCaptureSharePlugin.CaptureIO;
using ScreenCaptureSharePlugin.Core;
using ScreenCaptureSharePlugin.Render;
using ScreenCaptureSharePlugin.Wrappers;
using UnityEngine;

namespace ScreenCaptureSharePlugin
{
    /// <summary>
    /// The plug-in's component: captures the camera, saves the capture in the Config's format and
    /// shares the file.
    /// </summary>
    public class ScreenCaptureShare : MonoBehaviour
    {
        [SerializeField]
        private Camera m_CaptureCamera;

        [SerializeField]
        private Config m_Config;

        public Camera captureCamera
        {
            get { return m_CaptureCamera; }
            set { m_CaptureCamera = value; }
        }

        public Config config
        {
            get { return m_Config; }
            set { m_Config = value; }
        }

        /// <summary>
        /// Raised once the file is written, or with CaptureEventArgs.Empty when the trial resolves
        /// no path.
        /// </summary>
        public event EventHandler<CaptureEventArgs> captured;

        public void CaptureAndShare(string message)
        {
            CaptureRenderer captureRenderer = CaptureRenderer.RecordScreenshot(m_CaptureCamera, m_Config);
            Texture2D screenshot = captureRenderer.screenshot;
            byte[] fileHeader = null;
            byte[] fileData;
            switch (m_Config.format)
            {
                case CaptureFormat.JPG:
                    fileData = screenshot.EncodeToJPG();
                    break;
                case CaptureFormat.PNG:
                    fileData = screenshot.EncodeToPNG();
                    break;
                case CaptureFormat.PPM:
                    // The P6 header takes its size from the Config, not the texture: a 4 × 3
                    // capture gives "P6\n4 3\n255\n", followed by the raw RGB rows.
                    fileHeader = Encoding.ASCII.GetBytes($"P6\n{m_Config.width} {m_Config.height}\n255\n");
                    fileData = screenshot.GetRawTextureData();
                    break;
                // RAW and any other format land here, so their bytes are written with no header.
                default:
                    fileData = screenshot.GetRawTextureData();
                    break;
            }

            // Called only after the bytes are taken. The local screenshot reference survives for
            // the captured event even though the renderer's own fields are cleared.
            captureRenderer.ResetValues();

            string filenameFull = AndroidShareWrapper.GetFilenameFull(m_Config.baseFilename);
            // A null path ends the call: listeners get the shared Empty args, and no file is
            // written and no share is started.
            if (filenameFull == null)
            {
                captured?.Invoke(this, CaptureEventArgs.Empty);
                return;
            }

            StartCoroutine(SaveAndShare(filenameFull, fileHeader, fileData, screenshot, message));
        }

        private IEnumerator SaveAndShare(string filenameFull, byte[] fileHeader, byte[] fileData,
            Texture2D screenshot, string message)
        {
            // Waits for the write to finish, so listeners and the share intent see a complete
            // file.
            yield return CaptureFile.SaveToFile(filenameFull, fileHeader, fileData);
            captured?.Invoke(this, new CaptureEventArgs(filenameFull, screenshot));
            AndroidShareWrapper.CallShareIntent(message);
        }
    }
}
