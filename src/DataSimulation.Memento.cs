using System.Globalization;
using Rendario.Common.Metadata;
using Rendario.Common.Types;
using Rendario.Applications.SAL.Imaging;

namespace Rendario.Applications.SAL.Infrastructure
{
    public static partial class DataSimulation
    {
        /// <summary>
        /// The default memento with the active beam and that beam's dwell time, in seconds, under
        /// the beam's memento name.
        /// </summary>
        public static Memento GetMemento(BeamType beamType, ImageGrabSettings grabSettings)
        {
            Memento memento = GetDefaultMemento();
            memento["ActiveBeam"] = MementoActiveBeamList[beamType];
            memento[MementoBeamList[beamType]] = DwellTimes[beamType].Value.ToString("R", CultureInfo.InvariantCulture);
            return memento;
        }
    }
}
