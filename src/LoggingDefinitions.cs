using System.Collections.Generic;

namespace Rendario.Applications.SAL.Infrastructure
{
    public static class LoggingDefinitions
    {
        #region Public members

        /// <summary>
        /// Logging category tags.
        /// </summary>
        public class Categories
        {
            /// <summary>
            /// Match-all logging category.
            /// </summary>
            public const string All = "All";

            /// <summary>
            /// Communication logging category.
            /// </summary>
            public const string Communication = "Communication";

            /// <summary>
            /// Configuration logging category.
            /// </summary>
            public const string Configuration = "Configuration";

            /// <summary>
            /// Developer1 logging category.
            /// </summary>
            public const string Developer1 = "Developer1";

            /// <summary>
            /// Developer2 logging category.
            /// </summary>
            public const string Developer2 = "Developer2";

            /// <summary>
            /// Hardware logging category.
            /// </summary>
            public const string Hardware = "Hardware";

            /// <summary>
            /// Internal Error logging category.
            /// </summary>
            public const string InternalError = "InternalError";

            /// <summary>
            /// Method Invocation logging category.
            /// </summary>
            public const string MethodInvocation = "MethodInvocation";

            /// <summary>
            /// Notification logging category.
            /// </summary>
            public const string Notification = "Notification";

            /// <summary>
            /// Parameter logging category.
            /// </summary>
            public const string Parameter = "Parameter";

            /// <summary>
            /// Service logging category.
            /// </summary>
            public const string Service = "Service";

            /// <summary>
            /// Startup logging category.
            /// </summary>
            public const string Startup = "Startup";

            /// <summary>
            /// State Change logging category.
            /// </summary>
            public const string StateChange = "StateChange";

            /// <summary>
            /// Synchronization logging category.
            /// </summary>
            public const string Synchronization = "Synchronization";
        }
        #endregion


        #region Private members
        #region Constructor
        /// <summary>
        /// "originator" identifies log entries written by this layer.
        /// </summary>
        static LoggingDefinitions()
        {
            logProperties = new Dictionary<string, object>();
            logProperties.Add("originator", "Sal");
        }
        #endregion


        #region Private Class members
        /// <summary>
        /// Definition for log properties..
        /// </summary>
        private static Dictionary<string, object> logProperties;
        #endregion
        #endregion

        #region Static functions
        /// <summary>
        /// Get the logProperties originator = Sal dictionary
        /// </summary>
        /// <returns>logProperties originator = Sal dictionary</returns>
        public static Dictionary<string, object> GetSalOriginator()
        {
            // The same mutable dictionary is shared with every caller, so changes a caller makes
            // show up in all later log entries.
            return logProperties;
        }
        #endregion
    
    }
}
