using System.Collections.Generic;
using System.Diagnostics;
using Xunit;

// The log goes to the process-wide trace listeners, so tests that read it run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Rendario.Applications.SAL.Infrastructure.Tests
{
    /// <summary>
    /// Collects the lines written to System.Diagnostics.Trace while it is open.
    /// </summary>
    internal sealed class LogCapture : TraceListener
    {
        private readonly List<string> lines = new List<string>();

        public LogCapture()
        {
            Trace.Listeners.Add(this);
        }

        public string[] Lines
        {
            get { lock (this.lines) { return this.lines.ToArray(); } }
        }

        public override void Write(string message)
        {
            lock (this.lines)
            {
                this.lines.Add(message);
            }
        }

        public override void WriteLine(string message)
        {
            this.Write(message);
        }

        protected override void Dispose(bool disposing)
        {
            Trace.Listeners.Remove(this);
            base.Dispose(disposing);
        }
    }
}
