// Stand-in for the LpWpf presentation framework: the application helpers that presentations call.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DALTAVO
{
    /// <summary>
    /// Helpers of the host application.
    /// </summary>
    public static class LpWpfApplication
    {
        /// <summary>
        /// The name of the control assembly the host loads.
        /// </summary>
        public const string WpfCbvAssemblyName = "LpWpfCbv";

        /// <summary>
        /// Loads the resource dictionary compiled into an assembly and returns one of its styles.
        /// </summary>
        /// <param name="pAssemblyName">The assembly holding the dictionary</param>
        /// <param name="pXamlName">The dictionary's path within the assembly</param>
        /// <param name="pStyleKey">The key of the style</param>
        public static Style LoadTemplateStyle(string pAssemblyName, string pXamlName, string pStyleKey)
        {
            ResourceDictionary pDictionary = new ResourceDictionary();
            pDictionary.Source = new Uri("pack://application:,,,/" + pAssemblyName + ";component/" + pXamlName, UriKind.Absolute);
            return pDictionary[pStyleKey] as Style;
        }

        /// <summary>
        /// Renders an element into an image of the rectangle's size; null for no element or a
        /// rectangle under one pixel.
        /// </summary>
        public static Image ToImage(FrameworkElement pElement, Rect rcArea)
        {
            if (pElement == null || rcArea.Width < 1 || rcArea.Height < 1)
            {
                return null;
            }

            pElement.UpdateLayout();
            RenderTargetBitmap pBitmap = new RenderTargetBitmap((int)rcArea.Width, (int)rcArea.Height, 96, 96, PixelFormats.Pbgra32);
            pBitmap.Render(pElement);

            Image pImage  = new Image();
            pImage.Source = pBitmap;
            pImage.Width  = rcArea.Width;
            pImage.Height = rcArea.Height;
            return pImage;
        }

        /// <summary>
        /// True when the parent is the child or one of its visual ancestors.
        /// </summary>
        public static bool IsVisualParent(DependencyObject pParent, DependencyObject pChild)
        {
            if (pParent == null)
            {
                return false;
            }

            for (DependencyObject pCurrent = pChild; pCurrent != null; pCurrent = VisualTreeHelper.GetParent(pCurrent))
            {
                if (pCurrent == pParent)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
