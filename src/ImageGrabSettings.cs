using System.Windows;
using Rendario.Common.Quantities;

namespace Rendario.Applications.SAL.Imaging
{
    /// <summary>
    /// How frames are combined into one image.
    /// </summary>
    public enum DciStrategy
    {
        FrameAccumulation
    }

    /// <summary>
    /// The settings of an image acquisition. The reduced area is in fractions of the frame;
    /// Rect.Empty means the full frame.
    /// </summary>
    public class ImageGrabSettings
    {
        public ImageGrabSettings(ScanResolution scanResolution, Time dwellTime, int numberOfFrames, DciStrategy strategy)
        {
            this.ScanResolution = scanResolution;
            this.DwellTime = dwellTime;
            this.NumberOfFrames = numberOfFrames;
            this.Strategy = strategy;
            this.ReducedAreaRegion = Rect.Empty;
            this.ScanInterlacing = 1;
            this.LineIntegration = 1;
        }

        public ScanResolution ScanResolution { get; }

        public Time DwellTime { get; }

        public int NumberOfFrames { get; }

        public DciStrategy Strategy { get; }

        public Rect ReducedAreaRegion { get; set; }

        public int ScanInterlacing { get; set; }

        public int LineIntegration { get; set; }
    }
}
