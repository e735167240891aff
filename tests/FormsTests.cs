/*
 * Puts the checkbox header cell, the window-centring helper and the wait-window close helper on
 * real forms. The header test takes pixel snapshots of the header before and after a click to show
 * that painting changed, and records the values raised by OnCheckBoxClicked in order.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace RepositoryManager.Utilities.Tests
{
    /// <summary>
    /// The Windows Forms parts, on forms shown under Xvfb.
    /// </summary>
    public class FormsTests
    {
        /// <summary>
        /// Takes the cell-relative clicks that Windows Forms hands a header cell; Mono's grid does
        /// not pass header clicks on to the cell itself.
        /// </summary>
        class ClickableHeaderCell : DatagridViewCheckBoxHeaderCell
        {
            /// <summary>
            /// Builds the click arguments for row -1, the header row, with the same offset inside
            /// the cell for both argument objects, then calls the protected handler directly.
            /// </summary>
            public void ClickAt(int x, int y)
            {
                OnMouseClick(new DataGridViewCellMouseEventArgs(ColumnIndex, -1, x, y, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)));
            }
        }

        [Fact]
        public void HeaderCheckBoxIsPaintedAndToggledByClicksOnIt()
        {
            // The form must be shown and its messages pumped before the header has a real
            // on-screen rectangle to measure and paint.
            using (Form form = new Form { ClientSize = new Size(300, 200) })
            {
                DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };
                ClickableHeaderCell cell = new ClickableHeaderCell();
                grid.Columns.Add(new DataGridViewCheckBoxColumn { HeaderCell = cell, Width = 100 });
                form.Controls.Add(grid);
                List<bool> lstRaised = new List<bool>();
                cell.OnCheckBoxClicked += bState => lstRaised.Add(bState);
                form.Show();
                Application.DoEvents();

                // Column 0 and row -1 give the header cell; false asks for the full rectangle, not
                // one cut to what is visible.
                Rectangle header = grid.GetCellDisplayRectangle(0, -1, false);
                List<int> lstUnchecked = Snapshot(grid, header);
                // A click in the centre lands on the checkbox, checks it and changes the painted
                // pixels.
                cell.ClickAt(header.Width / 2, header.Height / 2);
                Assert.True(cell.Selected);
                Assert.NotEqual(lstUnchecked, Snapshot(grid, header));
                // A click near the corner leaves the cell selected.
                cell.ClickAt(3, 3);
                Assert.True(cell.Selected);
                cell.Selected = false;
                // The values raised, in order: true from the centre click, then false.
                Assert.Equal(new[] { true, false }, lstRaised);
            }
        }

        /// <summary>
        /// The pixels that the control paints in an area.
        /// </summary>
        static List<int> Snapshot(Control control, Rectangle area)
        {
            // Draws the whole control into a bitmap at the origin, so the area's coordinates are
            // relative to the control; pixels are read column by column, and the order matters
            // when two snapshots are compared.
            List<int> lstPixels = new List<int>();
            using (Bitmap bitmap = new Bitmap(control.Width, control.Height))
            {
                control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
                for (int x = area.Left; x < area.Right; x++)
                {
                    for (int y = area.Top; y < area.Bottom; y++)
                    {
                        lstPixels.Add(bitmap.GetPixel(x, y).ToArgb());
                    }
                }
            }
            return lstPixels;
        }

        [Fact]
        public void ChildWindowIsCentredOverItsParent()
        {
            using (Form parent = new Form { Location = new Point(100, 50), Size = new Size(400, 300) })
            using (Form child = new Form { Size = new Size(200, 101) })
            {
                // The odd child height pins the expected top edge: the parent centre 50 + 150
                // minus 101 / 2 truncated to 50 gives 150, whereas 50 + (300 - 101) / 2 would give
                // 149; across, 100 + 200 - 100 gives 200.
                Utility.SetChildWindowPosition(parent, child);
                Assert.Equal(new Point(200, 150), child.Location);
            }
        }

        [Fact]
        public void CloseWaitWindowSetsTheResultAndCloses()
        {
            // A new shown form for each condition: true should end as OK, false as Cancel, and
            // both hidden.
            foreach (bool bCondition in new[] { true, false })
            {
                Form form = new Form();
                form.Show();
                Utility.CloseWaitWindow(form, bCondition);
                Assert.Equal(bCondition ? DialogResult.OK : DialogResult.Cancel, form.DialogResult);
                Assert.False(form.Visible);
            }
        }
    }
}
