namespace Rendario.Applications.SAL.Infrastructure
{
    /// <summary>
    /// Event argument for controllable enabled state change event.
    /// </summary>
    public class ControllableStateChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Fixed at construction; the class exposes no setter.
        /// </summary>
        private bool controllableState;

        /// <summary>
        /// Getter of the controllable enabled state.
        /// </summary>
        public bool ControllableState
        {
            get { return this.controllableState; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controllableState">Controllable state</param>
        public ControllableStateChangedEventArgs(bool controllableState)
        {
            this.controllableState = controllableState;
        }
    }
}
