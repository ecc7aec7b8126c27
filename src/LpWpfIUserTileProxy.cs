namespace DALTAVO
{
    /// <summary>
    /// Defines the custom methods that are available with an Xpress LpWpfUserTile
    /// </summary>
    public interface LpWpfIUserTileProxy : LpWpfIUserDesignedProxy, LpWpfIPanelProxy, LpWpfICompositeProxy, LpWpfIControlProxy, LpWpfIComponentProxy
    {
    }
}
