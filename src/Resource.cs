using System;
using System.Drawing;
using System.IO;

namespace Rendario.Applications.SAL.Infrastructure
{
    /// <summary>
    /// The files embedded in this library (Resources/): the simulated beam images and the default
    /// memento. Each read gives a new object.
    /// </summary>
    internal static class Resource
    {
        internal static Bitmap rendario_electron1_1024
        {
            get { return LoadBitmap("rendario_electron1_1024.png"); }
        }

        internal static Bitmap rendario_ion1_1024
        {
            get { return LoadBitmap("rendario_ion1_1024.png"); }
        }

        internal static Bitmap rendario_optical
        {
            get { return LoadBitmap("rendario_optical.png"); }
        }

        /// <summary>
        /// The Base64 of the XML of the default MementoItemCollection.
        /// </summary>
        internal static string MementoString
        {
            get
            {
                using (Stream stream = Open("Memento.xml"))
                using (MemoryStream bytes = new MemoryStream())
                {
                    stream.CopyTo(bytes);
                    return Convert.ToBase64String(bytes.ToArray());
                }
            }
        }

        private static Stream Open(string name)
        {
            return typeof(Resource).Assembly.GetManifestResourceStream(name);
        }

        /// <summary>
        /// Copies the image, so that the bitmap does not depend on the stream it was read from.
        /// </summary>
        private static Bitmap LoadBitmap(string name)
        {
            using (Stream stream = Open(name))
            using (Bitmap image = new Bitmap(stream))
            {
                return new Bitmap(image);
            }
        }
    }
}
