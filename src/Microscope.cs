using System.Collections.Generic;
using System.Windows;
using Rendario.Applications.SAL.Infrastructure;
using Rendario.Common.Quantities;
using Rendario.Common.Types;

namespace Rendario.Applications.SAL
{
    /// <summary>
    /// The microscope: its beams and its stage.
    /// </summary>
    public interface IMicroscope
    {
        IDictionary<BeamType, BeamFunctionGroup> Beams { get; }

        PositioningFunctionGroup Positioning { get; }
    }

    /// <summary>
    /// The scanning of a beam.
    /// </summary>
    public interface IBeamScanning
    {
        ObjectModelParameterFloat<Time> DwellTime { get; }

        ScanResolution Resolution { get; }

        ReducedAreaScanSettings ReducedAreaScanSettings { get; }
    }

    /// <summary>
    /// The area of the frame that a beam scans; Rect.Empty means the full frame.
    /// </summary>
    public class ReducedAreaScanSettings
    {
        public Rect ScanArea { get; set; } = Rect.Empty;
    }

    /// <summary>
    /// The scanning of a simulated beam.
    /// </summary>
    public class BeamScanning : IBeamScanning
    {
        public BeamScanning(string beamName)
        {
            this.DwellTime = new ObjectModelParameterFloat<Time>(null, beamName + ".Scanning.DwellTime",
                new Time(1.0, SIPrefix.Micro), new Limits<Time>(new Time(0.1, SIPrefix.Micro), new Time(10000, SIPrefix.Micro)));
        }

        public ObjectModelParameterFloat<Time> DwellTime { get; }

        public ScanResolution Resolution { get; } = new ScanResolution(1024, 768);

        public ReducedAreaScanSettings ReducedAreaScanSettings { get; } = new ReducedAreaScanSettings();
    }

    /// <summary>
    /// A beam: its horizontal field width and its scanning.
    /// </summary>
    public class BeamFunctionGroup : FunctionGroup
    {
        public BeamFunctionGroup(string beamName)
            : base(null, null)
        {
            this.HorizontalFieldWidth = new ObjectModelControlItemFloat<Length>(null, beamName + ".HorizontalFieldWidth",
                new Length(100e-6), new Limits<Length>(new Length(1e-7), new Length(3e-3)));
            this.Scanning = new BeamScanning(beamName);
        }

        public ObjectModelControlItemFloat<Length> HorizontalFieldWidth { get; }

        public IBeamScanning Scanning { get; }
    }

    /// <summary>
    /// The stage.
    /// </summary>
    public class PositioningFunctionGroup : FunctionGroup
    {
        public PositioningFunctionGroup()
            : base(null, null)
        {
        }

        public Position RawPosition { get; set; } = new Position(new Length(0), new Length(0), new Length(0), new Angle(0), new Angle(0), new Angle(0));
    }

    /// <summary>
    /// The simulated microscope of this layer, built from its own object-model classes.
    /// </summary>
    public class Microscope : IMicroscope
    {
        private static readonly Microscope instance = new Microscope();

        private Microscope()
        {
            this.Beams = new Dictionary<BeamType, BeamFunctionGroup>
                {
                    { BeamType.Electron, new BeamFunctionGroup("ElectronBeam") },
                    { BeamType.Ion, new BeamFunctionGroup("IonBeam") },
                    { BeamType.Infrared, new BeamFunctionGroup("InfraredBeam") }
                };
            this.Positioning = new PositioningFunctionGroup();
            foreach (FunctionGroup group in this.Beams.Values)
            {
                group.MicroscopeParent = this;
            }
            this.Positioning.MicroscopeParent = this;
        }

        /// <summary>
        /// The one microscope that the layer and its callers share.
        /// </summary>
        public static IMicroscope GetMicroscopeInterface()
        {
            return instance;
        }

        public IDictionary<BeamType, BeamFunctionGroup> Beams { get; }

        public PositioningFunctionGroup Positioning { get; }
    }
}
