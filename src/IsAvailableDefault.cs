using Rendario.Applications.SAL;

namespace Rendario.Applications.SAL.Infrastructure
{
    /// <summary>
    /// Implements the IIsAvailable interface by adding a IsAvailable member.
    /// </summary>
    public class IsAvailableDefault : IIsAvailable
    {
        /// <summary>
        /// Defaults to available, so the parameterless constructor yields an available item.
        /// </summary>
        private bool available = true;

        public IsAvailableDefault()
        {
            // noop
        }

        public IsAvailableDefault(bool available)
        {
            this.available = available;
        }

        #region IIsAvailable Members

        /// <summary>
        /// if this device is not available on this platform, for example a software sim has no GetFocus.
        /// But also if this device could not be initialized, this is also true, for example when a device failed
        /// to connect.
        /// </summary>
        public bool IsAvailable
        {
            // The setter raises no notification, so a change in availability is seen only by
            // polling.
            get { return available; }
            set { available = value; }
        }

        #endregion
    }
}
