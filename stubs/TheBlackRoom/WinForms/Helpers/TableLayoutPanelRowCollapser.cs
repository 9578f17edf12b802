// Replacement for the author's helper library (TheBlackRoom.*): called members only.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TheBlackRoom.WinForms.Helpers.TableLayoutPanelHelpers
{
    /// <summary>
    /// Hides and shows percent-sized rows of a TableLayoutPanel, each holding one control. A
    /// hidden row gets no height and the shown rows share the panel by their percentages.
    /// </summary>
    public class TableLayoutPanelRowCollapser
    {
        private readonly TableLayoutPanel tableLayoutPanel;
        private readonly Dictionary<int, Control> controls = new Dictionary<int, Control>();
        private readonly Dictionary<int, float> heights = new Dictionary<int, float>();
        private readonly Dictionary<int, float> initialHeights = new Dictionary<int, float>();

        public event EventHandler RowsChanged;

        public TableLayoutPanelRowCollapser(TableLayoutPanel tableLayoutPanel)
        {
            this.tableLayoutPanel = tableLayoutPanel;
        }

        /// <summary>
        /// Registers the row of the control, at its current height, and returns the row index.
        /// </summary>
        public int AddCollapsibleRow(Control control)
        {
            int row = tableLayoutPanel.GetRow(control);
            var style = tableLayoutPanel.RowStyles[row];

            controls[row] = control;
            heights[row] = initialHeights[row] = style.SizeType == SizeType.Percent ? style.Height : 100f;
            return row;
        }

        public bool IsHidden(int row)
        {
            return tableLayoutPanel.RowStyles[row].SizeType == SizeType.Absolute;
        }

        public void HideRow(int row)
        {
            SetRow(row, false);
            RowsChanged?.Invoke(this, EventArgs.Empty);
        }

        public void ShowRow(int row)
        {
            SetRow(row, true);
            RowsChanged?.Invoke(this, EventArgs.Empty);
        }

        public void ToggleRow(int row)
        {
            SetRow(row, IsHidden(row));
            RowsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Shows the row and hides every other collapsible row.
        /// </summary>
        public void ShowOnlyRow(int row)
        {
            foreach (var other in controls.Keys)
                SetRow(other, other == row);
            RowsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The row's height in percent, also while it is hidden.
        /// </summary>
        public float GetHeight(int row)
        {
            return heights[row];
        }

        public void SetHeight(int row, int percent)
        {
            heights[row] = percent;
            if (!IsHidden(row))
                SetRow(row, true);
        }

        /// <summary>
        /// Gives every row back the height it had when it was added.
        /// </summary>
        public void ResetHeights()
        {
            foreach (var row in initialHeights.Keys)
                SetHeight(row, (int)initialHeights[row]);
        }

        private void SetRow(int row, bool visible)
        {
            tableLayoutPanel.SuspendLayout();
            var style = tableLayoutPanel.RowStyles[row];
            style.SizeType = visible ? SizeType.Percent : SizeType.Absolute;
            style.Height = visible ? heights[row] : 0;
            controls[row].Visible = visible;
            tableLayoutPanel.ResumeLayout(true);
        }
    }
}
