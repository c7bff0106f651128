using System;
using Rendario.Common;
using SAL = Rendario.Applications.SAL;

namespace Rendario.Applications.SAL.Infrastructure
{
    /// <summary>
    /// implements an intern T Value member, if the value changes the owning proxy must call its SetValue,
    /// which raises ActualValueChanged.
    /// </summary>
    public class ActualValueDefault<T> : IsAvailableDefault, IActualValue<T> 
    {
        /// <summary>
        /// Read-only to consumers. Only SetValue on the owning proxy changes it.
        /// </summary>
        public virtual T ActualValue
        {
            get { 
                return this.actualValue; 
            }
        }

        #region event ValueChanged

        public event EventHandler<EventArgs<T>> ActualValueChanged;

        #endregion
        
        protected T actualValue = default(T);

        
        
        public ActualValueDefault()
        {
            // noop
        }

        /// <summary>
        /// object.Equals handles nulls for reference types, so null to null raises nothing and null
        /// to a value raises the event.
        /// </summary>
        public void SetValue(T internalValue)
        {
            // since internalValue is arbitrary type T
            if(!object.Equals(this.actualValue, internalValue))
            {
                this.actualValue = internalValue;
                if (null != this.ActualValueChanged)
                {
                    // The event carries the stored value, so a handler sees the same value that
                    // ActualValue returns.
                    this.ActualValueChanged(this, new EventArgs<T>(this.actualValue));
                }
            }
        }
    }

    /// <summary>
    /// the value member set method changes the internal value and raises ActualValueChanged
    /// if it differs from the last value.
    /// </summary>
    public class ActualValueWritableDefault<T> : IsAvailableDefault, IActualValue<T> where T : struct
    {
        /// <summary>
        /// T is a struct, so the comparison uses the boxed Equals and never meets null.
        /// </summary>
        public virtual T ActualValue
        {
            get { 
                return this.actualValue;
            }
            set
            {
                // Setting an equal value is a no-op and raises no event.
                if (!this.actualValue.Equals(value))
                {
                    this.actualValue = value;
                    EventHandler<EventArgs<T>> handler = this.ActualValueChanged;
                    if (handler != null)
                    {
                        handler(this, new EventArgs<T>(this.actualValue));
                    }
                }
            }
        }

        #region event ValueChanged

        public event EventHandler<EventArgs<T>> ActualValueChanged;
        

        #endregion
        
        protected T actualValue = default(T);
        
        public ActualValueWritableDefault()
        {
            // noop
        }
    }
}
