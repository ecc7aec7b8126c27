namespace DALTAVO
{
    /// <summary>
    /// Defines the custom methods that are available with an Xpress LpWpfUserTree
    /// </summary>
    public interface LpWpfIUserTreeProxy : LpWpfIUserDesignedProxy, LpWpfIPanelProxy, LpWpfICompositeProxy, LpWpfIControlProxy, LpWpfIComponentProxy
    {
    }
}
