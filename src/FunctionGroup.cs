using Rendario.Applications.SAL;

namespace Rendario.Applications.SAL.Infrastructure
{
    /// <summary>
    /// Type serving as base class object encapsulating a functional group of microscope features. Subfunctionality is exposed via properties of this class. 
    /// </summary>
    public abstract class FunctionGroup
    {
        /// <summary>
        /// Configuration and session are fixed at construction, but the parent microscope is
        /// assigned afterwards.
        /// </summary>
        private readonly ISALConfiguration configuration;
        private readonly ISessionInformation sessionInfo;
        protected IMicroscope microscopeParent;

        /// <summary>
        /// Initializes a new instance of the FunctionGroup class.
        /// </summary>
        /// <param name="configuration">Component configuration.</param>
        /// <param name="sessionInfo">Session information.</param>
        protected FunctionGroup(ISALConfiguration configuration, ISessionInformation sessionInfo)
        {
            this.configuration = configuration;
            this.sessionInfo = sessionInfo;
        }

        /// <summary>
        /// Getter for the component configuration.
        /// </summary>
        public ISALConfiguration Configuration
        {
            get { return configuration; }
        }

        /// <summary>
        /// Getter for the current session information.
        /// </summary>
        public ISessionInformation SessionInfo
        {
            get { return sessionInfo; }
        }

        /// <summary>
        /// Sets the microscope interface owning this function group.
        /// </summary>
        public IMicroscope MicroscopeParent
        {
            // Write-only; microscopeParent stays null until this is set, so subclasses must not
            // use it during construction.
            set { microscopeParent = value; }
        }
    }
}
