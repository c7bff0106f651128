/*
 * Holds a two-component target, a Point of T, for an object-model control item, kept locally.
 * Field initializers set the target to (0,0) and the limits to (0,0)..(1,1) in T's unit, and only
 * the third constructor replaces them. The TargetValue setter checks each axis against the limits
 * on its own, and SetTargetValue builds the point and goes through that check. The event accessors
 * ignore subscribers, so no change is reported.
 */
using System;
using Rendario.Common.Quantities;
using Rendario.Common.Quantities.DimensionDescriptors;

namespace Rendario.Applications.SAL.Infrastructure
{
    public class ObjectModelControlItemFloatPair<T> : ObjectModelObject
        where T : Quantity, new()
    {
        /// <summary>
        /// One default T per closed generic type; only its Unit is used to build the zero and one
        /// values below.
        /// </summary>
        private static T cache = new T();
        /// <summary>
        /// Public, so code that writes this field directly skips the limit check in the TargetValue
        /// setter.
        /// </summary>
        public Point<T> targetValue = new Point<T>((T)(QuantityDimensionCache.QuantityFrom(cache.Unit, 0)),
                                                   (T)(QuantityDimensionCache.QuantityFrom(cache.Unit, 0)));
        /// <summary>
        /// The default box allows X and Y each from 0 to 1 in T's unit.
        /// </summary>
        private Limits<Point<T>> logicalLimits = new Limits<Point<T>>(
            new Point<T>((T)(QuantityDimensionCache.QuantityFrom(cache.Unit, 0)),
            (T)(QuantityDimensionCache.QuantityFrom(cache.Unit, 0))),
            new Point<T>((T)(QuantityDimensionCache.QuantityFrom(cache.Unit, 1)),
            (T)(QuantityDimensionCache.QuantityFrom(cache.Unit, 1))));

        /// <summary>
        /// Constructor for virtual proxy
        /// </summary>
        public ObjectModelControlItemFloatPair(ISessionInformation sessionInfo, string objectName, string firstName,
            string secondName)
            : base(sessionInfo, objectName)
        {
        }

        /// <summary>
        /// Constructor for virtual proxy
        /// </summary>
        public ObjectModelControlItemFloatPair(ISessionInformation sessionInfo, string objectName)
            : base(sessionInfo, objectName)
        {
        }

        /// <summary>
        /// Constructor with an initial target value and logical limits.
        /// </summary>
        public ObjectModelControlItemFloatPair(ISessionInformation sessionInfo, string objectName, Point<T> initialTargetValue, Limits<Point<T>> limits)
            : base(sessionInfo, objectName)
        {
            // Assigned directly, without checking the initial target against the given limits.
            this.targetValue = initialTargetValue;
            this.logicalLimits = limits;
        }

        #region new event stubs

        /// <summary>
        /// Each accessor discards the handler, so none of these events is ever raised.
        /// </summary>
        public event EventHandler<EventArgs<Point<T>>> TargetValueChanged
        {
            add { }
            remove { }
        }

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

        public event EventHandler<EventArgs<bool>> ControllableChanged
        {
            add { }
            remove { }
        }

        public event EventHandler<EventArgs<Point<T>>> MeasuredValueChanged
        {
            add { }
            remove { }
        }

        public event EventHandler<EventArgs<Limits<Point<T>>>> LogicalLimitsChanged
        {
            add { }
            remove { }
        }

        public event EventHandler<EventArgs<Point<T>>> ActualValueChanged
        {
            add { }
            remove { }
        }
        #endregion

        #region IControlItemFloatPair<T> Members

        /// <summary>
        /// Sets the target value through TargetValue, with its limit check; the call type is
        /// ignored.
        /// </summary>
        public void SetTargetValue(T firstValue, T secondValue, CallType type)
        {
            // Example: with the default limits, (0.5, 1) is accepted, while (0.5, 1.2) throws
            // because Y exceeds Max.Y, and the stored target is left unchanged.
            this.TargetValue = new Point<T>(firstValue, secondValue);
        }

        public virtual Point<T> TargetValue
        {
            get { return this.targetValue; }
            set
            {
                // The limits act as a box with inclusive bounds: each component is compared only
                // with the matching component of Min and Max.
                if ((value.X < this.logicalLimits.Min.X) ||
                    (value.Y < this.logicalLimits.Min.Y) ||
                    (value.X > this.logicalLimits.Max.X) ||
                    (value.Y > this.logicalLimits.Max.Y))
                {
                    throw new ArgumentOutOfRangeException("value", "Given point is out of range.");
                }
                this.targetValue = value;
            }
        }

        public virtual Point<T> Sensitivity
        {
            get 
            { 
                // Both components are default(T), not quantities built in T's unit.
                return new Point<T>(default(T), default(T)); 
            }
        }

        public virtual bool IsControllable
        {
            get 
            { 
                return true; 
            }
        }

        public virtual Point<T> ActualValue
        {
            // Reads the field rather than the virtual TargetValue property, so an override of
            // TargetValue does not change what ActualValue returns.
            get { return this.targetValue; }
        }

        public virtual Limits<Point<T>> LogicalLimits
        {
            get { return this.logicalLimits; }
        }

        #endregion
    }
}
