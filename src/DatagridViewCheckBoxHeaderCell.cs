using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace RepositoryManager.Utilities
{
    /// <summary>
    /// Custom checkbox header cell.
    /// checkbox at the center of the header cell
    /// </summary>
    public class DatagridViewCheckBoxHeaderCell: System.Windows.Forms.DataGridViewColumnHeaderCell
    {
            // stores the exact location of the checkbox.
            Point checkBoxLocation;
            // stores the exact size of the checkbox
            Size checkBoxSize;
            // flag indicating whether or not the checkbox is checked
            bool _checked = false;

            /// <summary>
            /// Top-left corner of the cell at the last paint, used to turn click coordinates
            /// (relative to the cell) into grid coordinates.
            /// </summary>
            Point _cellLocation = new Point();

            /// <summary>
            /// Recomputed from _checked on every paint, so assigning it elsewhere has no lasting
            /// effect.
            /// </summary>
            CheckBoxState _cbState =
                        CheckBoxState.UncheckedNormal;




            /// <summary>
            /// Raised with the new checked value whenever a click on the glyph or the Selected
            /// setter changes the state.
            /// </summary>
            public event CheckBoxClickedHandler OnCheckBoxClicked;
     #region Public methods
            /// <summary>
            /// Creates a checkboxcolumn
            /// </summary>
            public DatagridViewCheckBoxHeaderCell()
            {

            }



            /// <summary>
            /// redraws the headercell
            /// </summary>
            protected override void Paint(System.Drawing.Graphics graphics,
              System.Drawing.Rectangle clipBounds,
              System.Drawing.Rectangle cellBounds, int rowIndex,
              DataGridViewElementStates dataGridViewElementState, object value,
        object formattedValue, string errorText,
        DataGridViewCellStyle cellStyle,
        DataGridViewAdvancedBorderStyle advancedBorderStyle,
        DataGridViewPaintParts paintParts)
            {
                //Paint the base first
                base.Paint(graphics, clipBounds, cellBounds, rowIndex,
                      dataGridViewElementState, value, formattedValue,
                      errorText, cellStyle, advancedBorderStyle, paintParts);

                // find the current checkbox position and checkbox size here
                // this is done using Windows.Forms.CheckBoxRenderer object or
                // custom calculations
                Point p = new Point();
                // The glyph size is measured with the unchecked state; the checked glyph is drawn
                // at the same location.
                Size s = System.Windows.Forms.CheckBoxRenderer.GetGlyphSize(graphics, CheckBoxState.UncheckedNormal);

                Point location = cellBounds.Location;
                // Centres the glyph horizontally with integer division: a 100-wide cell and a
                // 13-wide glyph give X = left + 50 - 6 = left + 44.
                p.X = (location.X + ((cellBounds.Width / 2) - (s.Width / 2)));
                p.Y = (cellBounds.Location.Y + ((cellBounds.Height / 2) - (s.Height / 2)));


                // store these values to the checkbox.
                _cellLocation = cellBounds.Location;
                // Location and size are only known after a paint, so a click before the first
                // paint tests against an empty rectangle at the origin.
                checkBoxLocation = p;
                checkBoxSize = s;

                // Once you have the location and size, you can use the
                // CheckBoxRenderer class to draw the checkbox.
                if (_checked)
                {
                    // This branch and the next map the flag onto the renderer state; hot and
                    // pressed states are never used.
                    _cbState = CheckBoxState.CheckedNormal;
                }
                else
                {
                    _cbState = CheckBoxState.UncheckedNormal;
                }

                // Drawn after base.Paint so the glyph sits on top of the header background and
                // text.
                CheckBoxRenderer.DrawCheckBox
                    (graphics, this.checkBoxLocation, _cbState);

            }




            /// <summary>
            /// Handler for the mouse click. when the mouse is clicked on
            /// your custom header cell, This function is called.
            /// </summary>
            protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
            {
                // First check this is a valid click on the checkbox.
                //We can do this using the stored checkbox locations.
                Point clickedLocation = new Point( e.X + _cellLocation.X,  e.Y + _cellLocation.Y);

                // Both edges are inclusive, so a click one pixel past the glyph's width or height
                // still counts as a hit.
                if (clickedLocation.X >= checkBoxLocation.X && clickedLocation.X <= checkBoxLocation.X + checkBoxSize.Width
                   && clickedLocation.Y >= checkBoxLocation.Y && clickedLocation.Y <= checkBoxLocation.Y + checkBoxSize.Height)
                {
                    // Identify the new checkbox state
                    _checked = !_checked;

                    // If there are any attached event handlers, call them.
                    if (OnCheckBoxClicked != null)
                    {
                        // Broadcast the change
                        OnCheckBoxClicked(_checked);
                    }
                    this.DataGridView.InvalidateCell(this);
                }

                // The base handler runs for every click, whether or not it landed on the glyph.
                base.OnMouseClick(e);
            }
                #endregion


     #region properties
            /// <summary>
            /// Get or sets a value indicating whether selected or not.
            /// </summary>
            public override bool Selected
            {
                // Selected is reused to hold the check box state, not the header's selection.
                get { return _checked; }
                set
                {
                    // Setting the same value again still raises OnCheckBoxClicked, so subscribers
                    // must tolerate repeated notifications.
                    _checked =  value;

                    // If there are any attached event handlers, call them.
                    if (OnCheckBoxClicked != null)
                    {
                        // Broadcast the change
                        OnCheckBoxClicked(_checked);
                        // DataGridView is null until the cell belongs to a grid, so setting this
                        // with a handler attached before then throws.
                        this.DataGridView.InvalidateCell(this);
                    }
                }
            }
    #endregion
           
    }


}
