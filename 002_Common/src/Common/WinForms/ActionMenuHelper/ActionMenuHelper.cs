using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TheBlackRoom.System.Extensions;

namespace Common.WinForms.ActionMenuHelper
{
    /// <summary>
    /// Builds a context menu of actions on the selected item of a control and runs them from mouse
    /// and modifier shortcuts.
    /// </summary>
    public abstract class ActionMenuHelper<T> where T : class
    {
        public ContextMenuStrip ActionMenu { get; private set; }
        /// <summary>
        /// This combination opens the menu instead of running an action.
        /// </summary>
        public ActionShortcuts ContextMenuShortcut { get; set; } = ActionShortcuts.RightMouseClick;

        /// <summary>
        /// The action ID is the item's index in the menu, so separators also take up IDs.
        /// </summary>
        public int GetActionID(ActionShortcuts shortcut)
        {
            if (shortcut == ActionShortcuts.None)
            {
                return -1;
            }
            if (ActionMenu == null)
            {
                return -1;
            }
            // Returns the first item whose shortcut matches, or -1 when none does.
            return ActionMenu.Items
                .OfType<ToolStripItem>()
                .ToList()
                .FindIndex(x => x.Tag != null && (ActionShortcuts)x.Tag == shortcut);
        }

        public bool SetShortcut(int actionID, ActionShortcuts shortcut)
        {
            if (ActionMenu == null || actionID < 0 || actionID >= ActionMenu.Items.Count)
            {
                return false;
            }

            // Separators carry no Tag, so they are rejected as actions.
            if (!(ActionMenu.Items[actionID] is ToolStripMenuItem item) || item.Tag == null)
            {
                return false;
            }
            // A shortcut already assigned to another item is not cleared, and lookups return the
            // lower index.
            item.Tag = shortcut;

            if (shortcut == ActionShortcuts.None)
            {
                item.ShortcutKeyDisplayString = string.Empty;
            }
            else
            {
                item.ShortcutKeyDisplayString = $"[{ shortcut.GetDescription() }]";
            }
            return true;
        }

        public bool PerformAction(int actionID)
        {
            if (ActionMenu == null || actionID < 0 || actionID >= ActionMenu.Items.Count)
            {
                return false;
            }

            if (!(ActionMenu.Items[actionID] is ToolStripMenuItem item) || item.Tag == null)
            {
                return false;
            }

            item.PerformClick();
            return true;
        }

        public bool SetVisibility(int actionID, bool visible)
        {
            if (ActionMenu == null || actionID < 0 || actionID >= ActionMenu.Items.Count)
            {
                return false;
            }

            if (!(ActionMenu.Items[actionID] is ToolStripMenuItem item))
            {
                return false;
            }

            item.Visible = visible;
            return true;
        }

        public bool SetEnabled(int actionID, bool enabled)
        {
            if (ActionMenu == null || actionID < 0 || actionID >= ActionMenu.Items.Count)
            {
                return false;
            }

            if (!(ActionMenu.Items[actionID] is ToolStripMenuItem item))
            {
                return false;
            }

            item.Enabled = enabled;
            return true;
        }

        public bool SetTooltip(int actionID, string tooltip)
        {
            if (ActionMenu == null || actionID < 0 || actionID >= ActionMenu.Items.Count)
            {
                return false;
            }

            if (!(ActionMenu.Items[actionID] is ToolStripMenuItem item))
            {
                return false;
            }

            item.ToolTipText = tooltip;
            return true;
        }

        public bool PerformAction(ActionShortcuts shortcut, Point? location = null)
        {
            if (shortcut == ActionShortcuts.None)
            {
                return false;
            }
            if (ActionMenu == null)
            {
                return false;
            }
            // Showing the menu takes priority over any action bound to the same combination.
            if (shortcut == ContextMenuShortcut)
            {
                if (location.HasValue)
                {
                    ActionMenu.Show(location.Value);
                }
                else
                {
                    ActionMenu.Show(Control.MousePosition);
                }
                // The Opening handler may still cancel the menu when nothing is selected.
                return true; // Assume the menu was displayed successfully
            }
            return PerformAction(GetActionID(shortcut));
        }

        public int AddAction(string text, Image image, Action<T> action, ActionShortcuts shortcut = ActionShortcuts.None)
        {
            var menuItem = new ToolStripMenuItem()
            {
                Text = text,
                Image = image,
                Tag = shortcut
            };
            if (shortcut != ActionShortcuts.None)
            {
                menuItem.ShortcutKeyDisplayString = $"[{ shortcut.GetDescription() }]";
            }
            menuItem.Click += (sender, e) =>
            {
                // The action never runs without exactly one selected item, as each subclass
                // defines selection.
                if (IsItemSelected)
                {
                    action(SelectedItem);
                }
            };

            if (ActionMenu == null)
            {
                ActionMenu = new ContextMenuStrip();
                // Subscribed only once, when the menu is first created by whichever overload runs
                // first.
                ActionMenu.Opening += (s, e) => { e.Cancel = !IsItemSelected; };
            }
            ActionMenu.Items.Add(menuItem);
            ActionMenu.PerformLayout();

            // The returned ID stays valid only as long as no item is inserted or removed before
            // it.
            return ActionMenu.Items.Count - 1;
        }

        public int AddAction<U>(string text, Image image, Action<U> action, ActionShortcuts shortcut = ActionShortcuts.None, string property = "Tag") where U : class
        {
            var menuItem = new ToolStripMenuItem()
            {
                Text = text,
                Image = image,
                Tag = shortcut
            };
            if (shortcut != ActionShortcuts.None)
            {
                menuItem.ShortcutKeyDisplayString = $"[{ shortcut.GetDescription() }]";
            }
            menuItem.Click += (sender, e) =>
            {
                if (IsItemSelected)
                {
                    var item = SelectedItem;
                    // Reads the named property of the selected item by reflection; a missing
                    // property or a type mismatch passes null to the action.
                    var obj = item.GetType().GetProperty(property)?.GetValue(item);
                    action(obj as U);
                }
            };

            if (ActionMenu == null)
            {
                ActionMenu = new ContextMenuStrip();
                ActionMenu.Opening += (s, e) => { e.Cancel = !IsItemSelected; };
            }
            ActionMenu.Items.Add(menuItem);
            ActionMenu.PerformLayout();

            return ActionMenu.Items.Count - 1;
        }

        public void AddSeparator()
        {
            // This throws if no action has been added yet, because the menu is created lazily.
            ActionMenu.Items.Add(new ToolStripSeparator());
        }

        protected abstract bool IsItemSelected { get; }
        protected abstract T SelectedItem { get; }

        /// <summary>
        /// Combines the current modifier keys, the mouse buttons and a double-click flag; Ctrl and
        /// a right click give FlagControlKey | RightMouseClick.
        /// </summary>
        public static ActionShortcuts BuildShortcut(MouseEventArgs e, bool mouseDoubleClick)
        {
            var shortcut = GetModifierKeys() | GetMouseButtons(e);
            if (mouseDoubleClick)
            {
                shortcut |= ActionShortcuts.FlagMouseDoubleClick;
            }
            return shortcut;
        }

        public static ActionShortcuts GetModifierKeys()
        {
            var shortcut = ActionShortcuts.None;
            
            if (Control.ModifierKeys.HasFlag(Keys.Shift))
            {
                shortcut |= ActionShortcuts.FlagShiftKey;
            }
            
            if (Control.ModifierKeys.HasFlag(Keys.Control))
            {
                shortcut |= ActionShortcuts.FlagControlKey;
            }
            
            if (Control.ModifierKeys.HasFlag(Keys.Alt))
            {
                shortcut |= ActionShortcuts.FlagAltKey;
            }
            
            return shortcut;
        }

        public static ActionShortcuts GetMouseButtons(MouseEventArgs e)
        {
            var shortcut = ActionShortcuts.None;
            
            if (e.Button.HasFlag(MouseButtons.Left))
            {
                shortcut |= ActionShortcuts.LeftMouseClick;
            }
            if (e.Button.HasFlag(MouseButtons.Right))
            {
                shortcut |= ActionShortcuts.RightMouseClick;
            }
            if (e.Button.HasFlag(MouseButtons.Middle))
            {
                shortcut |= ActionShortcuts.MiddleMouseClick;
            }

            return shortcut;
        }
    }
}
