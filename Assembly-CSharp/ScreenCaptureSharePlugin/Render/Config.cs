/*
 * Serializable, read-only capture settings that are edited in the Unity Inspector through private
 * serialized fields: base filename, output size and format.
 */
using UnityEngine;

namespace ScreenCaptureSharePlugin.Render
{
    [System.Serializable]
    public struct Config
    {
        [SerializeField]
        private string m_BaseFilename;

        /// <summary>
        /// This header text appears above the width field in the Inspector as a guide to common
        /// output sizes.
        /// </summary>
        [Header("4k = 3840 x 2160   1080p = 1920 x 1080")]
        [SerializeField]
        private int m_Width;

        [SerializeField]
        private int m_Height;

        [SerializeField]
        private CaptureFormat m_Format;

        public string baseFilename
        {
            get { return m_BaseFilename; }
        }

        public int width
        {
            get { return m_Width; }
        }

        public int height
        {
            get { return m_Height; }
        }

        public CaptureFormat format
        {
            get { return m_Format; }
        }

        /// <summary>
        /// A default-constructed Config has a null filename, zero width and height, and the RAW
        /// format.
        /// </summary>
        public Config(string baseFilename, int width, int height, CaptureFormat format)
        {
            m_BaseFilename = baseFilename;
            m_Width = width;
            m_Height = height;
            m_Format = format;
        }
    }
}
