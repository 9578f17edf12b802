/*
 * Keeps one context menu of actions that act on whatever the derived class reports as the selected
 * item, and lets mouse and key shortcuts either open that menu or click one of its items. Each
 * AddAction call appends a menu item whose Tag stores its bound shortcut and returns that item's
 * index, which the other members take as the action ID. The derived helpers hook their control's
 * mouse and key events, turn them into an ActionShortcuts value with BuildShortcut, and pass it to
 * PerformAction. PerformAction opens the menu when the value equals ContextMenuShortcut and
 * otherwise clicks the first item whose binding matches. Item clicks run their action only while
 * IsItemSelected holds, and read SelectedItem at that moment.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TheBlackRoom.System.Extensions;

namespace Common.WinForms.ActionMenuHelper
{
    /// <summary>
    /// Builds a context menu of actions on the selected item of a control and runs them from mouse,
    /// key and modifier shortcuts.
    /// </summary>
    public abstract class ActionMenuHelper<T> where T : class
    {
        /// <summary>
        /// Stays null until the first AddAction call creates it, so the lookups and setters below
        /// return -1 or false before then.
        /// </summary>
        public ContextMenuStrip ActionMenu { get; private set; }
        /// <summary>
        /// Compared for exact equality in PerformAction. With the default, a plain right click
        /// opens the menu, but Shift plus right click is looked up as an action binding instead.
        /// </summary>
        public ActionShortcuts ContextMenuShortcut { get; set; } = ActionShortcuts.RightMouseClick;

        /// <summary>
        /// Returns the index of the first item whose stored shortcut matches, or -1 for None, no
        /// menu or no match. The index counts separators too, so it is the same ID that AddAction
        /// returned. Separators never match because their Tag is null.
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
            return ActionMenu.Items
                .OfType<ToolStripItem>()
                .ToList()
                .FindIndex(x => x.Tag != null && ShortcutMatches((ActionShortcuts)x.Tag, shortcut));
        }

        /// <summary>
        /// The modifier keys must be the same; a key runs the action when it is one of the bound
        /// keys, a click when it equals the bound click. A double click bound without a button is
        /// a left double click.
        /// </summary>
        private static bool ShortcutMatches(ActionShortcuts bound, ActionShortcuts shortcut)
        {
            const ActionShortcuts modifiers = ActionShortcuts.FlagShiftKey | ActionShortcuts.FlagControlKey | ActionShortcuts.FlagAltKey;
            const ActionShortcuts buttons = ActionShortcuts.LeftMouseClick | ActionShortcuts.RightMouseClick | ActionShortcuts.MiddleMouseClick;
            const ActionShortcuts mouse = buttons | ActionShortcuts.FlagMouseDoubleClick;

            if (bound.HasFlag(ActionShortcuts.FlagMouseDoubleClick) && (bound & buttons) == 0)
            {
                bound |= ActionShortcuts.LeftMouseClick;
            }
            // Example: a binding that includes FlagControlKey never matches a shortcut made
            // without Ctrl, and a binding without it never matches one made with Ctrl.
            if ((bound & modifiers) != (shortcut & modifiers))
            {
                return false;
            }
            // Every bit that is neither a modifier nor a mouse bit counts as a key. Example: a
            // left double click arrives as LeftMouseClick|FlagMouseDoubleClick and keys is 0.
            // Against a binding of FlagMouseDoubleClick alone, which was widened above to include
            // LeftMouseClick, the mouse bits are equal, so it matches.
            var keys = shortcut & ~(modifiers | mouse);
            return keys != 0 ? (bound & keys) == keys : (bound & mouse) == (shortcut & mouse);
        }

        /// <summary>
        /// Rebinds an existing action and updates its displayed shortcut text. It fails for an
        /// out-of-range ID, a separator, or an item with a null Tag. Binding None clears the text,
        /// but the Tag stays non-null, so the item still counts as an action.
        /// </summary>
        public bool SetShortcut(int actionID, ActionShortcuts shortcut)
        {
            if (ActionMenu == null || actionID < 0 || actionID >= ActionMenu.Items.Count)
            {
                return false;
            }

            if (!(ActionMenu.Items[actionID] is ToolStripMenuItem item) || item.Tag == null)
            {
                return false;
            }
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

        /// <summary>
        /// Raises the item's Click handler. It returns true once the click is raised, even if the
        /// handler then finds no selection and skips the action.
        /// </summary>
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

        /// <summary>
        /// Unlike SetShortcut and PerformAction, this method, SetEnabled and SetTooltip accept menu
        /// items with a null Tag. Separators still fail the menu item test.
        /// </summary>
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

        /// <summary>
        /// Entry point for the derived helpers' event handlers. If the shortcut is
        /// ContextMenuShortcut, it opens the menu at the given screen location, or at the cursor
        /// when none is given. Otherwise it clicks the matching action. Returns false for None, no
        /// menu or no match, because PerformAction(-1) fails its range check; callers use this
        /// result to decide whether the event was handled.
        /// </summary>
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
                return true; // Assume the menu was displayed successfully
            }
            return PerformAction(GetActionID(shortcut));
        }

        /// <summary>
        /// Appends an action item, creating the menu on first use, and returns its index as the
        /// action ID. The item's Tag holds the shortcut even when it is None, so a non-null Tag is
        /// what marks an item as an action.
        /// </summary>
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
                // Checked again at click time because PerformAction can click the item without the
                // menu ever opening.
                if (IsItemSelected)
                {
                    action(SelectedItem);
                }
            };

            if (ActionMenu == null)
            {
                ActionMenu = new ContextMenuStrip();
                // Cancels opening when nothing is selected, so the menu never shows for an empty
                // selection.
                ActionMenu.Opening += (s, e) => { e.Cancel = !IsItemSelected; };
            }
            ActionMenu.Items.Add(menuItem);
            ActionMenu.PerformLayout();

            return ActionMenu.Items.Count - 1;
        }

        /// <summary>
        /// Works like AddAction, but the action receives a property of the selected item, looked up
        /// by name through reflection at click time; with the default, that is the selected
        /// object's Tag. If no such property exists or its value is not a U, the action receives
        /// null.
        /// </summary>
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

        /// <summary>
        /// A separator takes up an index but has a null Tag. Call this only after an AddAction,
        /// because the menu does not exist before that.
        /// </summary>
        public void AddSeparator()
        {
            ActionMenu.Items.Add(new ToolStripSeparator());
        }

        /// <summary>
        /// Decides both whether the menu may open and whether a clicked action runs.
        /// </summary>
        protected abstract bool IsItemSelected { get; }
        /// <summary>
        /// Read only after IsItemSelected has returned true.
        /// </summary>
        protected abstract T SelectedItem { get; }

        /// <summary>
        /// Example: holding Ctrl during a right button press gives FlagControlKey|RightMouseClick;
        /// passing mouseDoubleClick as true also sets FlagMouseDoubleClick.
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

        /// <summary>
        /// Combines the current modifier keys with the pressed key; None for a key that no
        /// shortcut names.
        /// </summary>
        public static ActionShortcuts BuildShortcut(KeyEventArgs e)
        {
            ActionShortcuts key;
            switch (e.KeyCode)
            {
                case Keys.Enter: key = ActionShortcuts.Enter; break;
                case Keys.Delete: key = ActionShortcuts.Delete; break;
                case Keys.F1: key = ActionShortcuts.F1; break;
                case Keys.F2: key = ActionShortcuts.F2; break;
                case Keys.D2: key = ActionShortcuts.D2; break;
                case Keys.D: key = ActionShortcuts.D; break;
                case Keys.E: key = ActionShortcuts.E; break;
                case Keys.G: key = ActionShortcuts.G; break;
                case Keys.I: key = ActionShortcuts.I; break;
                case Keys.M: key = ActionShortcuts.M; break;
                case Keys.T: key = ActionShortcuts.T; break;
                // Any other key yields None, which PerformAction rejects, so the key is left
                // unhandled.
                default: return ActionShortcuts.None;
            }
            // The modifiers come from Control.ModifierKeys at the time of the call, not from e.
            return GetModifierKeys() | key;
        }

        /// <summary>
        /// KeyDown handler of the helped control: runs the action bound to the key.
        /// </summary>
        protected void Control_KeyDown(object sender, KeyEventArgs e)
        {
            // Marks the key handled only when the menu was opened or an action item was clicked,
            // so unbound keys keep their normal behaviour.
            if (PerformAction(BuildShortcut(e)))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Maps Shift, Ctrl and Alt in Control.ModifierKeys to their flag bits; keys held together
        /// add their bits together.
        /// </summary>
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

        /// <summary>
        /// Maps the left, right and middle buttons of the event to click bits. Other buttons add
        /// nothing, so an X-button press alone yields None.
        /// </summary>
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
