/*
 * Runs the library end to end against the simulated microscope: lists its beams, starts an action
 * directly and through a proxy, sets and reads back the electron dwell time, then grabs an image
 * of the frame's central region and prints its metadata. The trace listener must be added before
 * anything logs.
 */
using System;
using System.Diagnostics;
using System.Windows;
using Rendario.Applications.SAL.Imaging;
using Rendario.Applications.SAL.Infrastructure;
using Rendario.Common.Metadata;
using Rendario.Common.Quantities;
using Rendario.Common.Types;
using Rendario.Imaging;

namespace Rendario.Applications.SAL.Example
{
    /// <summary>
    /// Uses the library as a caller would: the microscope, an action started directly and through
    /// the policy-injection proxy, a dwell time, and an adorned electron image of a reduced area.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            // Logger writes through Trace, so without this listener the proxy's call log would
            // never reach the console.
            Trace.Listeners.Add(new ConsoleTraceListener());

            IMicroscope microscope = Microscope.GetMicroscopeInterface();
            Console.WriteLine("Beams: {0}", string.Join(", ", microscope.Beams.Keys));

            var action = new ActionWithHint(() => Console.WriteLine("Acquiring"), "Acquire");
            action.StateChanged += (sender, e) => Console.WriteLine("State: {0}", e.Value);
            action.Start();
            new SalProxyHelper<ActionWithHint, IAction>(action).Proxy.Start();

            // Time(3, SIPrefix.Micro) holds 3 × 10^-6 = 3e-6 seconds.
            DataSimulation.SetBeamDwellTime(BeamType.Electron, new Time(3, SIPrefix.Micro));
            Time dwellTime = microscope.Beams[BeamType.Electron].Scanning.DwellTime.ActualValue;
            Console.WriteLine("Electron dwell time: {0}", dwellTime);

            var settings = new ImageGrabSettings(new ScanResolution(1024, 768), dwellTime, 1, DciStrategy.FrameAccumulation);
            // In fractions of the frame, this starts a quarter in and spans half of each axis, so
            // it covers 0.25 to 0.75 in both X and Y.
            settings.ReducedAreaRegion = new Rect(0.25, 0.25, 0.5, 0.5);
            AdornedImage image = DataSimulation.GetAdornedImage(BeamType.Electron, settings);
            // This explicit cast throws InvalidCastException if the metadata is of any other type.
            var metadata = (MetadataQuantified)image.Metadata;
            Console.WriteLine("Image: {0} of a {1} scan, pixel size {2}, dwell time {3}, active beam {4}",
                image.Image.Size, metadata.ScanSettings.ScanSize, metadata.BinaryResult.PixelSize.X,
                metadata.ScanSettings.DwellTime, image.Memento["ActiveBeam"]);
        }
    }
}
