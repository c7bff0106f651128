using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Rendario.Applications.SAL.Infrastructure
{
    /// <summary>
    /// A virtual proxy to an object of the object model:
    /// MTA threads share one object, each STA thread gets its own.
    /// </summary>
    public abstract class ObjectModelObject
    {
        #region Member Variables

        /// <summary>
        /// sessionInfo is never filled from the object-based constructor, which hands in the
        /// object model object instead of a lazy lookup.
        /// </summary>
        private readonly string objectName;
        private readonly ISessionInformation sessionInfo;

        private object objectModelObject;

        /// <summary>
        /// object model objects per STA thread
        /// </summary>
        private readonly IDictionary<object, object> threadOMObjectMap = new Dictionary<object, object>();
        private readonly object threadMapLock = new object();
        private readonly object objectModelLock = new object();

        #endregion

        protected bool isAvailable = true;

        #region Constructor

        // The ctor must not call the object model
        protected ObjectModelObject(ISessionInformation sessionInfo, string objectName)
        {
            this.sessionInfo = sessionInfo;
            this.objectName = objectName;
        }

		/// <summary>
		/// The object argument is stored, so OMObject returns it on MTA threads without a lookup.
		/// </summary>
		protected ObjectModelObject(object objectModelObject, string objectName)
		{
			this.objectModelObject = objectModelObject;
			this.objectName = objectName;
		}

        #endregion

        #region Property methods

        #region Implementation of IIsAvailable

        public virtual bool IsAvailable
        {
            get { 
                return this.isAvailable; 
            }
        }
        #endregion

        /// <summary>
        /// MTA threads share one lazily created object, while each STA thread gets its own through
        /// the thread map.
        /// </summary>
        protected object OMObject
        {
            get
            {
                Thread currentThread = Thread.CurrentThread;

                if(currentThread.GetApartmentState() == ApartmentState.MTA)
                {
                    // Double-checked locking means only one thread creates the shared object. If
                    // the lookup returns null, every read retries the lookup.
                    if (null == objectModelObject)
                    {
                        lock (objectModelLock)
                        {
                            if (null == objectModelObject)
                            {
                                objectModelObject = this.GetObjectFromObjectModel();
                            }
                        }
                    }
                    return objectModelObject;
                }

                return this.GetObjectForSTAThread(currentThread);
            }
        }

        /// <summary>
        /// All access to the map is under threadMapLock, so creation per STA thread happens at most
        /// once while the result is non-null.
        /// </summary>
        private object GetObjectForSTAThread(Thread thread)
        {
            lock (this.threadMapLock)
            {
                // If the map grows this large then do some clean up 
                // to remove any defunct entries. We only do this if 
                // we have to for performance reasons
                if (this.threadOMObjectMap.Count > 5)
                {
                    // Iterates over a copy, because removing from the dictionary while enumerating
                    // it would throw.
                    foreach (object key in new Dictionary<object, object>(threadOMObjectMap).Keys)
                    {
                        var threadObject = key as Thread;
                        if(threadObject == null || !threadObject.IsAlive)
                        {
                            this.threadOMObjectMap.Remove(key);
                        }
                    }
                }

                if (!this.threadOMObjectMap.ContainsKey(thread))
                {
                    // The lookup runs inside the lock, so a slow lookup blocks other STA threads
                    // of this object.
                    this.threadOMObjectMap[thread] = this.GetObjectFromObjectModel();
                }

                return this.threadOMObjectMap[thread];
            }
        }

        #endregion

        protected string ObjectName
        {
            get { return this.objectName; }
        }

        #region log helpers

        protected void LogObjectModelMethodCall(string methodName, string logParametersMessage)
        {
            string logMessage = String.Format("ObjectModel call: {0}.{1}({2})", this.objectName, methodName,
                                              logParametersMessage);
            // Written under the "MethodInvocation" category, so the logging configuration routes
            // it separately from the lookup log.
            Logger.Write(logMessage, LoggingDefinitions.Categories.MethodInvocation, LoggingDefinitions.GetSalOriginator());
        }


        protected void LogObjectModelMethodCall(string methodName)
        {
            LogObjectModelMethodCall(methodName, "");
        }

        protected void LogObjectModelPropertyGet(string propertyName, string valueMsg)
        {
            string logMessage = String.Format("ObjectModel call: {0}.{1} get:{2}", 
                this.objectName, propertyName, valueMsg);
            Logger.Write(logMessage, LoggingDefinitions.Categories.MethodInvocation, LoggingDefinitions.GetSalOriginator());
        }

        protected void LogObjectModelPropertySet(string propertyName, string valueMsg)
        {
            string logMessage = String.Format("ObjectModel call: {0}.{1} = {2}",
                this.objectName, propertyName, valueMsg);
            Logger.Write(logMessage, LoggingDefinitions.Categories.MethodInvocation, LoggingDefinitions.GetSalOriginator());
        }

        #endregion

        /// <summary>
        /// Logs each lookup and returns null, so OMObject is null unless an object was handed in.
        /// The MTA branch then repeats the lookup on every access.
        /// </summary>
        private object GetObjectFromObjectModel()
        {
            string logMessage = String.Format("Object model get object '{0}'", this.objectName);
            Logger.Write(logMessage, LoggingDefinitions.GetSalOriginator());
            return null;
        }
    }
}
