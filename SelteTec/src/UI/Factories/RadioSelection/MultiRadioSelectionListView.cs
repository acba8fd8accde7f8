/*
 * Renders a vertical list of radio cells that allows up to SelectedItemsAllowed selections, or
 * exactly one when that value is one or less. DrawItems turns each MultiRadioSelectionListItem
 * into a MultiRadioSelectionCell, applies the items' initial IsSelected flags and wires every
 * cell's tap to OnItemSelected. The view keeps two lists, all cells and the currently selected
 * ones, and both the tap handler and UpdateCellEnabledStates read them to decide what to select,
 * unselect, dim or re-enable. Items must be set before DrawItems, and SelectedIDs reads the
 * selected list afterwards.
 */
using System;
using System.Collections.Generic;
using SelteTec.Constants;
using SelteTec.DRANEDOR.Utils;
using SelteTec.Styles;
using Xamarin.Forms;

/// <summary>
/// This class is used to render a list of radio selection cells, 
/// as well as properly handle the single selection nature of the control.
/// </summary>

namespace SelteTec.UI.Factories.RadioSelection
{   
    /// <summary>
    /// Radio cell that tracks its own selection flag and can be dimmed and disabled when a
    /// multi-select limit is reached.
    /// </summary>
    public class MultiRadioSelectionCell : RadioSelectionCell
    {        
        public bool IsSelected { get; set; }

        public MultiRadioSelectionCell()
        {            
        }

        /// <summary>
        /// Shows the selected look, then sets the flag that OnItemSelected and
        /// UpdateCellEnabledStates read.
        /// </summary>
        public void Select()
        {
            ShowSelected();
            IsSelected = true;
        }

        public void Unselect()
        {
            ShowSelectionReady();
            IsSelected = false;
        }

        /// <summary>
        /// Half opacity plus IsEnabled false marks a cell that cannot be picked because the limit
        /// is already met; Activate reverses both.
        /// </summary>
        public void Deactivate()
        {
            Opacity = 0.5;
            IsEnabled = false;
        }

        public void Activate()
        {
            Opacity = 1;
            IsEnabled = true;
        }

        /// <summary>
        /// Restores the unselected appearance with the light grey radio icon; Unselect relies on
        /// it.
        /// </summary>
        public void ShowSelectionReady()
        {
            ChangeAppearance(ImageFactory.RadioHexIconFileNameLightGrey(isLarge), Colors.textGrey, "light_grey", 1);
        }
    }

    public class MultiRadioSelectionListItem : RadioSelectionListItem
    {        
        public bool IsSelected { get; set; }

        public MultiRadioSelectionListItem()
        {            
        }
    }    

    public class MultiRadioSelectionListView : StackLayout
    {
        /// <summary>
        /// Every cell created by DrawItems, in item order; selectedCells holds the subset currently
        /// selected.
        /// </summary>
        IList<MultiRadioSelectionCell> cells;
        IList<MultiRadioSelectionCell> selectedCells;

        public IList<MultiRadioSelectionListItem> Items { get;  set; }
        public string ControlID { get; set; }
        /// <summary>
        /// Maximum number of selections; a value of one or less makes the list behave as single
        /// select.
        /// </summary>
        public int SelectedItemsAllowed { get; set; }

        public event EventHandler ItemSelected;
        
        public MultiRadioSelectionListView()
        {           
            Spacing = 0;
            Orientation = StackOrientation.Vertical;
            BackgroundColor = Colors.white;

            cells = new List<MultiRadioSelectionCell>();
            selectedCells = new List<MultiRadioSelectionCell>();
        }

        /// <summary>
        /// Adds a divider above the first cell and after each cell, so three items give three cells
        /// and four dividers.
        /// </summary>
        public void DrawItems()
        {
            if (Items == null)
            {
                throw new Exception("Need to add items first");
            }

            Children.Add(CellFactory.CellDivider(false));

            foreach (MultiRadioSelectionListItem item in Items)
            {
                MultiRadioSelectionCell currentCell = new MultiRadioSelectionCell();
                currentCell.SetTitleAndID(item.Title, item.ID, true, item.IconImagePrefix, item.DetailText, false);
                currentCell.SetOnTappedCallback(OnItemSelected);
                cells.Add(currentCell);
                Children.Add(currentCell);
                Children.Add(CellFactory.CellDivider(false));

                // Preselects flagged items in order until the limit is met, treating a limit below
                // one as one; with a limit of 2 and three flagged items, only the first two start
                // selected.
                if (item.IsSelected && selectedCells.Count < Math.Max(1, SelectedItemsAllowed))
                {
                    currentCell.Select();
                    selectedCells.Add(currentCell);
                }                               
            }

            // Dims unselected cells straight away if the preselection already fills the limit.
            UpdateCellEnabledStates();
        }

        void OnItemSelected(object sender, EventArgs args)
        {
            var selectedCell = sender as MultiRadioSelectionCell;
           
            // Tapping a selected cell: in single select it stays selected and no event fires; in
            // multi select it toggles off.
            if (selectedCell.IsSelected)
            {
                // Return if only one selection is allowed, otherwise unselect it
                if (SelectedItemsAllowed <= 1)
                {
                    return;
                }

                selectedCell.Unselect();

                // Remove it from the list of selected cells
                selectedCells.Remove(selectedCell);
            }
            else
            {
                // If single select, unselect the other cell
                if (SelectedItemsAllowed <= 1)
                {
                    // Clearing every cell and the list before selecting the tapped one keeps at
                    // most one selection in single select.
                    foreach (MultiRadioSelectionCell cell in cells)
                    {
                        cell.Unselect();
                    }
                    selectedCells.Clear();
                }
                

                selectedCell.Select();

                // Add it to the selected cells
                selectedCells.Add(selectedCell);
                
            }

            // Update the cells to make sure we're not over-selecting
            UpdateCellEnabledStates();

            // Raised after every change of selection, with null event arguments; listeners can
            // read SelectedIDs.
            if (ItemSelected != null)
            {
                ItemSelected(this, null);
            }
        }

        /// <summary>
        /// Only applies in multi select. With a limit of 3 and three cells selected, every
        /// unselected cell is deactivated; unselecting one drops the count to 2 and reactivates
        /// them all. Selected cells are left untouched.
        /// </summary>
        void UpdateCellEnabledStates()
        {
            if (SelectedItemsAllowed <= 1)
            {
                return;
            }

            bool areAllCellsSelected = selectedCells.Count >= SelectedItemsAllowed;
            
            foreach (var cell in cells)
            {
                if (cell.IsSelected == false)
                {
                    if(areAllCellsSelected)
                    {
                        cell.Deactivate();
                    }
                    else
                    {
                        cell.Activate();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the ItemID of each selected cell, in the order the cells were selected.
        /// </summary>
        public IList<int> SelectedIDs()
        {
            IList<int> ret = new List<int>();

            foreach(var cell in selectedCells)
            {   
                if (cell.IsSelected)
                {
                    ret.Add(cell.ItemID);                    
                }
            }            

            return ret;
        }
    }
}
