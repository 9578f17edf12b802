/*
 * Starts the main form and checks that it holds its panels and that every panel can be reached
 * from the main menu. It also checks that the local panel commands list, toggle and show panels
 * without going to the server. AllItems flattens the menu tree depth first, each item before the
 * items in its drop-down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Crossfire.Forms;
using Crossfire.GamePanels;
using Xunit;

using static Crossfire.Tests.LoadedPanel;
using static Crossfire.Tests.PanelProgramTests;

namespace Crossfire.Tests
{
    [Collection("FormMain")]
    public class ProgramTests
    {
        static IEnumerable<ToolStripItem> AllItems(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                yield return item;
                if (item is ToolStripDropDownItem dropDown)
                    foreach (var sub in AllItems(dropDown.DropDownItems))
                        yield return sub;
            }
        }

        [Fact]
        public void MainWindowStartsWithPanelsMenusAndLocalCommands()
        {
            using (var form = StartForm())
            {
                var panels = Field<List<GamePanelBase>>(form, "_GamePanels");
                Assert.Contains(panels, x => x.Name == "GamePanelMessages");
                Assert.Contains(panels, x => x.Name == "GamePanelInventory");
                // Each panel has its menu item (a document panel gets no "Display" toggle).
                var menuItems = AllItems(form.MainMenuStrip.Items).ToList();
                // A panel matches a menu item either by the toggle item's name or by the item's
                // text equalling the panel's text.
                Assert.All(panels, x => Assert.Contains(menuItems, m => m.Name == "tsmToggle" + x.Name || m.Text == x.Text));

                var game = Field<GameInstance>(form, "gameInstance");
                var messages = new List<string>();
                game.MessageManager.Message += (s, e) => messages.Add(e.Message);

                // Among what listpanels writes, one message is expected to equal the notes panel's
                // name.
                game.ExecuteUserCommand("listpanels");
                Assert.Contains("GamePanelNotes", messages);

                var notes = panels.First(x => x.Name == "GamePanelNotes");
                var shown = notes.DockStateVisible;
                game.ExecuteUserCommand("togglepanel GamePanelNotes");
                // Toggling flips the visibility whatever it was before; showpanel then makes the
                // panel visible in either case.
                Assert.NotEqual(shown, notes.DockStateVisible);
                game.ExecuteUserCommand("showpanel GamePanelNotes");
                Assert.True(notes.DockStateVisible);

                // Local commands run here and get no server command id.
                Assert.Equal(0, game.UserCommandManager.SendUserCommand("showpanel GamePanelNotes"));
            }
        }
    }
}
