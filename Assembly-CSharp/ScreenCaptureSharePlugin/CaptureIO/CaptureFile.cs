/*
 * Writes an optional header followed by data bytes to a file, and reads an image file back into a
 * texture. The write runs one frame after SaveToFile is started as a coroutine.
 */
using System.Collections;
using System.IO;
using UnityEngine;

namespace ScreenCaptureSharePlugin.CaptureIO
{
    public class CaptureFile
    {
        public static IEnumerator SaveToFile(string filenameFull, byte[] fileHeader, byte[] fileData)
        {
            // Yielding null first defers the write to the next frame when this runs under
            // StartCoroutine.
            yield return null;
            SaveFileStream(fileHeader, fileData, filenameFull);
        }
        
        private static void SaveFileStream(byte[] fileHeader, byte[] fileData, string filenameFull)
        {
            using (FileStream fileStream = File.Create(filenameFull))
            {
                // A null header is skipped, so only fileData is written; fileData itself must not
                // be null, since its Length is read.
                if (fileHeader != null)
                {
                    fileStream.Write(fileHeader, 0, fileHeader.Length);
                }

                fileStream.Write(fileData, 0, fileData.Length);
                fileStream.Close();
            }
        }

        public static Texture2D LoadFromFile(string filePath)
        {
            Texture2D texture = null;
            if (File.Exists(filePath))
            {
                byte[] fileData = File.ReadAllBytes(filePath);
                // LoadImage resizes the 2x2 texture to the decoded image, and a missing file
                // returns null.
                texture = new Texture2D(2, 2);
                texture.LoadImage(fileData);
            }

            return texture;
        }
    }
}
