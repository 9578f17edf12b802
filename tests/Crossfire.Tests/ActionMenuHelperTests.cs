/*
 * Checks, on a two-item list box with its second item selected, that an action bound to Enter plus
 * the double-click flag runs on the selected item for Enter or a double click, but not for a
 * single left click or Shift+Enter, and that BuildShortcut turns an Enter key press into the Enter
 * shortcut.
 */
using System.Windows.Forms;
using Common.WinForms.ActionMenuHelper;
using Xunit;

namespace Crossfire.Tests
{
    public class ActionMenuHelperTests
    {
        [Fact]
        public void KeyOrDoubleClickRunsTheBoundActionButASingleClickDoesNot()
        {
            var listBox = new ListBox();
            listBox.Items.AddRange(new object[] { "a", "b" });
            listBox.SelectedIndex = 1;
            var helper = new ListBoxActionMenuHelper(listBox);
            string applied = null;
            // The action stores the item it is given, so applied shows both whether it ran and on
            // which item.
            helper.AddAction("Apply", null, item => applied = (string)item, ActionShortcuts.Enter | ActionShortcuts.FlagMouseDoubleClick);

            Assert.False(helper.PerformAction(ActionShortcuts.LeftMouseClick));
            Assert.Null(applied);
            Assert.True(helper.PerformAction(ActionShortcuts.LeftMouseClick | ActionShortcuts.FlagMouseDoubleClick));
            Assert.Equal("b", applied);

            applied = null;
            Assert.Equal(ActionShortcuts.Enter, ActionMenuHelper<object>.BuildShortcut(new KeyEventArgs(Keys.Enter)));
            Assert.True(helper.PerformAction(ActionShortcuts.Enter));
            Assert.Equal("b", applied);
            Assert.False(helper.PerformAction(ActionShortcuts.Enter | ActionShortcuts.FlagShiftKey));
        }
    }
}
