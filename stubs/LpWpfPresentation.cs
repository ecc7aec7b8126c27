// Stand-in for the LpWpf presentation framework: the presentation base classes whose virtual
// methods the host calls on each control's presentation.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DALTAVO
{
    /// <summary>
    /// Why the host notifies a presentation.
    /// </summary>
    public enum Reason
    {
        PropertyChanged,
        ChildInserted
    }

    /// <summary>
    /// Presentation of one control.
    /// </summary>
    public class LpWpfControlPresentation
    {
        private LpWpfIControlProxy m_ControlProxy;
        private bool m_AllowTopLeftUpdates = true;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pControlProxy">The control proxy</param>
        public LpWpfControlPresentation(LpWpfIControlProxy pControlProxy)
        {
            m_ControlProxy = pControlProxy;
        }

        /// <summary>
        /// Returns the control proxy.
        /// </summary>
        public LpWpfIControlProxy ControlProxy { get { return m_ControlProxy; } }

        /// <summary>
        /// Returns the WPF control that shows the presentation.
        /// </summary>
        public virtual Control FrameworkControl { get { return null; } }

        /// <summary>
        /// Host's call when it initialises the presentation.
        /// </summary>
        public virtual void InitializeComponentPresentation()
        {
        }

        /// <summary>
        /// Host's call when it terminates the presentation.
        /// </summary>
        public virtual void UninitializeComponentPresentation()
        {
        }

        /// <summary>
        /// Host's call when it releases the presentation.
        /// </summary>
        public virtual void ReleaseComponentPresentation()
        {
        }

        /// <summary>
        /// Host's call after it has validated the control's size and position.
        /// </summary>
        public virtual void ValidateSizeAndPositionInfo()
        {
        }

        /// <summary>
        /// Host's call: sizes the control to the rectangle and places it at the rectangle's
        /// top-left on its Canvas, unless top-left updates are barred.
        /// </summary>
        /// <param name="rcLayout">The new rectangle.</param>
        public virtual void ManageLayout(Rect rcLayout)
        {
            Control pControl = FrameworkControl;
            if (pControl != null)
            {
                pControl.Width  = rcLayout.Width;
                pControl.Height = rcLayout.Height;
                if (m_AllowTopLeftUpdates)
                {
                    Canvas.SetLeft(pControl, rcLayout.Left);
                    Canvas.SetTop(pControl, rcLayout.Top);
                }
            }
        }

        /// <summary>
        /// Allows or bars ManageLayout from moving the control's top-left.
        /// </summary>
        public void AlterAllowTopLeftUpdates(bool bAllow)
        {
            m_AllowTopLeftUpdates = bAllow;
        }

        /// <summary>
        /// Host's call after a change to the control.
        /// </summary>
        public void NotifyChange(Reason fReason, int iPID, object pPart)
        {
            NotifyChangeHook(fReason, iPID, pPart);
        }

        /// <summary>
        /// Hook for the actual control subclasses to handle notify.
        /// </summary>
        protected virtual void NotifyChangeHook(Reason fReason, int iPID, object pPart)
        {
        }

        /// <summary>
        /// Host's call to change the element's background.
        /// </summary>
        public void UpdateElementBackgroundBrush(Brush pBorder, Brush pBackground, Brush pBackgroundContent,
                                                 Brush pBackgroundDCAImage, Brush pBackgroundDCAGradient)
        {
            UpdateElementBackgroundBrushHook(pBorder, pBackground, pBackgroundContent, pBackgroundDCAImage, pBackgroundDCAGradient);
        }

        /// <summary>
        /// Actual method to change element's background: the control's border and background.
        /// </summary>
        protected virtual void UpdateElementBackgroundBrushHook(Brush pBorder, Brush pBackground, Brush pBackgroundContent,
                                                                Brush pBackgroundDCAImage, Brush pBackgroundDCAGradient)
        {
            Control pControl = FrameworkControl;
            if (pControl != null)
            {
                pControl.BorderBrush = pBorder;
                pControl.Background  = pBackground;
            }
        }
    }

    /// <summary>
    /// Presentation of a control that holds child controls.
    /// </summary>
    public class LpWpfCompositePresentation : LpWpfControlPresentation
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pControlProxy">The control proxy</param>
        public LpWpfCompositePresentation(LpWpfICompositeProxy pControlProxy)
            : base(pControlProxy)
        {
        }

        /// <summary>
        /// Host's call to insert a child, then to notify this composite of it.
        /// </summary>
        /// <param name="pControl">The presentation for the control to insert.</param>
        public void InsertChild(LpWpfControlPresentation pControl)
        {
            ProcessInsertChildHook(pControl);
            NotifyChange(Reason.ChildInserted, 0, pControl);
        }

        /// <summary>
        /// Hook when inserting new children.
        /// </summary>
        /// <param name="pControl">The presentation for the control to insert.</param>
        public virtual void ProcessInsertChildHook(LpWpfControlPresentation pControl)
        {
        }
    }

    /// <summary>
    /// Presentation of a panel: a ContentControl holding the Canvas its children are placed on.
    /// </summary>
    public class LpWpfPanelPresentation : LpWpfCompositePresentation
    {
        private ContentControl m_Panel;
        private Canvas m_Canvas;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pControlProxy">The control proxy</param>
        public LpWpfPanelPresentation(LpWpfIPanelProxy pControlProxy)
            : base(pControlProxy)
        {
            m_Canvas = new Canvas();
            m_Panel  = new ContentControl();
            m_Panel.Content = m_Canvas;
        }

        /// <summary>
        /// Returns the content control.
        /// </summary>
        public override Control FrameworkControl { get { return m_Panel; } }

        /// <summary>
        /// Places the child's control on the panel's Canvas.
        /// </summary>
        /// <param name="pControl">The presentation for the control to insert.</param>
        public override void ProcessInsertChildHook(LpWpfControlPresentation pControl)
        {
            base.ProcessInsertChildHook(pControl);
            m_Canvas.Children.Add(pControl.FrameworkControl);
        }
    }
}
