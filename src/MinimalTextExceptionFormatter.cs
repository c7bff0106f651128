using System;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace Rendario.Applications.SAL.Infrastructure
{
    /// <summary>
    /// Class for formatting exceptions into a log with minimal data.
    /// </summary>
    public class MinimalTextExceptionFormatter : TextExceptionFormatter
    {
        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="writer">TextWriter used for writing</param>
        /// <param name="exception">Exception to be written</param>
        public MinimalTextExceptionFormatter(TextWriter writer, Exception exception)
            : base(writer, exception)
        {
        }
        #endregion
        
        #region Methods

        /// <summary>
        /// Format this exception and write it to the instance's provided <see cref="TextWriter"/>.
        /// </summary>        
        public override void Format()
        {
            // Output is one line with the type and the message only; timestamp, stack trace, inner
            // exceptions and extra properties are all left out.
            this.WriteDescription();

            // The override below writes the message on the same line.
            this.WriteException(this.Exception, null);
        }

        /// <summary>
        /// Collect information for writing time information and write it to the stream.
        /// </summary>
        /// <param name="utcNow">Current time used for writing time information.</param>
        protected override void WriteDateTime(DateTime utcNow)
        {
            // Left empty so that no timestamp is written.
            return;
        }

        /// <summary>
        /// Collect information for writing an initial description of the exception 
        /// notification and write it to the stream.
        /// </summary>
        protected override void WriteDescription()
        {
            string description = string.Format("Exception occurred. Type='{0}'", Exception.GetType().FullName);
            this.Writer.Write(description);
        }

        /// <summary>
        /// Collect the exceptions information and write it to the stream.
        /// </summary>
        /// <param name="exceptionToFormat">Exception to format</param>
        /// <param name="outerException">Outer exception for context.</param>        
        protected override void WriteException(Exception exceptionToFormat, Exception outerException)
        {
            // Inner exceptions are not followed, so only the outermost message is written.
            if (exceptionToFormat == null)
            {
                throw new ArgumentNullException("exceptionToFormat");
            }

            WriteMessage(exceptionToFormat.Message);
        }

        /// <summary>
        /// Write the exceptions message to the log
        /// </summary>
        /// <param name="message">Message to log</param>
        protected override void WriteMessage(string message)
        {
            string messageToLog = string.Format(" Message='{0}'", message);
            this.Writer.Write(messageToLog);
        }
        #endregion
    }
}
