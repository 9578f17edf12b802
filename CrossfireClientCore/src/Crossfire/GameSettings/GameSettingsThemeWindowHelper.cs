/*
 * Owner-draw helpers for ListBox, TreeView and ListView that paint a themed selection and pick a
 * matching text colour from a GameSettingsThemeWindow, taking the event args of each control's
 * item, node or subitem draw event. Each control has a pair of methods: DrawThemedBackground
 * paints the background and GetThemedForegroundColour returns the colour for the text drawn over
 * it, and each pair uses the same test for when a selection is shown, so text and highlight agree.
 * SelectionStyle picks either a solid fill or one of three outline styles, and the outline pen's
 * width is the style's numeric enum value. A SelectionForegroundColour of Color.Transparent means
 * the theme sets no text colour, and the control's or item's own colour is kept.
 */
using Common.Drawing;
using Common.WinForms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Crossfire.GameSettings
{
    // These allegedly are extension methods.. but unfortunately
    // due to a ridiculous Microsoft Design Decision, they cannot
    // be grouped nicely with the classes that they extremsion.

    public static class GameSettingsThemeWindowHelper
    {
        /// <summary>
        /// Paints a ListBox item. Only a selected item in a focused list gets the theme highlight;
        /// a selected item without focus is painted in the list's plain BackColor, so the selection
        /// is hidden.
        /// </summary>
        public static void DrawThemedBackground(this GameSettingsThemeWindow theme, ListBox listBox, DrawItemEventArgs drawItemEventArgs)
        {
            if ((drawItemEventArgs.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                if ((drawItemEventArgs.State & DrawItemState.Focus) != DrawItemState.Focus)
                {
                    // Using the list's own colour rather than the default selection colour makes
                    // an unfocused selection look like any other item.
                    drawItemEventArgs.DrawBackground(listBox.BackColor);
                    return;
                }

                Rectangle bounds;

                // Any SelectionStyle value outside these four cases paints nothing for a focused
                // selected item.
                switch (theme.SelectionStyle)
                {
                    case GameSettingsThemeWindow.SelectionStyles.Fill:
                        drawItemEventArgs.DrawBackground(theme.SelectionBackgroundColour);
                        break;
                    case GameSettingsThemeWindow.SelectionStyles.ThinOutline:
                    case GameSettingsThemeWindow.SelectionStyles.Outline:
                    case GameSettingsThemeWindow.SelectionStyles.ThickOutline:
                        bounds = drawItemEventArgs.Bounds;
                        bounds.Shrink(0, 0, 1, 1);

                        // Casting the style to float turns the enum's value into the pen width;
                        // with PenAlignment.Inset the line is drawn inside the bounds, so wider
                        // outlines do not spill into neighbouring items.
                        using (Pen penSelection = new Pen(theme.SelectionBackgroundColour, (float)theme.SelectionStyle))
                        {
                            penSelection.Alignment = PenAlignment.Inset;
                            drawItemEventArgs.Graphics.DrawRectangle(penSelection, bounds);
                        }
                        break;
                }

                return;
            }

            // Unselected items get the default background from the event args.
            drawItemEventArgs.DrawBackground();
        }

        /// <summary>
        /// Returns the text colour that matches DrawThemedBackground for a ListBox: the event's
        /// default colour for unselected items, the list's ForeColor for a selection without focus
        /// or when the theme colour is Transparent, and the theme's selection colour otherwise.
        /// </summary>
        public static Color GetThemedForegroundColour(this GameSettingsThemeWindow theme, ListBox listBox, DrawItemEventArgs drawItemEventArgs)
        {
            var foreColor = drawItemEventArgs.ForeColor;
            if ((drawItemEventArgs.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                if ((drawItemEventArgs.State & DrawItemState.Focus) != DrawItemState.Focus)
                {
                    // The background of an unfocused selection is the list's BackColor, so the
                    // list's ForeColor keeps the text readable against it.
                    foreColor = listBox.ForeColor;
                }
                else if (theme.SelectionForegroundColour == Color.Transparent)
                {
                    foreColor = listBox.ForeColor;
                }
                else
                {
                    foreColor = theme.SelectionForegroundColour;
                }
            }

            return foreColor;
        }

        /// <summary>
        /// Paints a TreeView node; only selected nodes are painted here. A selected node without
        /// focus gets the tree's BackColor, and an unselected node gets no background from this
        /// method at all.
        /// </summary>
        public static void DrawThemedBackground(this GameSettingsThemeWindow theme, TreeView treeView, DrawTreeNodeEventArgs drawTreeNodeEventArgs)
        {
            if ((drawTreeNodeEventArgs.State & TreeNodeStates.Selected) == TreeNodeStates.Selected)
            {
                if ((drawTreeNodeEventArgs.State & TreeNodeStates.Focused) != TreeNodeStates.Focused)
                {
                    drawTreeNodeEventArgs.DrawBackground(treeView.BackColor);
                    return;
                }

                Rectangle bounds;

                switch (theme.SelectionStyle)
                {
                    case GameSettingsThemeWindow.SelectionStyles.Fill:
                        drawTreeNodeEventArgs.DrawBackground(theme.SelectionBackgroundColour);
                        break;
                    case GameSettingsThemeWindow.SelectionStyles.ThinOutline:
                    case GameSettingsThemeWindow.SelectionStyles.Outline:
                    case GameSettingsThemeWindow.SelectionStyles.ThickOutline:
                        bounds = drawTreeNodeEventArgs.Bounds;
                        bounds.Shrink(0, 0, 1, 1);

                        using (Pen penSelection = new Pen(theme.SelectionBackgroundColour, (float)theme.SelectionStyle))
                        {
                            penSelection.Alignment = PenAlignment.Inset;
                            drawTreeNodeEventArgs.Graphics.DrawRectangle(penSelection, bounds);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Chooses a node's text colour: the node's own ForeColor, or the tree's when the node has
        /// none. A selected node in a focused tree takes the theme's selection colour unless that
        /// colour is Transparent.
        /// </summary>
        public static Color GetThemedForegroundColour(this GameSettingsThemeWindow theme, TreeView treeView, DrawTreeNodeEventArgs drawTreeNodeEventArgs)
        {
            // If the node has no colour of its own then use the tree's foreground colour
            var foreColour = drawTreeNodeEventArgs.Node.ForeColor;

            if (foreColour.IsEmpty)
            {
                foreColour = treeView.ForeColor;
            }

            // Selected nodes take the theme text colour only while the tree has focus.
            if ((drawTreeNodeEventArgs.State & TreeNodeStates.Selected) == TreeNodeStates.Selected)
            {
                // An unfocused selection has no highlight from DrawThemedBackground, so the node
                // keeps its ordinary colour; the same fallback to the tree's colour applies.
                if (theme.SelectionForegroundColour == Color.Transparent || (drawTreeNodeEventArgs.State & TreeNodeStates.Focused) != TreeNodeStates.Focused)
                {
                    foreColour = drawTreeNodeEventArgs.Node.ForeColor;
                    if(foreColour.IsEmpty)
                    {
                        foreColour = treeView.ForeColor;
                    }
                }
                else
                {
                    foreColour = theme.SelectionForegroundColour;
                }
            }

            return foreColour;
        }

        /// <summary>
        /// Paints a whole ListView item. A selection is shown when the list has focus, is disabled,
        /// or has HideSelection turned off; otherwise the item is painted as unselected.
        /// </summary>
        public static void DrawThemedBackground(this GameSettingsThemeWindow theme, ListView listView, DrawListViewItemEventArgs drawListViewItemEventArgs)
        {
            // draw the background and selection
            var backColour = drawListViewItemEventArgs.Item.BackColor;

            if (drawListViewItemEventArgs.Item.Selected)
            {
                if (listView.Focused || !listView.Enabled || !listView.HideSelection)
                {
                    Rectangle bounds;

                    switch (theme.SelectionStyle)
                    {
                        case GameSettingsThemeWindow.SelectionStyles.Fill:
                            using (SolidBrush selectionBrush = new SolidBrush(theme.SelectionBackgroundColour))
                            {
                                drawListViewItemEventArgs.Graphics.FillRectangle(selectionBrush, drawListViewItemEventArgs.Bounds);
                            }
                            break;
                        case GameSettingsThemeWindow.SelectionStyles.ThinOutline:
                        case GameSettingsThemeWindow.SelectionStyles.Outline:
                        case GameSettingsThemeWindow.SelectionStyles.ThickOutline:
                            bounds = drawListViewItemEventArgs.Bounds;
                            bounds.Shrink(0, 0, 1, 1);

                            // With UseItemStyleForSubItems the item's BackColor fills the area
                            // inside the outline; otherwise the subitem draw handles each cell's
                            // own background.
                            if (drawListViewItemEventArgs.Item.UseItemStyleForSubItems)
                            {
                                using (SolidBrush backgroundBrush = new SolidBrush(backColour))
                                {
                                    drawListViewItemEventArgs.Graphics.FillRectangle(backgroundBrush, bounds);
                                }
                            }
                            using (Pen penSelection = new Pen(theme.SelectionBackgroundColour, (float)theme.SelectionStyle))
                            {
                                penSelection.Alignment = PenAlignment.Inset;
                                drawListViewItemEventArgs.Graphics.DrawRectangle(penSelection, bounds);
                            }
                            break;
                    }

                    return;
                }
            }

            // An unselected item or a hidden selection is filled only when subitems share the
            // item's style; otherwise nothing is painted here and the subitem method paints each
            // cell.
            if (drawListViewItemEventArgs.Item.UseItemStyleForSubItems)
            {
                using (SolidBrush backgroundBrush = new SolidBrush(backColour))
                {
                    drawListViewItemEventArgs.Graphics.FillRectangle(backgroundBrush, drawListViewItemEventArgs.Bounds);
                }
            }
        }

        /// <summary>
        /// Paints one ListView cell. Its background is the subitem's BackColor, or the item's when
        /// UseItemStyleForSubItems is set.
        /// </summary>
        public static void DrawThemedBackground(this GameSettingsThemeWindow theme, ListView listView, DrawListViewSubItemEventArgs drawListViewSubItemEventArgs)
        {
            // draw the background and selection
            var backColour = drawListViewSubItemEventArgs.SubItem.BackColor;
            if (drawListViewSubItemEventArgs.Item.UseItemStyleForSubItems)
            {
                backColour = drawListViewSubItemEventArgs.Item.BackColor;
            }

            if (drawListViewSubItemEventArgs.Item.Selected)
            {
                // Without FullRowSelect only the first column shows the selection, e.g. in a
                // three-column list only column 0 is highlighted and columns 1 and 2 are painted
                // as unselected.
                if ((listView.FullRowSelect) || (drawListViewSubItemEventArgs.ColumnIndex == 0))
                {
                    if (listView.Focused || !listView.Enabled || !listView.HideSelection)
                    {
                        Rectangle bounds;

                        switch (theme.SelectionStyle)
                        {
                            case GameSettingsThemeWindow.SelectionStyles.Fill:
                                using (SolidBrush selectionBrush = new SolidBrush(theme.SelectionBackgroundColour))
                                {
                                    drawListViewSubItemEventArgs.Graphics.FillRectangle(selectionBrush, drawListViewSubItemEventArgs.Bounds);
                                }
                                break;
                            case GameSettingsThemeWindow.SelectionStyles.ThinOutline:
                            case GameSettingsThemeWindow.SelectionStyles.Outline:
                            case GameSettingsThemeWindow.SelectionStyles.ThickOutline:
                                // Each cell gets its own outline, so with FullRowSelect and an
                                // outline style a row shows one rectangle per column rather than
                                // one around the row.
                                bounds = drawListViewSubItemEventArgs.Bounds;
                                bounds.Shrink(0, 0, 1, 1);
                                using (SolidBrush backgroundBrush = new SolidBrush(backColour))
                                {
                                    drawListViewSubItemEventArgs.Graphics.FillRectangle(backgroundBrush, bounds);
                                }
                                using (Pen penSelection = new Pen(theme.SelectionBackgroundColour, (float)theme.SelectionStyle))
                                {
                                    penSelection.Alignment = PenAlignment.Inset;
                                    drawListViewSubItemEventArgs.Graphics.DrawRectangle(penSelection, bounds);
                                }
                                break;
                        }

                        return;
                    }
                }
            }

            // Reached for unselected cells, cells outside the selected column and hidden
            // selections: each is filled with its background colour.
            using (SolidBrush backgroundBrush = new SolidBrush(backColour))
            {
                drawListViewSubItemEventArgs.Graphics.FillRectangle(backgroundBrush, drawListViewSubItemEventArgs.Bounds);
            }
        }

        /// <summary>
        /// Text colour for a ListView item, using the same visibility test as the item's
        /// DrawThemedBackground; a Transparent theme colour keeps the item's ForeColor.
        /// </summary>
        public static Color GetThemedForegroundColour(this GameSettingsThemeWindow theme, ListView listView, DrawListViewItemEventArgs drawListViewItemEventArgs)
        {
            var foreColor = drawListViewItemEventArgs.Item.ForeColor;

            if (drawListViewItemEventArgs.Item.Selected)
            {
                if (listView.Focused || !listView.Enabled || !listView.HideSelection)
                {
                    if (theme.SelectionForegroundColour == Color.Transparent)
                    {
                        return drawListViewItemEventArgs.Item.ForeColor;
                    }
                    return theme.SelectionForegroundColour;
                }
            }

            return foreColor;
        }

        /// <summary>
        /// Text colour for a ListView cell, using the same column and visibility tests as the
        /// cell's DrawThemedBackground. The colour comes from the parent item, not the subitem, in
        /// every case.
        /// </summary>
        public static Color GetThemedForegroundColour(this GameSettingsThemeWindow theme, ListView listView, DrawListViewSubItemEventArgs drawListViewSubItemEventArgs)
        {
            var foreColor = drawListViewSubItemEventArgs.Item.ForeColor;

            if (drawListViewSubItemEventArgs.Item.Selected)
            {
                if ((listView.FullRowSelect) || (drawListViewSubItemEventArgs.ColumnIndex == 0))
                {
                    if (listView.Focused || !listView.Enabled || !listView.HideSelection)
                    {
                        if (theme.SelectionForegroundColour == Color.Transparent)
                        {
                            return drawListViewSubItemEventArgs.Item.ForeColor;
                        }
                        return theme.SelectionForegroundColour;
                    }
                }
            }

            return foreColor;
        }
    }
}
