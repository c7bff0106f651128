/*
 * Keeps a string parameter value in memory for an object-model object, guarded by a lock object
 * that constructors can replace. A write that changes the value raises ActualValueChanged after
 * the lock is released, and AccessibleChanged ignores its subscribers.
 */
using System;
using Rendario.Applications.SAL.OM;


namespace Rendario.Applications.SAL.Infrastructure
{
    public class ObjectModelParameterString : ObjectModelObject, IParameterString
    {
        public ObjectModelParameterString(ISessionInformation sessionInfo, string objectName)
            : base(sessionInfo, objectName)
        {
        }


        public ObjectModelParameterString(ISessionInformation sessionInfo, string objectName, object lockObject)
            : base(sessionInfo, objectName)
        {
            // Replaces the default lock, so several parameters can share one lock object handed in
            // by the caller.
            this.lockObject = lockObject;
        }

        public ObjectModelParameterString(ISessionInformation sessionInfo, string objectName, string initialActualValue)
            : base(sessionInfo, objectName)
        {
            this.actualValue = initialActualValue;
        }

        /// <summary>
        /// The int value starts as its text. The lockObject assigned afterwards replaces the
        /// default lock.
        /// </summary>
        public ObjectModelParameterString(ISessionInformation sessionInfo, string objectName, int initialActualValue, object lockObject)
            : this(sessionInfo, objectName, initialActualValue.ToString())
        {
            this.lockObject = lockObject;
        }

#region IParameterConfigValue Members

		#region implements IEvent<ValueChanged>

		public event EventHandler<EventArgs<string>> ActualValueChanged;

		#endregion
		#region implement IEvent<AccessibleChanged>

		/// <summary>
		/// Both accessors discard the handler, so this event is never raised.
		/// </summary>
		public event EventHandler<EventArgs<AccessType>> AccessibleChanged
		{
			add
			{
			}
			remove
			{
			}
		}
		#endregion

        #region Objects to be locked, don't use 'this'

        /// <summary>
        /// Starts as the empty string, so a first write of null counts as a change and raises the
        /// event.
        /// </summary>
        private string actualValue = "";
		/// <summary>
		/// bug - lock on 'this'
		/// http://msdn.microsoft.com/en-us/library/c5kehkcz%28v=vs.80%29.aspx
		/// </summary>
		protected object lockObject = new object();

        #endregion

		public virtual string ActualValue
		{
			get
			{
                lock (this.lockObject)
                {
                    return this.actualValue;
                }
            }
			set
			{
                // Carries the result of the comparison out of the lock, so the event can be raised
                // after it.
                bool valueChanged = false;

                lock (this.lockObject)
                {
                        // Being pedantic and checking for changed value
                        if (this.actualValue != value)
                        {
                            this.actualValue = value;

                            valueChanged = true;
                        }
                }

                // The handler runs without holding lockObject; another write can land between the
                // store and the call, so the value passed may already be replaced.
                EventHandler<EventArgs<string>> handler = this.ActualValueChanged;
                if (valueChanged && (handler != null))
                {
                    handler(this, new EventArgs<string>(value));
                }
            }
		}
		#endregion
    }
}
