// Stand-in for the LpWpf presentation framework's 3D renderer: it takes a rotation about the Y
// axis and shows its content flat.
using System.Windows;
using System.Windows.Controls;

namespace DALTAVO
{
    /// <summary>
    /// Content control that the framework renders turned about its Y axis.
    /// </summary>
    public class LpWpf3DControl : ContentControl
    {
        /// <summary>
        /// The rotation about the Y axis, in degrees.
        /// </summary>
        public static readonly DependencyProperty RotationYProperty = DependencyProperty.Register("RotationY", typeof(double), typeof(LpWpf3DControl), new PropertyMetadata(0.0));
    }
}
