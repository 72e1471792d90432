/*
 * Renders a camera once into an off-screen texture sized by a Config and copies the pixels into a
 * CPU-side Texture2D. RecordScreenshot builds the targets and reads them, and ResetValues releases
 * the render texture afterwards.
 */
using UnityEngine;

namespace ScreenCaptureSharePlugin.Render
{
    public sealed class CaptureRenderer
    {
        public Rect rect { get; private set; }

        public RenderTexture renderTexture { get; private set; }

        public Texture2D screenshot { get; private set; }

        private static CaptureRenderer GetRendererOptions(Config config)
        {
            CaptureRenderer captureRenderer = new CaptureRenderer();

            captureRenderer.rect = new Rect(0, 0, config.width, config.height);
            // 24 is the depth-buffer bit count; for example, a 1920x1080 config gives a 1920x1080
            // target and a matching rect at the origin.
            captureRenderer.renderTexture = new RenderTexture(config.width, config.height, 24);
            captureRenderer.screenshot =
                new Texture2D(config.width, config.height, TextureFormat.RGB24, false);

            return captureRenderer;
        }

        public static CaptureRenderer RecordScreenshot(Camera camera, Config config)
        {
            CaptureRenderer captureRenderer = GetRendererOptions(config);
            captureRenderer.ReadPixels(camera);

            return captureRenderer;
        }

        private void ReadPixels(Camera camera)
        {
            camera.targetTexture = renderTexture;
            camera.Render();
            // Texture2D.ReadPixels copies from the active render texture, so this must be set
            // after Render and before the read. Both targets are then cleared so the camera draws
            // to the screen again.
            RenderTexture.active = renderTexture;
            screenshot.ReadPixels(rect, 0, 0);
            camera.targetTexture = null;
            RenderTexture.active = null;
        }

        public void ResetValues()
        {
            Object.Destroy(renderTexture);

            renderTexture = null;
            screenshot = null;
        }
    }
}
