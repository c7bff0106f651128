/*
 * Checks the simulated image source against the grab settings and the simulated microscope. Images
 * are resized to the scan resolution and then cut to the reduced area. The adorned image's
 * metadata and memento must agree with the settings, the stage position and the dwell times
 * recorded per beam. Dwell times are tracked per beam, found from the object name, and kept within
 * the beam's limits. Several tests share one microscope object from GetMicroscopeInterface, so a
 * test that changes it restores it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using Rendario.Applications.SAL.Imaging;
using Rendario.Common.Metadata;
using Rendario.Common.Quantities;
using Rendario.Common.Types;
using Rendario.Imaging;
using Xunit;

namespace Rendario.Applications.SAL.Infrastructure.Tests
{
    public class DataSimulationTests
    {
        /// <summary>
        /// Only the scan resolution varies between tests; the dwell time, frame count and strategy
        /// are fixed.
        /// </summary>
        private static ImageGrabSettings Settings(int width, int height)
        {
            return new ImageGrabSettings(new ScanResolution(width, height), new Time(2, SIPrefix.Micro), 2, DciStrategy.FrameAccumulation);
        }

        [Fact]
        public void GetImageScalesAndCropsToTheGrabSettings()
        {
            ImageGrabSettings settings = Settings(512, 384);
            using (RawImage image = DataSimulation.GetImage(BeamType.Ion, settings))
            {
                Assert.Equal(new System.Drawing.Size(512, 384), image.Size);
            }

            // FormatImage disposes the image it is given, which is why the input's Bitmap is null
            // afterwards and the result must be disposed separately.
            RawImage input = DataSimulation.GetImage(BeamType.Ion);
            DataSimulation.FormatImage(input, settings).Dispose();
            Assert.Null(input.Bitmap);

            // The reduced area is a fraction of the scan: 0.5×512=256 wide and 0.25×384=96 high.
            settings.ReducedAreaRegion = new Rect(0.25, 0.5, 0.5, 0.25);
            using (RawImage image = DataSimulation.GetImage(BeamType.Ion, settings))
            {
                Assert.Equal(new System.Drawing.Size(256, 96), image.Size);
            }

            // Left 0.8 plus width 0.5 reaches 1.3, past the image's right edge, so cutting it out
            // fails with InvalidOperationException.
            settings.ReducedAreaRegion = new Rect(0.8, 0, 0.5, 0.5);
            Assert.Throws<InvalidOperationException>(() => DataSimulation.GetImage(BeamType.Ion, settings));
            Assert.Throws<NotImplementedException>(() => DataSimulation.GetImage(BeamType.All, settings));
        }

        [Fact]
        public void AdornedImageCarriesMatchingMetadataAndMemento()
        {
            IMicroscope microscope = Microscope.GetMicroscopeInterface();
            // The stage position and ion dwell time are set first, so the metadata and memento
            // read afterwards can be checked against known values.
            microscope.Positioning.RawPosition = new Position(new Length(1e-3), new Length(2e-3), new Length(4e-3), new Angle(0.5), new Angle(0.1), new Angle(0));
            DataSimulation.UpdateDwellTimes("IonBeam.Scanning.DwellTime", new Time(3e-6));
            ImageGrabSettings settings = Settings(500, 400);
            settings.ReducedAreaRegion = new Rect(0.1, 0.2, 0.5, 0.5);

            AdornedImage adorned = DataSimulation.GetAdornedImage(BeamType.Ion, settings);
            var metadata = (MetadataQuantified)adorned.Metadata;

            Assert.True(adorned.IsValidRendarioImage);
            // The 0.5×0.5 area of a 500×400 scan gives a 250×200 image, while the scan size in the
            // metadata stays the full 500×400.
            Assert.Equal(new System.Drawing.Size(250, 200), adorned.Image.Size);
            Assert.Equal(new System.Drawing.Size(500, 400), metadata.ScanSettings.ScanSize);
            Assert.Equal(new uint[] { 250, 200 }, new[] { metadata.BinaryResult.ImageSize.X, metadata.BinaryResult.ImageSize.Y });
            // The pixel size comes from the full scan width: the ion beam's horizontal field width
            // divided by 500 pixels, not by the 250 of the cut image.
            Assert.Equal(microscope.Beams[BeamType.Ion].HorizontalFieldWidth.TargetValue.Value / 500, metadata.BinaryResult.PixelSize.X.Value, 15);
            Assert.Equal(0.1, metadata.BinaryResult.AcquisitionArea.Left.Value, 9);
            Assert.Equal(0.2, metadata.BinaryResult.AcquisitionArea.Top.Value, 9);
            Assert.Equal(0.5, metadata.BinaryResult.AcquisitionArea.Height.Value, 9);
            Assert.Equal(BeamType.Ion, metadata.Acquisition.BeamType);
            Assert.Equal(4e-3, metadata.StageSettings.StagePosition.Z.Value);
            Assert.Equal(0.5, metadata.StageSettings.StagePosition.R.Value);
            Assert.Equal("Ion", adorned.Memento["ActiveBeam"]);
            // The memento keeps the ion dwell time as text, so the 3e-6 from UpdateDwellTimes
            // appears in the form "3E-06".
            Assert.Equal("3E-06", adorned.Memento["IBeam"]);
        }

        [Fact]
        public void AdornedImageWithoutSettingsFollowsTheMicroscope()
        {
            IBeamScanning scanning = Microscope.GetMicroscopeInterface().Beams[BeamType.Electron].Scanning;
            // Without grab settings, the image follows the beam's own reduced area, and 0.5×1024
            // by 0.25×768 gives 512×192.
            scanning.ReducedAreaScanSettings.ScanArea = new Rect(0, 0, 0.5, 0.25);
            try
            {
                AdornedImage adorned = DataSimulation.GetAdornedImage(BeamType.Electron);
                var metadata = (MetadataQuantified)adorned.Metadata;

                Assert.Equal(new System.Drawing.Size(512, 192), adorned.Image.Size);
                Assert.Equal(new System.Drawing.Size(1024, 768), metadata.ScanSettings.ScanSize);
                Assert.Equal(new uint[] { 512, 192 }, new[] { metadata.BinaryResult.ImageSize.X, metadata.BinaryResult.ImageSize.Y });
                Assert.Equal(scanning.DwellTime.ActualValue.Value, metadata.ScanSettings.DwellTime.Value);
                Assert.Equal("Electron", adorned.Memento["ActiveBeam"]);
            }
            finally
            {
                // The shared microscope object keeps this change, so the scan area is reset to
                // empty even if an assertion fails, which keeps the other tests on the full frame.
                scanning.ReducedAreaScanSettings.ScanArea = Rect.Empty;
            }
        }

        [Fact]
        public void DwellTimesFollowTheBeamInTheObjectName()
        {
            Assert.Equal(BeamType.Electron, DataSimulation.DetermineBeamtype("ElectronBeam.Scanning.DwellTime"));
            // The beam name is matched regardless of case; a name that names no beam gives
            // BeamType.All.
            Assert.Equal(BeamType.Ion, DataSimulation.DetermineBeamtype("IONBEAM.Scanning.DwellTime"));
            Assert.Equal(BeamType.Infrared, DataSimulation.DetermineBeamtype("InfraredBeam.Scanning.DwellTime"));
            Assert.Equal(BeamType.All, DataSimulation.DetermineBeamtype("Stage.X"));

            DataSimulation.UpdateDwellTimes("InfraredBeam.Scanning.DwellTime", new Time(4e-6));
            Assert.Equal(4e-6, DataSimulation.DwellTimes[BeamType.Infrared].Value);
            var before = new Dictionary<BeamType, Time>(DataSimulation.DwellTimes);
            // An object name with no beam changes none of the recorded dwell times, as the
            // comparison with the copy shows.
            DataSimulation.UpdateDwellTimes("Stage.X", new Time(9e-6));
            Assert.Equal(before, DataSimulation.DwellTimes);
        }

        [Fact]
        public void SetBeamDwellTimeWritesTheBeamsDwellTimeWithinItsLimits()
        {
            ObjectModelParameterFloat<Time> dwellTime = Microscope.GetMicroscopeInterface().Beams[BeamType.Infrared].Scanning.DwellTime;

            DataSimulation.SetBeamDwellTime(BeamType.Infrared, new Time(5, SIPrefix.Micro));
            Assert.Equal(5e-6, dwellTime.ActualValue.Value, 15);

            // One second is outside the infrared beam's dwell time limits, so the call throws and
            // the earlier 5 µs stays in place.
            Assert.Throws<ArgumentOutOfRangeException>(() => DataSimulation.SetBeamDwellTime(BeamType.Infrared, new Time(1)));
            Assert.Equal(5e-6, dwellTime.ActualValue.Value, 15);
        }

        [Fact]
        public void GetMicroscopeInterfaceGivesThreeBeamsAndAStage()
        {
            IMicroscope microscope = Microscope.GetMicroscopeInterface();

            // Every call returns the same instance, which is why tests that change the microscope
            // must restore it.
            Assert.Same(microscope, Microscope.GetMicroscopeInterface());
            Assert.Equal(new[] { BeamType.Electron, BeamType.Ion, BeamType.Infrared }, microscope.Beams.Keys);
            Assert.True(microscope.Beams[BeamType.Ion].Scanning.ReducedAreaScanSettings.ScanArea.IsEmpty);
            Assert.NotNull(microscope.Positioning.RawPosition);
        }
    }
}
