/*
 * Turns a rectangle given as fractions of the image into a pixel rectangle for a scan resolution;
 * an empty rectangle gives Rectangle.Empty.
 */
using System.Drawing;
using System.Windows;
using Rendario.Applications.SAL;

namespace Rendario.Applications.SAL.Infrastructure
{
    public static class ReducedAreaHelper
    {
        public static Rectangle GetPixelReducedArea(ScanResolution imageSize, Rect rectangle)
        {
            if (rectangle.IsEmpty)
            {
                return Rectangle.Empty;
            }

            // Example: width 1000 and Left 0.25 give 250; the cast truncates, so fractional pixels
            // are dropped.
            int left = (int)(imageSize.Width * rectangle.Left);
            int top = (int)(imageSize.Height * rectangle.Top);
            int right = (int)(imageSize.Width * rectangle.Right);
            int bottom = (int)(imageSize.Height * rectangle.Bottom);

            return new Rectangle(left, top, right - left, bottom - top);
        }
    }
}
