/*
 * Adds memory-table members to the float-pair control item: construction passes straight to the
 * base, Clear does nothing, and Persistance hands out a new object on each read.
 */
using System;
using Rendario.Applications.SAL;
using Rendario.Common.Quantities;


namespace Rendario.Applications.SAL.Infrastructure
{
    public class ObjectModelControlItemFloatPairMemoryTable<T> : ObjectModelControlItemFloatPair<T>
        where T : Quantity, new()
    {
        #region Constructors

        /// <summary>
        /// Constructor for virtual proxy
        /// </summary>
        public ObjectModelControlItemFloatPairMemoryTable(ISessionInformation sessionInfo, string objectName,
            string firstName, string secondName)
            : base(sessionInfo, objectName, firstName, secondName)
        {
        }

        #endregion Constructors

        public IMemoryTablePersistance Persistance
        {
            // A new ObjectModelMemoryTable with a null session and an empty name is built on every
            // get, so two reads return different instances.
            get { return new ObjectModelMemoryTable(null, String.Empty); }
        }

        #region Public methods

        public void Clear()
        {
        }

        #endregion
    }
}
