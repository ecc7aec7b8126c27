// Stand-in for the LpWpf presentation framework: one item of a container's items source.
using System.Windows;

namespace DALTAVO
{
    /// <summary>
    /// An item that the host shows through a WPF element.
    /// </summary>
    public class LpWpfItem
    {
        private FrameworkElement m_FrameworkHandle;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pFrameworkHandle">The element that shows the item</param>
        public LpWpfItem(FrameworkElement pFrameworkHandle)
        {
            m_FrameworkHandle = pFrameworkHandle;
        }

        /// <summary>
        /// Returns the element that shows the item.
        /// </summary>
        public FrameworkElement FrameworkHandle { get { return m_FrameworkHandle; } }
    }
}
