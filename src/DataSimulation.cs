/*
 * Simulates image acquisition for three beam types by serving embedded sample images instead of
 * detector data. For each request, CheckBeam rejects beams without a sample image. A clone of the
 * cached image is then scaled to the grab settings' scan resolution and, optionally, cropped to a
 * reduced area. GetMetadata builds matching metadata from the live microscope's field width and
 * stage position. The cached images, the microscope interface and the DwellTimes table are static
 * and shared by every caller, and because FormatImage disposes the image it is given, the cached
 * images are only handed out as clones.
 */
using System;
using System.Collections.Generic;
using Rendario.Common.Metadata;
using Rendario.Common.Metadata.Interfaces.Quantified;
using Rendario.Common.Quantities;
using Rendario.Common.Types;
using Rendario.Imaging;
using Rendario.Applications.SAL.Imaging;

namespace Rendario.Applications.SAL.Infrastructure
{
    public static partial class DataSimulation
    {
        /// <summary>
        /// Decoded once from embedded resources when the class is first used; every public accessor
        /// below works on a Clone of these rather than on the instances themselves.
        /// </summary>
        static readonly RawImage RendarioElectronRawImage = new RawImage(Resource.rendario_electron1_1024);
        static readonly RawImage RendarioIonRawImage = new RawImage(Resource.rendario_ion1_1024);
        static readonly RawImage RendarioInfraredRawImage = new RawImage(Resource.rendario_optical);
        /// <summary>
        /// Obtained once at type initialization; the field width, scan settings and stage position
        /// read below all come through this interface, and a failure here surfaces as a
        /// TypeInitializationException on first use of the class.
        /// </summary>
        static readonly IMicroscope Microscope = Rendario.Applications.SAL.Microscope.GetMicroscopeInterface();


        /// <summary>
        /// Static readonly fields initialize in textual order, so the three images must stay above
        /// this dictionary or it would be filled with nulls. Its keys define the supported beams:
        /// CheckBeam rejects any other BeamType, such as BeamType.All.
        /// </summary>
        static readonly Dictionary<BeamType, RawImage> ImageList = new Dictionary<BeamType, RawImage>
                                                                       {
                                                                           {BeamType.Electron, RendarioElectronRawImage},
                                                                           {BeamType.Ion, RendarioIonRawImage},
                                                                           {BeamType.Infrared, RendarioInfraredRawImage}
                                                                       };

        /// <summary>
        /// Fixed string per beam, covering the same three beams as ImageList.
        /// </summary>
        static readonly Dictionary<BeamType, string> MementoBeamList = new Dictionary<BeamType, string>
                                                                    {
                                                                           {BeamType.Electron, "EBeam"},
                                                                           {BeamType.Ion, "IBeam"},
                                                                           {BeamType.Infrared, "IRBeam"}
                                                                       };

        static readonly Dictionary<BeamType, string> MementoActiveBeamList = new Dictionary<BeamType, string>
                                                                    {
                                                                           {BeamType.Electron, "Electron"},
                                                                           {BeamType.Ion, "Ion"},
                                                                           {BeamType.Infrared, "Infrared"}
                                                                       };

        /// <summary>
        /// Public and mutable, starting at 1 µs for each beam; UpdateDwellTimes overwrites entries,
        /// while SetBeamDwellTime writes the microscope directly and leaves this table as it is.
        /// </summary>
        public static Dictionary<BeamType, Time> DwellTimes
            =    new Dictionary<BeamType, Time>
                {
                    {BeamType.Electron, new Time(1.0, SIPrefix.Micro)},
                    {BeamType.Ion, new Time(1.0, SIPrefix.Micro)},
                    {BeamType.Infrared, new Time(1.0, SIPrefix.Micro)}
                };

        /// <summary>
        /// Writes the dwell time into the live beam's scanning settings; GetAdornedImage(beamType)
        /// later reads this value back into the grab settings it builds.
        /// </summary>
        public static void SetBeamDwellTime(BeamType beamType, Time dwellTime)
        {
            Microscope.Beams[beamType].Scanning.DwellTime.ActualValue = dwellTime;
        }

        /// <summary>
        /// Matches the object name by lower-cased substring, testing electron, ion and infrared in
        /// that order; for example "Scope.ElectronBeam.Scanning" updates the electron entry. A name
        /// matching none of the three changes nothing, and a null name throws from ToLower.
        /// </summary>
        public static void UpdateDwellTimes(string objectName, Time value)
        {
            if (objectName.ToLower().Contains("electronbeam"))
            {
                DwellTimes[BeamType.Electron] =  value;
            }
            else if(objectName.ToLower().Contains("ionbeam"))
            {
                DwellTimes[BeamType.Ion] = value;
            }
            else if (objectName.ToLower().Contains("infrared"))
            {
                DwellTimes[BeamType.Infrared] = value;
            }
        }

        /// <summary>
        /// Uses the same substring rules and order as UpdateDwellTimes but falls back to
        /// BeamType.All, which CheckBeam rejects, so passing that fallback to the image getters
        /// throws NotImplementedException.
        /// </summary>
        public static BeamType DetermineBeamtype(string objectName)
        {
            if (objectName.ToLower().Contains("electronbeam"))
            {
                return BeamType.Electron;
            }
            if (objectName.ToLower().Contains("ionbeam"))
            {
                return BeamType.Ion;
            }
            if (objectName.ToLower().Contains("infrared"))
            {
                return BeamType.Infrared;
            }
            return BeamType.All;
        }

        /// <summary>
        /// Returns the electron resource bitmap as is, without the scaling or cropping that the
        /// RawImage paths apply.
        /// </summary>
        public static System.Drawing.Bitmap GetElectronImage()
        {
            return Resource.rendario_electron1_1024;
        }

        /// <summary>
        /// Takes ownership of image and disposes it; the caller receives a new RawImage scaled to
        /// ScanResolution and, when ReducedAreaRegion is set, cropped to that region.
        /// </summary>
        public static RawImage FormatImage(RawImage image, ImageGrabSettings grabSettings)
        {
            using (RIPL ripl = new RIPL())
            {
                RawImage result = ripl.Geometric.Scale(image, new System.Drawing.Size(grabSettings.ScanResolution.Width, grabSettings.ScanResolution.Height));
                // The input is owned here and not needed once it has been scaled.
                image.Dispose();

                // For a reduced area acquisition, crop the scaled image to appear like a reduced area acquisition
                if (grabSettings.ReducedAreaRegion != System.Windows.Rect.Empty)
                {
                    // ReducedAreaRegion is normalized to 0..1 of the scan; for example (0.25,
                    // 0.25, 0.5, 0.5) at 1024×768 yields the pixel rectangle (256, 192, 512, 384).
                    // Convert.ToInt32 rounds to nearest, with ties to even.
                    System.Windows.Rect normalizedRect = grabSettings.ReducedAreaRegion;
                    int width = grabSettings.ScanResolution.Width;
                    int height = grabSettings.ScanResolution.Height;
                    System.Drawing.Rectangle cropRect = new System.Drawing.Rectangle(Convert.ToInt32(normalizedRect.Left * width),
                                                               Convert.ToInt32(normalizedRect.Top * height),
                                                               Convert.ToInt32(normalizedRect.Width * width),
                                                               Convert.ToInt32(normalizedRect.Height * height));

                    System.Drawing.Rectangle scannedRect = new System.Drawing.Rectangle(0, 0, width, height);
                    // Rejects regions that leave the scanned frame, such as Left 0.8 with Width
                    // 0.5, which ends at 1.3 of the width, before any pixels are copied.
                    if (!scannedRect.Contains(cropRect))
                    {
                        throw new System.InvalidOperationException(string.Format("Reduced area rectangle is out of range: {0}", normalizedRect));
                    }

                    // The crop is a separate copy, so the full scaled image is disposed and
                    // replaced, and the caller owns only the cropped result.
                    RawImage beamRawImage = ripl.Conversions.Copy(result, cropRect);
                    result.Dispose();
                    result = beamRawImage;
                }

                return result;
            }
        }

        // Return the raw version of the image
        public static RawImage GetImage(BeamType beamType, ImageGrabSettings grabSettings)
        {
            // Checked first so an unsupported beam fails with NotImplementedException instead of
            // KeyNotFoundException from the dictionary lookup.
            CheckBeam(beamType);
            // The clone is required because FormatImage disposes its input; passing the cached
            // image itself would dispose it for every later caller.
            RawImage image = ImageList[beamType].Clone();
            return FormatImage(image, grabSettings);

        }

        /// <summary>
        /// Access raw image
        /// </summary>
        /// <param name="beamType">Beam type</param>
        /// <returns>Raw image</returns>
        public static RawImage GetImage(BeamType beamType)
        {
            CheckBeam(beamType);
            // Unscaled clone at the resource's own size; the caller owns the returned instance.
            return ImageList[beamType].Clone();
        }

        /// <summary>
        /// Access adorned image
        /// </summary>
        /// <param name="beamType">Beam type</param>
        /// <returns>Adorned image</returns>
        public static AdornedImage GetAdornedImage(BeamType beamType, ImageGrabSettings grabSettings)
        {
            CheckBeam(beamType);
            // Image, memento and metadata are all built from the same grabSettings, so the image
            // size and pixel size in the metadata describe the returned image.
            AdornedImage adornedImage = new AdornedImage(FormatImage(ImageList[beamType].Clone(), grabSettings),
                                                         GetMemento(beamType, grabSettings), GetMetadata(beamType, grabSettings), String.Empty);
            adornedImage.IsValidRendarioImage = true;
            return adornedImage;
        }

        /// <summary>
        /// Access adorned image
        /// </summary>
        /// <param name="beamType">Beam type</param>
        /// <returns>Adorned image</returns>
        public static AdornedImage GetAdornedImage(BeamType beamType)
        {
            CheckBeam(beamType);

            // Grab settings are rebuilt from the microscope's current scanning state: its
            // resolution and dwell time, one frame with frame accumulation, and the reduced-area
            // scan area.
            IBeamScanning scanning = Microscope.Beams[beamType].Scanning;
            ImageGrabSettings grabSettings = new ImageGrabSettings(scanning.Resolution,
                                                         scanning.DwellTime.ActualValue, 1,
                                                         DciStrategy.FrameAccumulation);
            grabSettings.ReducedAreaRegion = scanning.ReducedAreaScanSettings.ScanArea;

            // Scaled and cropped to these settings, as the other overload does, so the image
            // matches its metadata.
            return new AdornedImage(FormatImage(ImageList[beamType].Clone(), grabSettings), GetMemento(beamType, grabSettings), GetMetadata(beamType, grabSettings), String.Empty);
        }

        public static IMetadataQuantified GetMetadata(BeamType beamType, ImageGrabSettings grabSettings)
        {
            // Each call gets a fresh Guid and the current time, so metadata built twice for the
            // same beam and settings still differs in these fields.
            MetadataQuantified metadataQuantified = new MetadataQuantified(new CoreQuantified(System.Guid.NewGuid(), "xT", "0"));

            // Sections start out filled with NaN and Int32.MinValue placeholders; ScanSize,
            // ScanFieldOfView and the other values set below overwrite some of them, and the rest
            // keep the placeholders.
            metadataQuantified.Optics = new OpticsQuantified(new Voltage(Double.NaN),
                                                            new Point<Length>(new Length(Double.NaN), new Length(Double.NaN)),
                                                            new System.Windows.Point(Double.NaN, Double.NaN),
                                                            new PointRatioPlusMinus(new RatioPlusMinus(Double.NaN), new RatioPlusMinus(Double.NaN)),
                                                            new PointRatioPlusMinus(new RatioPlusMinus(Double.NaN), new RatioPlusMinus(Double.NaN)),
                                                            new PointRatioPlusMinus(new RatioPlusMinus(Double.NaN), new RatioPlusMinus(Double.NaN)));

            metadataQuantified.ScanSettings = new ScanSettingsQuantified(new System.Drawing.Size(Int32.MinValue, Int32.MinValue),
                                                                        new Angle(Double.NaN));
            metadataQuantified.Acquisition = new AcquisitionQuantified(System.DateTime.Now);

            metadataQuantified.BinaryResult = new BinaryResultQuantified(AcquisitionUnit.Tiff, CompositionType.BW, "unknown.tif");

            Length scanFieldWidth = Microscope.Beams[beamType].HorizontalFieldWidth.TargetValue;
            // Field height follows from the horizontal field width scaled by the resolution's
            // aspect, giving square pixels: field width 100 at 1024×884 gives height 100 / 1024 ×
            // 884 ≈ 86.33, and pixel width and height of about 0.0977 each.
            Length scanFieldHeight = ((scanFieldWidth / grabSettings.ScanResolution.Width) * grabSettings.ScanResolution.Height);
            double pixelWidth = (scanFieldWidth / grabSettings.ScanResolution.Width).Value;
            double pixelHeight = (scanFieldHeight / grabSettings.ScanResolution.Height).Value;

            metadataQuantified.Acquisition.BeamType = beamType;

            metadataQuantified.ScanSettings.ScanSize = new System.Drawing.Size(grabSettings.ScanResolution.Width, grabSettings.ScanResolution.Height);
            metadataQuantified.Optics.ScanFieldOfView = new Rendario.Common.Quantities.Point<Length>(new Length(scanFieldWidth.Value), new Length(scanFieldHeight.Value));
            metadataQuantified.ScanSettings.DwellTime = grabSettings.DwellTime;
            metadataQuantified.BinaryResult.PixelSize = new Point<Quantity>(new Length(pixelWidth), new Length(pixelHeight));
            metadataQuantified.BinaryResult.FilterFrameCount = grabSettings.NumberOfFrames;
            // IsEmpty holds for Rect.Empty, so this branch pairs with the uncropped case in
            // FormatImage and records the full frame as area (0, 0, 1, 1).
            if (grabSettings.ReducedAreaRegion.IsEmpty)
            {
                metadataQuantified.BinaryResult.ImageSize = new PointUInt((UInt32)grabSettings.ScanResolution.Width, (UInt32)grabSettings.ScanResolution.Height);
                metadataQuantified.BinaryResult.AcquisitionArea = new RectangleR((Ratio)0.0, (Ratio)0.0, (Ratio)1.0, (Ratio)1.0);
            }
            else
            {
                // Same pixel rectangle as FormatImage computes, so ImageSize matches the cropped
                // image; for example Width 0.5 at resolution width 1024 gives 512.
                System.Drawing.Rectangle rect = new System.Drawing.Rectangle(
                    Convert.ToInt32(grabSettings.ReducedAreaRegion.Left * grabSettings.ScanResolution.Width),
                    Convert.ToInt32(grabSettings.ReducedAreaRegion.Top * grabSettings.ScanResolution.Height),
                    Convert.ToInt32(grabSettings.ReducedAreaRegion.Width * grabSettings.ScanResolution.Width),
                    Convert.ToInt32(grabSettings.ReducedAreaRegion.Height * grabSettings.ScanResolution.Height));

                metadataQuantified.BinaryResult.ImageSize = new PointUInt((UInt32)rect.Width, (UInt32)rect.Height);
                // Each component is clamped to 0..1 and otherwise snapped to the pixel grid by
                // dividing the rounded pixel value by ScanSize, which was set to the scan
                // resolution above: Left 0.1234 at width 1024 rounds to pixel 126 and is stored as
                // 126 / 1024 ≈ 0.1230.
                RectangleR acquisitionArea = new RectangleR((Ratio)((grabSettings.ReducedAreaRegion.Left > 1.0) ? 1.0 : ((grabSettings.ReducedAreaRegion.Left < 0.0) ? 0.0 : (double)rect.X / (double)metadataQuantified.ScanSettings.ScanSize.Width)),
                                                            (Ratio)((grabSettings.ReducedAreaRegion.Top > 1.0) ? 1.0 : ((grabSettings.ReducedAreaRegion.Top < 0.0) ? 0.0 : (double)rect.Y / (double)metadataQuantified.ScanSettings.ScanSize.Height)),
                                                            (Ratio)((grabSettings.ReducedAreaRegion.Width > 1.0) ? 1.0 : ((grabSettings.ReducedAreaRegion.Width < 0.0) ? 0.0 : (double)rect.Width / (double)metadataQuantified.ScanSettings.ScanSize.Width)),
                                                            (Ratio)((grabSettings.ReducedAreaRegion.Height > 1.0) ? 1.0 : ((grabSettings.ReducedAreaRegion.Height < 0.0) ? 0.0 : (double)rect.Height / (double)metadataQuantified.ScanSettings.ScanSize.Height)));
                metadataQuantified.BinaryResult.AcquisitionArea = acquisitionArea;
            }

            metadataQuantified.ScanSettings.LineInterlacing = grabSettings.ScanInterlacing;
            metadataQuantified.ScanSettings.LineIntegrationCount = grabSettings.LineIntegration;

            // Read live from the microscope, so the stage position reflects the moment of this
            // call.
            Position position = Microscope.Positioning.RawPosition;
            metadataQuantified.StageSettings.StagePosition = new StagePositionQuantified(position.X, position.Y, position.Z, position.R, position.AT, position.BT);

            return metadataQuantified;
        }

        /// <summary>
        /// Return a new instance of an allocated memento.
        /// </summary>
        /// <returns>Memento read from the embedded resource</returns>
        public static Memento GetDefaultMemento()
        {
            // Each call deserializes the base64-encoded XML resource anew, so every caller gets
            // its own Memento instance.
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(MementoItemCollection));
            System.IO.MemoryStream stream = new System.IO.MemoryStream(Convert.FromBase64String(Resource.MementoString));

            MementoItemCollection mementoItemCollection = (MementoItemCollection)serializer.Deserialize(stream);
            return new Memento(mementoItemCollection);
        }

        private static void CheckBeam(BeamType beamType)
        {
            // Only the three beams held in ImageList pass; BeamType.All or any other value throws.
            if (!ImageList.ContainsKey(beamType))
            {
                throw new System.NotImplementedException(string.Format("Image generation for beam {0} is not supported", beamType));
            }
        }
    }
}
