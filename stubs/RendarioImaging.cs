// Stand-in for the maker's imaging library (Rendario.Imaging), which can't be had here: only the
// members that src/ calls, written from those calls, on System.Drawing bitmaps.
using System;
using System.Drawing;
using Rendario.Common.Metadata;
using Rendario.Common.Metadata.Interfaces.Quantified;

namespace Rendario.Imaging
{
    /// <summary>
    /// An image's pixels.
    /// </summary>
    public class RawImage : IDisposable
    {
        public RawImage(Bitmap bitmap)
        {
            this.Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; private set; }

        public Size Size
        {
            get { return this.Bitmap.Size; }
        }

        /// <summary>
        /// An independent copy of the pixels.
        /// </summary>
        public RawImage Clone()
        {
            return new RawImage((Bitmap)this.Bitmap.Clone());
        }

        public void Dispose()
        {
            if (this.Bitmap != null)
            {
                this.Bitmap.Dispose();
                this.Bitmap = null;
            }
        }
    }

    /// <summary>
    /// Image processing: each operation returns a new image and leaves its input as it was.
    /// </summary>
    public class RIPL : IDisposable
    {
        public RIPL()
        {
            this.Geometric = new GeometricOperations();
            this.Conversions = new ConversionOperations();
        }

        public GeometricOperations Geometric { get; }

        public ConversionOperations Conversions { get; }

        public void Dispose()
        {
        }

        /// <summary>
        /// Changes of an image's geometry.
        /// </summary>
        public class GeometricOperations
        {
            /// <summary>
            /// The image resampled to the given size.
            /// </summary>
            public RawImage Scale(RawImage image, Size size)
            {
                return new RawImage(new Bitmap(image.Bitmap, size));
            }
        }

        /// <summary>
        /// Copies between images.
        /// </summary>
        public class ConversionOperations
        {
            /// <summary>
            /// The part of the image inside the rectangle.
            /// </summary>
            public RawImage Copy(RawImage image, Rectangle rectangle)
            {
                return new RawImage(image.Bitmap.Clone(rectangle, image.Bitmap.PixelFormat));
            }
        }
    }

    /// <summary>
    /// An image with the microscope's state and the metadata of its acquisition.
    /// </summary>
    public class AdornedImage
    {
        public AdornedImage(RawImage image, Memento memento, IMetadataQuantified metadata, string text)
        {
            this.Image = image;
            this.Memento = memento;
            this.Metadata = metadata;
            this.Text = text;
        }

        public RawImage Image { get; }

        public Memento Memento { get; }

        public IMetadataQuantified Metadata { get; }

        public string Text { get; }

        public bool IsValidRendarioImage { get; set; }
    }
}
