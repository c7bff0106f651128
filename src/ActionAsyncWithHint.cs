using System;
using System.Threading.Tasks;
using SAL = Rendario.Applications.SAL;
using Rendario.Common;

namespace Rendario.Applications.SAL.Infrastructure
{
    /// <summary>
    /// default behavior of an action. The caller of the constructor must provide a startNotification to execute
    /// </summary>
    public class ActionAsyncWithHint : ActionWithHint, IAsyncAction
    {
        public ActionAsyncWithHint(Action startNotification)
            : base(startNotification)
        {
        }

        public ActionAsyncWithHint(Action startNotification, string name)
            : base(startNotification, name)
        {
        }


        #region IAsyncAction

        /// <summary>
        /// calls starts async and send events to indicate start of action and end of action.
        /// </summary>
        public void StartAsync()
        {
            // Availability is checked on the caller's thread, so the exception reaches the caller
            // rather than the task.
            if (!IsAvailable)
            {
                throw new InvalidOperationException("Operation not available on this platform");
            }

            // An exception from startNotification sets State back to ActionAvailable and faults the
            // task, which hands it to the exception policy.
            Task.Factory.StartNew(SendStartActionComplete).LogExceptions();
        }

        private void SendStartActionComplete()
        {
            // State events are raised on a thread-pool thread, so handlers must marshal to the UI
            // thread themselves.
            State = ActionState.ActionBeingExecuted;
            try
            {
                startNotification();
            }
            catch
            {
                State = ActionState.ActionAvailable;
                throw;
            }
            State = ActionState.ActionStartableSucceeded;
            State = ActionState.ActionAvailable;
        }

        #endregion
    }
}
