/*
 * Two generic parameter types hold a quantity value of type T with inclusive logical limits,
 * defaulting to zero and to the range zero to one in the unit of a default-constructed T. The
 * float and integer variants share identical logic: the ActualValue setter stores a value only
 * when it lies within LogicalLimits and throws otherwise. Every event has empty add and remove
 * accessors, so subscribed handlers are discarded and nothing is raised when the value changes.
 * The limits are fixed after construction, as no setter exists for them.
 */
using System;
using Rendario.Common.Quantities;
using Rendario.Common.Quantities.DimensionDescriptors;
using Rendario.Applications.SAL;

namespace Rendario.Applications.SAL.Infrastructure
{
    public class ObjectModelParameterFloat<T> : ObjectModelObject where T : Quantity, new()
    {
        /// <summary>
        /// Static fields of a generic type exist once per constructed T, so each quantity type
        /// builds one default instance solely to supply its Unit to the initializers below.
        /// </summary>
        private static T cache = new T();

        /// <summary>
        /// Field initializers run before the base constructor and before the four-argument
        /// constructor body, which then overwrites both values.
        /// </summary>
        protected T actualValue = (T)QuantityDimensionCache.QuantityFrom(cache.Unit, 0);
        private Limits<T> logicalLimits = new Limits<T>((T)QuantityDimensionCache.QuantityFrom(cache.Unit, 0), (T)QuantityDimensionCache.QuantityFrom(cache.Unit, 1));

        #region Interface members

        /// <summary>
        /// Subscribing succeeds but the handler is dropped by these empty accessors, so callers
        /// receive no notification; the same holds for every event in both classes.
        /// </summary>
        public event EventHandler<EventArgs<T>> ValueChanged
        {
            add { }
            remove { }
        }

        public event EventHandler<EventArgs<AccessType>> AccessibleChanged
        {
            add { }
            remove { }
        }

        #endregion


        #region Constructor
        public ObjectModelParameterFloat(ISessionInformation sessionInfo, string objectName)
            :
            base(sessionInfo, objectName)
        {
        }
        #endregion


        #region Interface implementations
        /// <summary>
        /// Create a new parameter object.
        /// </summary>
        /// <param name="sessionInfo">Session Info</param>
        /// <param name="objectName">Object Name</param>
        /// <param name="initialActualValue">Initial actual value.</param>
        /// <param name="limits">Limits</param>
        public ObjectModelParameterFloat(ISessionInformation sessionInfo, string objectName, T initialActualValue, Limits<T> limits) : base(sessionInfo, objectName)
        {
            // The initial value is stored directly, without the limits check that the ActualValue
            // setter applies.
            actualValue = initialActualValue;
            logicalLimits = limits;
        }

        /// <summary>
        /// Gets the actual value of the parameter.
        /// </summary>
        /// <value>Actual value</value>
        public virtual T ActualValue
        {
            get { return actualValue; }
            set
            {
                // Bounds are inclusive: with limits 0 to 1, a value of 1 is stored, while 1.5
                // throws ArgumentOutOfRangeException and keeps the previous value.
                if ((value < logicalLimits.Min) || (value > logicalLimits.Max))
                {
                    throw new ArgumentOutOfRangeException("value", string.Format("value {0} not within logical limits (Min:{1} Max:{2})", value, logicalLimits.Min, logicalLimits.Max));
                }
                else
                {
                    actualValue = value;
                }
            }
        }

        public event EventHandler<EventArgs<T>> ActualValueChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Returns the limits passed to the constructor or the default 0..1 limits; nothing in this
        /// class replaces them after construction.
        /// </summary>
        public Limits<T> LogicalLimits
        {
            get { return logicalLimits; }
        }

        public event EventHandler<EventArgs<Limits<T>>> LogicalLimitsChanged
        {
            add { }
            remove { }
        }

        #endregion
    }

    /// <summary>
    /// Same code as ObjectModelParameterFloat with its own per-T cache; the shown code does no
    /// rounding, so values are not restricted to whole numbers here.
    /// </summary>
    public class ObjectModelParameterInteger<T> : ObjectModelObject where T : Quantity, new()
    {
        private static T cache = new T();

        protected T actualValue = (T)QuantityDimensionCache.QuantityFrom(cache.Unit, 0);
        private Limits<T> logicalLimits = new Limits<T>((T)QuantityDimensionCache.QuantityFrom(cache.Unit, 0), (T)QuantityDimensionCache.QuantityFrom(cache.Unit, 1));

        #region Interface members

        public event EventHandler<EventArgs<T>> ValueChanged
        {
            add { }
            remove { }
        }

        public event EventHandler<EventArgs<AccessType>> AccessibleChanged
        {
            add { }
            remove { }
        }

        #endregion


        #region Constructor
        public ObjectModelParameterInteger(ISessionInformation sessionInfo, string objectName)
            :
            base(sessionInfo, objectName)
        {
        }
        #endregion


        #region Interface implementations
        /// <summary>
        /// Create a new Int parameter object.
        /// </summary>
        /// <param name="sessionInfo">Session Info</param>
        /// <param name="objectName">Object Name</param>
        /// <param name="initialActualValue">Initial actual value.</param>
        /// <param name="limits">Limits</param>
        public ObjectModelParameterInteger(ISessionInformation sessionInfo, string objectName, T initialActualValue, Limits<T> limits) : base(sessionInfo, objectName)
        {
            // As in the float variant, the initial value bypasses the limits check.
            actualValue = initialActualValue;
            logicalLimits = limits;
        }

        /// <summary>
        /// Gets the actual value of the parameter.
        /// </summary>
        /// <value>Actual value</value>
        public virtual T ActualValue
        {
            get { return actualValue; }
            set
            {
                // Same inclusive check as the float variant: a value equal to Min or Max is
                // accepted.
                if ((value < logicalLimits.Min) || (value > logicalLimits.Max))
                {
                    throw new ArgumentOutOfRangeException("value", string.Format("value {0} not within logical limits (Min:{1} Max:{2})", value, logicalLimits.Min, logicalLimits.Max));
                }
                else
                {
                    actualValue = value;
                }
            }
        }

        public event EventHandler<EventArgs<T>> ActualValueChanged
        {
            add { }
            remove { }
        }

        public Limits<T> LogicalLimits
        {
            get { return logicalLimits; }
        }

        public event EventHandler<EventArgs<Limits<T>>> LogicalLimitsChanged
        {
            add { }
            remove { }
        }

        #endregion
    }
}
