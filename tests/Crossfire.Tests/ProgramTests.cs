using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Common.Plugins;
using Common.Settings;
using Crossfire.Forms;
using Crossfire.GamePanels;
using Xunit;

namespace Crossfire.Tests
{
    [Collection("FormMain")]
    public class ProgramTests
    {
        static T GetField<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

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
            // The program reads GameData/ from its working folder and keeps user data in DataFolder.
            Environment.CurrentDirectory = Path.GetDirectoryName(typeof(FormMain).Assembly.Location);
            UserData.DataFolder = Path.Combine(Path.GetTempPath(), "cfstart" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(UserData.DataFolder);
            new SettingsManager(UserData.BuildDataFileName(UserData.Scopes.Global, "settings", null, null), "Settings")
                .RequestSettingsPage<GameSettingsMainDisplay>("maindisplay").DisplayAboutBox = false;
            GlobalSettings.AddPluginLocation(typeof(FormMain).Assembly);
            GlobalSettings.AddPluginLocation(typeof(GamePanelBase).Assembly);

            using (var form = new FormMain())
            {
                form.Show();
                Application.DoEvents();

                var panels = GetField<List<GamePanelBase>>(form, "_GamePanels");
                Assert.Contains(panels, x => x.Name == "GamePanelMessages");
                Assert.Contains(panels, x => x.Name == "GamePanelInventory");
                // Each panel has its menu item (a document panel gets no "Display" toggle).
                var menuItems = AllItems(form.MainMenuStrip.Items).ToList();
                Assert.All(panels, x => Assert.Contains(menuItems, m => m.Name == "tsmToggle" + x.Name || m.Text == x.Text));

                var game = GetField<GameInstance>(form, "gameInstance");
                var messages = new List<string>();
                game.MessageManager.Message += (s, e) => messages.Add(e.Message);

                game.ExecuteUserCommand("listpanels");
                Assert.Contains("GamePanelNotes", messages);

                var notes = panels.First(x => x.Name == "GamePanelNotes");
                var shown = notes.DockStateVisible;
                game.ExecuteUserCommand("togglepanel GamePanelNotes");
                Assert.NotEqual(shown, notes.DockStateVisible);
                game.ExecuteUserCommand("showpanel GamePanelNotes");
                Assert.True(notes.DockStateVisible);

                // Local commands run here and get no server command id.
                Assert.Equal(0, game.UserCommandManager.SendUserCommand("showpanel GamePanelNotes"));
            }
        }
    }
}
