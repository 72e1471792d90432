/*
 * Lists the output formats that a capture Config can name.
 */
namespace ScreenCaptureSharePlugin.Render
{
    public enum CaptureFormat
    {
        RAW,
        JPG,
        PNG,
        PPM
    }
}
