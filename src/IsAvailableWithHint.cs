using Rendario.Applications.SAL;
using Rendario.Common;

namespace Rendario.Applications.SAL.Infrastructure
{
    /// <summary>
    /// Implements the IIsAvailable interface by adding a IsAvailable member.
    /// </summary>
    public class IsAvailableWithHint : IsAvailableDefault, IHintable
    {

        #region IHintable Members

        /// <summary>
        /// Each instance owns its own Hint. Consumers observe changes through the IHint it exposes.
        /// </summary>
        private Hint hint = new Hint();

        /// <summary>
        /// Gets this hint object.
        /// </summary>
        /// <value>The hint object.</value>
        public IHint Hint
        {
            get { return this.hint; }
        }

        /// <summary>
        /// Sets the hint message for this sending control.
        /// </summary>
        /// <param name="message">The hint message.</param>
        public void SetHint(string message)
        {
            this.hint.SetHint(message);
        }
        #endregion
    }
}
