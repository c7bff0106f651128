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

            // Runs the notification synchronously on the caller's thread. If it throws, State
            // stays ActionBeingExecuted and is not reset.
            this.State = ActionState.ActionBeingExecuted;
            this.startNotification();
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
            if (this.IsStartableChanged != null)
            {
                this.IsStartableChanged(this, e);
            }
        }

        #region IActionStatus Members

        public event EventHandler<EventArgs<ActionState>> StateChanged;


        protected void OnStateChanged(EventArgs<ActionState> e)
        {
            if (this.StateChanged != null)
            {
                this.StateChanged(this, e);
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
			// The comparison uses the IsStartable property, which includes IsAvailable. While the
			// action is unavailable, setting true stores the flag and raises an event, yet the
			// property still reports false.
			if (this.IsStartable != isStartable)
			{
				this.isStartable = isStartable;
				OnIsStartableChanged(new EventArgs<bool>(this.isStartable));
			}
		}
	}


}
