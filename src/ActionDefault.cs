using System;
using SAL = Rendario.Applications.SAL;
using Rendario.Common;

namespace Rendario.Applications.SAL.Infrastructure
{
    /// <summary>
    /// default behavior of an action. The caller of the constructor must provide a startNotification to execute
    /// </summary>
    public class ActionDefault : IsAvailableDefault, IAction
    {
        #region Member Variables

        protected string name = String.Empty;

        protected Action startNotification;

        protected bool isStartable;

        protected ActionState state;
        #endregion
        #region Constructor(s)

        /// <summary>
        /// Starts in ActionAvailable and not startable. Startability must be switched on explicitly
        /// through SetIsStartable.
        /// </summary>
        public ActionDefault(Action startNotification)
        {
            if (null == startNotification)
            {
                // The argument passed is the message text, not the parameter name, so ParamName
                // holds this sentence.
                throw new ArgumentNullException("startNotification must not be null");
            }

            this.state = ActionState.ActionAvailable;
            this.startNotification = startNotification;
            this.SetIsStartable(false);
        }

        #endregion

        #region IAction Members
        /// <summary>
        /// Start is checked only against IsAvailable, not IsStartable, so an action that is not
        /// startable can still be started.
        /// </summary>
        public void Start()
        {
            if (!IsAvailable)
            {
                throw new InvalidOperationException("Operation not available on this platform");
            }

            // Runs the notification synchronously on the caller's thread. If it throws, State goes
            // back to ActionAvailable without ActionStartableSucceeded and the exception is rethrown.
            this.State = ActionState.ActionBeingExecuted;
            try
            {
                this.startNotification();
            }
            catch
            {
                this.State = ActionState.ActionAvailable;
                throw;
            }
            // Passes through Succeeded before going back to Available, so listeners see both
            // transitions in order.
            this.State = ActionState.ActionStartableSucceeded;
            this.State = ActionState.ActionAvailable;

        }

        public bool IsStartable
        {
            // Availability overrides the startable flag, so an unavailable action never reports
            // startable.
            get { return (this.isStartable && this.IsAvailable); }
        }


        /// <summary>
        ///     Raised when the action becomes startable or not startable.
        /// </summary>
        public event EventHandler<EventArgs<bool>> IsStartableChanged;

        protected void OnIsStartableChanged(EventArgs<bool> e)
        {
            EventHandler<EventArgs<bool>> handler = this.IsStartableChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #region IActionStatus Members

        public event EventHandler<EventArgs<ActionState>> StateChanged;


        protected void OnStateChanged(EventArgs<ActionState> e)
        {
            EventHandler<EventArgs<ActionState>> handler = this.StateChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public ActionState State
        {
            get { return this.state; }
            set
            {
                if (this.state != value)
                {
                    // The field is set before the event is raised, so handlers reading State see
                    // the new value. Setting the same value raises nothing.
                    this.state = value;
                    this.OnStateChanged(new EventArgs<ActionState>(this.state));
                }
            }
        }
        #endregion

        #endregion

		public virtual void SetIsStartable(bool isStartable)
		{
			// The comparison uses the stored flag, not the IsStartable property, which includes
			// IsAvailable, so a change made while the action is unavailable is kept.
			if (this.isStartable != isStartable)
			{
				this.isStartable = isStartable;
				OnIsStartableChanged(new EventArgs<bool>(this.isStartable));
			}
		}
	}


}
