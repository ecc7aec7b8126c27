// Stand-in for the LpWpf presentation framework: its glossy navigation button, here a plain Button.
using System.Windows;
using System.Windows.Controls;

namespace DALTAVO
{
    /// <summary>
    /// Navigation button.
    /// </summary>
    public class LpWpfButtonGloss : Button
    {
        /// <summary>
        /// Creates a centred grid with the first, previous, next and last buttons, one column each.
        /// </summary>
        public static void CreateButtonsGrid(ref Grid pGrid, ref LpWpfButtonGloss pFirst, ref LpWpfButtonGloss pPrev,
                                             ref LpWpfButtonGloss pNext, ref LpWpfButtonGloss pLast)
        {
            pGrid = new Grid();
            pGrid.HorizontalAlignment = HorizontalAlignment.Center;

            pFirst = AddButton(pGrid, "First");
            pPrev  = AddButton(pGrid, "Previous");
            pNext  = AddButton(pGrid, "Next");
            pLast  = AddButton(pGrid, "Last");
        }

        private static LpWpfButtonGloss AddButton(Grid pGrid, string pLabel)
        {
            LpWpfButtonGloss pButton = new LpWpfButtonGloss();
            pButton.Content = pLabel;
            pButton.Margin  = new Thickness(2);

            pGrid.ColumnDefinitions.Add(new ColumnDefinition());
            Grid.SetColumn(pButton, pGrid.Children.Count);
            pGrid.Children.Add(pButton);
            return pButton;
        }
    }
}
