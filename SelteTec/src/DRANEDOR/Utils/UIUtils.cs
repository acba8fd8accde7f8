using Xamarin.Forms;

namespace SelteTec.DRANEDOR.Utils
{
    public class UIUtils
    {
        /// <summary>
        /// A single star row and column make every child fill the same cell, so views added without
        /// row or column settings stack on top of each other.
        /// </summary>
        public static Grid SimpleGridForViewStacking()
        {
            Grid grid = new Grid();
            // Set up grid with single row that takes entire width of screen
            AddSimpleGridDefinitionsForViewStacking(grid);
            return grid;
        }

        public static void AddSimpleGridDefinitionsForViewStacking(Grid grid)
        {
            // Set up grid with single row that takes entire width of screen
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        }
    }
}
