/*
 * Keeps a two-way mapping between two value types, filling a forward and a reverse dictionary
 * together through Add, so either Convert overload can look its value up directly.
 */
using System;
using System.Collections.Generic;

namespace Rendario.Applications.SAL.Infrastructure
{
    public class EnumTranslator<TFrom, TTo> where TFrom : struct
                                           where TTo : struct 
    {
        protected Dictionary<TFrom, TTo> forwardLookup;
        protected Dictionary<TTo, TFrom> reverseLookup;

        public EnumTranslator()
        {
            forwardLookup = new Dictionary<TFrom, TTo>();
            reverseLookup = new Dictionary<TTo, TFrom>();
        }

        public virtual TTo Convert(TFrom value)
        {
            return forwardLookup[value];
        }

        public virtual TFrom Convert(TTo value)
        {
            return reverseLookup[value];
        }

        /// <summary>
        /// Mappings must be one-to-one: Dictionary.Add throws ArgumentException on a duplicate key
        /// in either direction, and Convert throws KeyNotFoundException for a value never added.
        /// </summary>
        public void Add(TFrom valueFrom, TTo valueTo)
        {
            forwardLookup.Add(valueFrom, valueTo);
            reverseLookup.Add(valueTo, valueFrom);
        }
    }
}
