// Stand-in for the LpWpf presentation framework: the proxy interfaces through which the host
// hands a presentation its control's properties and its container's items.
using System.Collections.Generic;

namespace DALTAVO
{
    /// <summary>
    /// Any component the host knows of.
    /// </summary>
    public interface LpWpfIComponentProxy
    {
        /// <summary>
        /// Returns the proxy of the composite that holds this component.
        /// </summary>
        LpWpfICompositeProxy GetContainerProxy();
    }

    /// <summary>
    /// A component shown as a control.
    /// </summary>
    public interface LpWpfIControlProxy : LpWpfIComponentProxy
    {
    }

    /// <summary>
    /// A control that holds items.
    /// </summary>
    public interface LpWpfICompositeProxy : LpWpfIControlProxy
    {
        /// <summary>
        /// Returns the items the composite holds.
        /// </summary>
        IEnumerable<LpWpfItem> GetItemsSource();
    }

    /// <summary>
    /// A composite shown as a panel.
    /// </summary>
    public interface LpWpfIPanelProxy : LpWpfICompositeProxy
    {
    }

    /// <summary>
    /// A panel whose presentation the designer supplies.
    /// </summary>
    public interface LpWpfIUserDesignedProxy : LpWpfIPanelProxy
    {
    }
}
