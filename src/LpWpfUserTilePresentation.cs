using System.Windows;
using System.Windows.Controls;

namespace DALTAVO
{
    /// <summary>
    /// LpWpfUserTilePresentation - helper class for USRTILE control presentations
    /// </summary>
    /// <title>LpWpfUserTilePresentation</title>
    /// <description>Using USRTILE, DALTAVO developers can place child controls side-by-side on a page and let the size
    /// of physical display automatically adjust their positions and sizes.</description>
    public class LpWpfUserTilePresentation : LpWpfPanelPresentation
    {
        #region Public Accessor Methods

        /// <summary>
        /// Returns the usertile control proxy.
        /// </summary>
        /// <returns>The usertile control proxy.</returns>
        protected LpWpfIUserTileProxy UserTileProxy{ get { return ControlProxy as LpWpfIUserTileProxy; } }

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pControlProxy">The control proxy</param>
        public LpWpfUserTilePresentation(LpWpfIUserTileProxy pControlProxy)
            : base(pControlProxy)
        {
        }

        /// <summary>
        /// Updates the tile control for display. (eg. invoking the control layout/arrangement.)
        /// </summary>
        public void UpdateTile()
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

            // The tile update then runs after every notification.
            UpdateTile();
        }
        #endregion
    }
}
