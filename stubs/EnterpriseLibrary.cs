// Stand-in for Microsoft Enterprise Library (Logging, Exception Handling, Policy Injection), which
// no package registry here serves: only the members that src/ calls, written from those calls.
// Log entries go to System.Diagnostics.Trace, so a trace listener sees them.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    /// <summary>
    /// Writes log entries to System.Diagnostics.Trace.
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// The category of an entry written without one.
        /// </summary>
        public const string DefaultCategory = "General";

        public static void Write(object message, IDictionary<string, object> properties)
        {
            Write(message, DefaultCategory, properties);
        }

        /// <summary>
        /// Writes one line: "category: message {key=value, ...}".
        /// </summary>
        public static void Write(object message, string category, IDictionary<string, object> properties)
        {
            string propertyText = properties == null
                ? string.Empty
                : string.Join(", ", properties.Select(p => p.Key + "=" + p.Value));
            Trace.WriteLine(string.Format("{0} {{{1}}}", message, propertyText), category);
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
    /// <summary>
    /// Handles exceptions by the named policy: each is formatted and logged under the policy's name.
    /// </summary>
    public static class ExceptionPolicy
    {
        public static void HandleException(Exception exception, string policyName)
        {
            StringWriter writer = new StringWriter();
            new TextExceptionFormatter(writer, exception).Format();
            Logger.Write(writer.ToString(), policyName, null);
        }
    }

    /// <summary>
    /// Writes a report of an exception, each part through its own virtual member.
    /// </summary>
    public class TextExceptionFormatter
    {
        public TextExceptionFormatter(TextWriter writer, Exception exception)
        {
            this.Writer = writer;
            this.Exception = exception;
        }

        public TextWriter Writer { get; }

        public Exception Exception { get; }

        public virtual void Format()
        {
            this.WriteDescription();
            this.WriteDateTime(DateTime.UtcNow);
            this.WriteException(this.Exception, null);
        }

        protected virtual void WriteDescription()
        {
            this.Writer.WriteLine("An exception of type '{0}' occurred and was caught.", this.Exception.GetType().FullName);
        }

        protected virtual void WriteDateTime(DateTime utcNow)
        {
            this.Writer.WriteLine("Time (UTC): {0:O}", utcNow);
        }

        /// <summary>
        /// Writes the exception's type, message and stack trace, then its inner exception.
        /// </summary>
        protected virtual void WriteException(Exception exceptionToFormat, Exception outerException)
        {
            if (outerException != null)
            {
                this.Writer.WriteLine("Inner exception:");
            }

            this.Writer.WriteLine("Type: {0}", exceptionToFormat.GetType().FullName);
            this.WriteMessage(exceptionToFormat.Message);
            this.Writer.WriteLine("Stack trace: {0}", exceptionToFormat.StackTrace);
            if (exceptionToFormat.InnerException != null)
            {
                this.WriteException(exceptionToFormat.InnerException, exceptionToFormat);
            }
        }

        protected virtual void WriteMessage(string message)
        {
            this.Writer.WriteLine("Message: {0}", message);
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.PolicyInjection
{
    /// <summary>
    /// Wraps objects in proxies that log each call.
    /// </summary>
    public static class PolicyInjection
    {
        /// <summary>
        /// A proxy of TInterface that logs each call, then passes it, its result or its exception
        /// through.
        /// </summary>
        public static TInterface Wrap<TInterface>(object instance)
        {
            return (TInterface)new LoggingProxy(typeof(TInterface), instance).GetTransparentProxy();
        }

        private class LoggingProxy : RealProxy
        {
            private readonly object target;

            public LoggingProxy(Type interfaceType, object target)
                : base(interfaceType)
            {
                this.target = target;
            }

            public override IMessage Invoke(IMessage message)
            {
                IMethodCallMessage call = (IMethodCallMessage)message;
                Logger.Write(string.Format("Call {0}.{1}", call.MethodBase.DeclaringType.Name, call.MethodName), null);
                try
                {
                    object result = call.MethodBase.Invoke(this.target, call.Args);
                    return new ReturnMessage(result, call.Args, call.ArgCount, call.LogicalCallContext, call);
                }
                catch (TargetInvocationException e)
                {
                    return new ReturnMessage(e.InnerException, call);
                }
            }
        }
    }
}
