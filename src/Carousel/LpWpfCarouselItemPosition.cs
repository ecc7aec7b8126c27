/*
 * Value type holding one carousel item's placement: canvas left and top, stacking order, and the
 * rotation angle and scale used by path-line layouts.
 */
using System.Windows;
using System.Windows.Controls;

namespace DALTAVO.Carousel
{
    /// <summary>
    /// Summary description for LpWpfCarouselItemPosition.
    /// </summary>
    public struct LpWpfCarouselItemPosition
    {
        /// <summary>
        /// The default struct, made without this constructor, leaves every field at zero, including
        /// scale.
        /// </summary>
        public LpWpfCarouselItemPosition(double l, double t, int z, double a, double s)
        {
            m_Left = l;
            m_Top = t;
            m_ZIndex = z;
            m_Angle = a;
            m_Scale = s;
        }

        #region Public members

        //   Generic
        public double m_Left;
        public double m_Top;
        public int m_ZIndex;

        //   PathLine Specific
        public double m_Angle;
        public double m_Scale;
        #endregion
    }
}
