using System.Windows;
using System.Windows.Controls;

namespace DALTAVO
{
    /// <summary>
    /// LpWpfUserTreePresentation - helper class for USRTREE control presentations
    /// </summary>
    /// <title>LpWpfUserTreePresentation</title>
    /// <description>Using USRTREE, DALTAVO developers can define a tree control as a visual properties.
    /// </description>
    public class LpWpfUserTreePresentation : LpWpfPanelPresentation
    {
        #region Public Accessor Methods

        /// <summary>
        /// Returns the usertree control proxy.
        /// </summary>
        /// <returns>The usertree control proxy.</returns>
        protected LpWpfIUserTreeProxy UserTreeProxy{ get { return ControlProxy as LpWpfIUserTreeProxy; } }

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pControlProxy">The control proxy</param>
        public LpWpfUserTreePresentation(LpWpfIUserTreeProxy pControlProxy)
            : base(pControlProxy)
        {
        }

        /// <summary>
        /// Updates the tree control for display. (eg. invoking the control layout/arrangement.)
        /// </summary>
        public void UpdateUserTree()
        {
            FrameworkControl.UpdateLayout();
        }

        #region Notify implementation
        /// <summary>
        /// Hook for the actual control subclasses to handle notify.
        /// </summary>
        protected override void NotifyChangeHook(Reason fReason, int iPID, object pPart)
        {
            // The base handles the notification first, whatever the reason, property id or part.
            base.NotifyChangeHook(fReason, iPID, pPart);

            // The tree update then runs after every notification.
            UpdateUserTree();
        }
        #endregion
    }
}
