using System;
using Microsoft.Practices.EnterpriseLibrary.PolicyInjection;

namespace Rendario.Applications.SAL.Infrastructure
{
    /// <summary>
    /// Helper class to implement two-stage instantiation of SAL components. Requires specification of a 
    /// class instance and an interface at construction.
    /// Daisy chains the PMI (policy injection) modules used for monitoring.
    /// </summary>
    public class SalProxyHelper<TClass, TInterface> where TClass : TInterface
    {
        private TClass instance;
        private TInterface proxy;

        public SalProxyHelper(TClass instance)
        {
            this.instance = instance;
            // Policy injection wraps the instance as TInterface. Calls are intercepted only when
            // they go through Proxy, not through ClassInstance.
            this.proxy = PolicyInjection.Wrap<TInterface>(this.instance);
        }

        /// <summary>
        /// Access to the instance that the proxy (SalProxyHelper) holds
        /// </summary>
        public TClass ClassInstance
        {
            get { return this.instance; }
        }

        /// <summary>
        /// Access to the proxy instance.
        /// </summary>
        public TInterface Proxy
        {
            get { return this.proxy; }
        }
    }

    /// <summary>
    /// Passes the exceptions of faulted tasks to the exception handling policy.
    /// </summary>
    public static class TaskException
    {
        /// <summary>
        /// Passes the exceptions of the task, if it faults, to the exception handling policy.
        /// </summary>
        public static void LogExceptions(this System.Threading.Tasks.Task task)
        {
			// OnlyOnFaulted means the continuation runs only for failed tasks. Cancelled tasks are
			// not handled.
			task.ContinueWith(t =>
			{
				if (t.Exception == null) return;

				// Flatten unwraps nested AggregateExceptions, so each leaf exception goes to the
				// policy separately.
				var aggrException = t.Exception.Flatten();
				// Each exception is handled under the "SalInterfaceExceptionPolicy" policy. Any
				// rethrow the policy recommends is ignored here.
				foreach (var exception in aggrException.InnerExceptions)
					Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionPolicy.HandleException(exception, EnterpriseLibraryDefinitions.SalInterfaceExceptionPolicy);
			},
			System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
