using System;
using Rendario.Common;


namespace Rendario.Applications.SAL.Infrastructure
{
    /// <summary>
    /// default behavior of an action. The caller of the constructor must provide a startNotification to execute
    /// </summary>
    public class ActionWithHint : ActionDefault, IHintable
    {
        #region Constructor(s)

        /// <summary>
        /// The base constructor already validates and initialises these fields. Repeating
        /// SetIsStartable(false) here sets the hint through the override.
        /// </summary>
        public ActionWithHint(Action startNotification)
            : base(startNotification)
        {
            if (null == startNotification)
            {
                throw new ArgumentNullException("startNotification must not be null");
            }

            this.state = ActionState.ActionAvailable;
            this.startNotification = startNotification;
            this.SetIsStartable(false);
        }



        public ActionWithHint(Action startNotification, string name)
            : this(startNotification)
        {
            this.name = name;
            // The first hint was set before the name was known.
            this.SetIsStartable(false);
        }

        #endregion

        #region Utility methods

        /// <summary>
        /// The hint is updated on every call, even when the startable state does not change,
        /// because base only raises the event on a change.
        /// </summary>
        public override void SetIsStartable(bool isStartable)
        {
            if (isStartable)
            {
                this.SetHint(String.Empty);
            }
            else
            {
                // Reports the current state in the hint, for example "Action 'Scan' is in
                // ActionAvailable mode.".
                this.SetHint(String.Format("Action '{0}' is in {1} mode.", this.name, this.state));
            }
            
            base.SetIsStartable(isStartable);
        }

        #endregion

        #region IAction Members

        private Hint hint = new Hint();
        /// <summary>
        ///     Gets this hint object.
        /// </summary>
        /// <value>The hint object.</value>
        public IHint Hint
        {
            get { return this.hint; }
        }

        /// <summary>
        ///     Sets the hint message for this sending control.
        /// </summary>
        /// <param name="message">The hint message.</param>
        public void SetHint(string message)
        {
            this.hint.SetHint(message);
        }
        #endregion
    }
}
