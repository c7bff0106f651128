using System;
using Rendario.Applications.SAL;

namespace Rendario.Applications.SAL.Infrastructure
{
    /// <summary>
    /// Implementation of %Hint object. 
    /// </summary>
    /// <remarks>
    /// Encapsulates informationen display as hint on %UI level. Use SetHint method to set the hint text. Use %HintChanged event to register callbacks 
    /// handling changes of hint text.
    /// </remarks>
    public class Hint : IHint
    {
        /// <summary>
        /// Message returns an empty string until a hint is set.
        /// </summary>
        private string hint = string.Empty;

        public Hint(){}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="hint">Text given as hint.</param>
        public Hint(string hint)
        {
            this.hint = hint;
        }

        /// <summary>
        /// Ignores both arguments and leaves the hint empty.
        /// </summary>
        public Hint(ISessionInformation sessionInfo, string objectName)
        {
        }

        #region Implementation of IHint

        /// <summary>
        /// Returns the text given as hint.
        /// </summary>
        public string Message
        {
            get { return this.hint; }
        }

        /// <summary>
        /// Triggered, if the hint text is changed via its set method.
        /// </summary>
        public event EventHandler<EventArgs<string>> HintChanged; 

        /// <summary>
        /// The handler is copied to a local first so that a handler removed on another thread
        /// between the check and the call does not cause a null dereference.
        /// </summary>
        public void SetHint(string hint)
        {
            this.hint = hint;
            // The event fires on every call, even when the text has not changed.
            EventHandler<EventArgs<string>> handler = HintChanged;
            if (handler != null)
            {
                handler(this, new EventArgs<string>(hint));
            }
        }
        #endregion
    }
}
