/*
 * Wraps an object-model object as a control item for one quantity of type T whose target value is
 * kept locally rather than read from the object model. The target is stored in a field and checked
 * against the logical limits on every set through TargetValue, and ActualValue just reads it back.
 * SetTargetValue turns a plain double in T's unit into a T and goes through the same check. The
 * event accessors accept subscribers but keep none, so no change is ever reported.
 */
using System;

using Rendario.Applications.SAL;
using Rendario.Common.Quantities;
using Rendario.Common.Quantities.DimensionDescriptors;
using Rendario.Common;

namespace Rendario.Applications.SAL.Infrastructure
{
    public class ObjectModelControlItemFloat<T> : ObjectModelObject
        where T: Quantity, new()
    {
        /// <summary>
        /// One default T per closed generic type, shared by all instances; only its Unit is read,
        /// so every quantity built here is in the same unit as T.
        /// </summary>
        private static T cache = new T();
        private T targetValue;
        /// <summary>
        /// The first two constructors set this to 0..1 in T's unit; the third takes whatever limits
        /// are passed in.
        /// </summary>
        private Limits<T> logicalLimits;

        #region Constructor

		/// <summary>
		/// Constructor for virtual proxy
		/// </summary>
		public ObjectModelControlItemFloat(ISessionInformation sessionInfo, string objectName) 
			: base(sessionInfo, objectName)
		{
            // Assigned to the field directly, so the TargetValue limit check does not run here; 0
            // lies inside the default 0..1 range.
            this.targetValue = (T)(QuantityDimensionCache.QuantityFrom(cache.Unit, 0));
            this.logicalLimits = new Limits<T>((T)(QuantityDimensionCache.QuantityFrom(cache.Unit, 0)), (T)(QuantityDimensionCache.QuantityFrom(cache.Unit, 1)));
		}
		public ObjectModelControlItemFloat(object objectModelObject, string objectName)
			: base(objectModelObject, objectName)
		{
            this.targetValue = (T)(QuantityDimensionCache.QuantityFrom(cache.Unit, 0));
            this.logicalLimits = new Limits<T>((T)(QuantityDimensionCache.QuantityFrom(cache.Unit, 0)), (T)(QuantityDimensionCache.QuantityFrom(cache.Unit, 1)));
		}
		/// <summary>
        /// Constructor with an initial target value and logical limits.
        /// </summary>
        public ObjectModelControlItemFloat(ISessionInformation sessionInfo, string objectName,
                                            T initialTargetValue, Limits<T> limits)
            : base(sessionInfo, objectName)
        {
            // Stored without comparing the initial target against the given limits.
            this.targetValue = initialTargetValue;
            this.logicalLimits = limits;
        }

        #endregion
        #region new event stubs
        /// <summary>
        /// Each accessor discards the handler, so subscribing and unsubscribing do nothing and none
        /// of these events is ever raised.
        /// </summary>
        public event EventHandler<EventArgs<bool>> AbortableChanged
        {
            add { }
            remove { }
        }

        public event EventHandler<EventArgs<int>> Error
        {
            add { }
            remove { }
        }

        public event EventHandler Finished
        {
            add { }
            remove { }
        }

        public event EventHandler<EventArgs<T>> TargetValueChanged
        {
            add { }
            remove { }
        }

        public event EventHandler<EventArgs<bool>> ControllableChanged
        {
            add { }
            remove { }
        }

        public event EventHandler<EventArgs<T>> MeasuredValueChanged
        {
            add { }
            remove { }
        }

        public event EventHandler<EventArgs<T>> ActualValueChanged
        {
            add { }
            remove { }
        }

        public event EventHandler<EventArgs<Limits<T>>> LogicalLimitsChanged
        {
            add { }
            remove { }
        }
        #endregion

        #region IControlItemFloat<T> Members

        /// <summary>
        /// Sets the target value in T's unit through TargetValue, with its limit check; the call
        /// type is ignored.
        /// </summary>
        public void SetTargetValue(double value, CallType type)
        {
            // Example: with the default limits 0..1, a value of 0.5 is stored, while 1.5 makes the
            // TargetValue setter throw ArgumentOutOfRangeException and the old target stays.
            this.TargetValue = (T)(QuantityDimensionCache.QuantityFrom(cache.Unit, value));
        }

        public virtual T TargetValue
        {
            get 
            { 
                return this.targetValue; 
            }
            set
            {
                // Both bounds are inclusive: a value equal to Min or Max passes, using the
                // comparison operators of T.
                if (value < this.logicalLimits.Min || value > this.logicalLimits.Max)
                {
                    throw new ArgumentOutOfRangeException("value",
                        String.Format("value {0} not within logical limits (Min:{1} Max:{2})",
                        value, this.logicalLimits.Min, this.logicalLimits.Max));
                }
                // Only reached when the value is within the limits, so a rejected value never
                // replaces the stored target.
                this.targetValue = value;
            }
        }

        /// <summary>
        /// The sensitivity of the control loop - the smallest distinguishable change
        /// </summary>
        public virtual T Sensitivity
        {
            get 
            { 
                // Returns default(T), not a quantity built in T's unit as the other members are.
                return default(T); 
            }
        }

        public virtual bool IsControllable
        {
            get 
            { 
                // Always true here; a subclass can override it.
                return true; 
            }
        }

        /// <summary>
        /// the actual value, here the target value
        /// </summary>
        public virtual T ActualValue
        {
            get 
            { 
                // Goes through the virtual TargetValue getter, so an override of TargetValue also
                // changes what ActualValue returns.
                return this.TargetValue; 
            }
        }

        /// <summary>
        /// the valid limits of the value to set
        /// </summary>
        public virtual Limits<T> LogicalLimits
        {
            get 
            { 
                return this.logicalLimits; 
            }
        }

        #endregion
    }
}
