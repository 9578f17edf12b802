/*
 * Runs the inventory, ground, container, equipment and alternate inventory panels against a
 * character on the test server, all docked in one shown window by Setup as the program does. Act
 * selects an item's row and runs a named action-menu entry. WaitFor then pumps the window's
 * messages until the server's item updates reach the lists. The test unlocks coins, drops one,
 * opens a sack, stores and retrieves the coin, closes the sack, sorts by name and finds a sword.
 * Stop disconnects and closes the window in finally.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Common.Docking;
using Common.WinForms.ActionMenuHelper;
using Crossfire.GamePanels.InventoryPanel;
using Crossfire.GamePanels;
using CrossfireCore.Managers.ItemManagement;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;
using static Crossfire.Tests.LoadedPanel;

namespace Crossfire.Tests
{
    [Collection("Panels")]
    public class PanelInventoryTests
    {
        /// <summary>
        /// Sets a panel up in the order FormMain.InitGamePanel does, with settings and theme on
        /// temporary files, and docks it in a shown window.
        /// </summary>
        internal static T Setup<T>(GameInstance game, DockPanel dock, DockState state = DockState.DockLeft) where T : GamePanelBase, new()
        {
            // Create attaches settings and theme before the panel is docked.
            var panel = LoadedPanel.Create<T>(game, LoadedPanel.Managers());
            panel.DockPanel = dock;
            // A panel that starts hidden is still docked in the given state, but stays hidden.
            if (panel.InitialState == GamePanelBase.InitialStates.Visible)
                panel.Show(dock, state);
            else
            {
                panel.Hide();
                panel.DockTo(dock, state, false);
            }
            return panel;
        }

        internal static DockPanel ShowDockWindow()
        {
            var form = new Form() { Size = new System.Drawing.Size(800, 600) };
            var dock = new DockPanel() { Dock = DockStyle.Fill, Theme = new VS2015LightTheme() };
            form.Controls.Add(dock);
            // Only the dock is returned; Stop later reaches the form through FindForm to close it.
            form.Show();
            return dock;
        }

        /// <summary>
        /// Pumps the window's messages, as the program's loop does, until the condition holds.
        /// </summary>
        internal static bool WaitFor(Func<bool> condition, int milliseconds = 15000)
        {
            return LoadedPanel.Until(condition, milliseconds);
        }

        internal static void Stop(GameInstance game, DockPanel dock)
        {
            // Disconnect runs on a worker thread while this thread keeps pumping messages. The
            // wait's result is not checked, so the window is closed after 15 seconds at most.
            var stop = System.Threading.Tasks.Task.Run(() => game.Connection.Disconnect());
            WaitFor(() => stop.IsCompleted);
            dock.FindForm().Close();
        }

        static ListBox Items(GamePanelInventoryBase panel) => Field<ListBox>(panel, "lbItems");

        static string[] Names(GameInstance game, GamePanelInventoryBase panel)
        {
            // Tags the item manager no longer knows give null names instead of throwing.
            return Items(panel).Items.Cast<uint>().Select(x => game.ItemManager.GetItemByTag(x)?.Name).ToArray();
        }

        /// <summary>
        /// Selects the item's row and runs the context menu entry as a click on it does.
        /// </summary>
        static void Act(GamePanelInventoryBase panel, Item item, string action)
        {
            var list = Items(panel);
            // The list holds tags, so the row is found by the item's tag; an item not listed gives
            // index -1.
            list.SelectedIndex = list.Items.IndexOf(item.Tag);
            var helper = Field<ListBoxActionMenuHelper>(panel, "_listBoxActionHelper");
            // First throws if no menu entry has that text.
            Assert.True(helper.PerformAction(helper.ActionMenu.Items.IndexOf(helper.ActionMenu.Items.Cast<ToolStripItem>().First(x => x.Text == action))));
        }

        [Fact]
        public void PanelsShowTheServersItemsAndActOnThem()
        {
            var game = new GameInstance();
            var dock = ShowDockWindow();
            var inventory = Setup<GamePanelInventory>(game, dock);
            var ground = Setup<GamePanelGround>(game, dock, DockState.DockRight);
            var container = Setup<GamePanelContainer>(game, dock, DockState.DockTop);
            var equipment = Setup<GamePanelEquipment>(game, dock, DockState.DockBottom);
            var alt = Setup<GamePanelInventoryAlt>(game, dock, DockState.Float);
            // Shown whatever its initial state, so its list fills and can be compared with the
            // inventory's.
            alt.Show();
            Play(game, "inv");

            try
            {
                Item Find(string name) => game.ItemManager.PlayerHeldItems.FirstOrDefault(x => x.Name.StartsWith(name));
                Item Coins() => game.ItemManager.PlayerHeldItems.FirstOrDefault(x => x.Name.EndsWith(" coin"));
                // Waits until the sack, guide and coins have arrived and are listed, and until
                // three items are equipped.
                Assert.True(WaitFor(() => Find("sack") != null && Find("guide") != null && Coins() != null && Names(game, inventory).Contains(Find("sack").Name) && Names(game, inventory).Contains(Find("guide").Name) && Names(game, inventory).Contains(Coins().Name) && Names(game, equipment).Length == 3));
                Assert.Equal(game.ItemManager.PlayerHeldItems.Where(x => x.IsApplied).Select(x => x.Name).OrderBy(x => x), Names(game, equipment).OrderBy(x => x));
                Assert.Equal(1u, Find("sack").NumberOf);
                Assert.StartsWith("Inventory (", inventory.Text);
                // The alternate view must list the same names, in any order.
                Assert.True(WaitFor(() => Names(game, alt).OrderBy(x => x).SequenceEqual(Names(game, inventory).OrderBy(x => x))), "alt");

                // Lock toggles the server's lock flag; the starting coins are locked.
                Assert.True(Coins().IsLocked);
                Act(inventory, Coins(), "Lock / Unlock Item");
                Assert.True(WaitFor(() => Coins()?.IsLocked == false), "unlocked");

                // A drop takes its count from the take/drop box.
                var coins = Coins().NumberOf;
                var name = Coins().Name;
                Item Dropped() => Items(ground).Items.Cast<uint>().Select(game.ItemManager.GetItemByTag).FirstOrDefault(x => x?.Name == name);
                // Coins already lying on the ground are counted, so the check expects one more
                // than were there.
                var onGround = Dropped()?.NumberOf ?? 0;
                // A take/drop count of 1 makes the drop move a single coin.
                Field<NumericUpDown>(inventory, "udNrof").Value = 1;
                Act(inventory, Coins(), "Drop Item (on Ground)");
                Assert.True(WaitFor(() => (Coins()?.NumberOf ?? 0) == coins - 1 && Dropped()?.NumberOf == onGround + 1), "dropped");

                // Opening the sack shows the container panel, closing it hides it again.
                Act(inventory, Find("sack"), "Apply / Use Item");
                // The first apply only readies the sack; the second opens it.
                Assert.True(WaitFor(() => Find("sack")?.IsApplied == true), "readied");
                Act(inventory, Find("sack"), "Apply / Use Item");
                Assert.True(WaitFor(() => game.ItemManager.OpenContainer == Find("sack") && !container.IsHidden), "opened");
                Assert.Equal("Container: " + Find("sack").NameCase, container.Text);

                // The dropped coin is stored in the open sack and retrieved from it.
                Act(ground, Dropped(), "Store / Retrieve Item (from Container)");
                Item Stored() => game.ItemManager.OpenContainerItems.FirstOrDefault(x => x.Name == name);
                // The ground stack, one more coin than was there before, moves into the sack and
                // leaves the ground.
                Assert.True(WaitFor(() => Stored()?.NumberOf == onGround + 1 && Dropped() == null && Items(container).Items.Contains(Stored().Tag)), "stored");
                Act(container, Stored(), "Store / Retrieve Item (from Container)");
                // After the drop, coins - 1 are held and onGround + 1 stored, so retrieving gives
                // coins + onGround. For example, 10 coins with none on the ground become 9 held
                // and 1 stored, then 10 again.
                Assert.True(WaitFor(() => Stored() == null && Coins()?.NumberOf == coins + onGround), "retrieved");
                Act(inventory, Find("sack"), "Apply / Use Item");
                Assert.True(WaitFor(() => !game.ItemManager.HasOpenContainer && container.IsHidden), "closed");

                Field<ToolStripMenuItem>(inventory, "sortNameToolStripMenuItem").PerformClick();
                // After sorting, the list must equal its own names in the default string order.
                Assert.Equal(Names(game, inventory).OrderBy(x => x), Names(game, inventory));

                // Find selects the next row whose name holds the text.
                Field<ToolStripComboBox>(inventory, "tscbFind").Text = "SWORD";
                Field<ToolStripButton>(inventory, "tsbFindNext").PerformClick();
                Assert.Equal(Find("long sword").Tag, Items(inventory).SelectedItem);
            }
            finally
            {
                Stop(game, dock);
            }
        }
    }
}
