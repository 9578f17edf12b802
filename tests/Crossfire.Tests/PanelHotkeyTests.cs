/*
 * Plays a character with the hotkey panel shown and takes one quick key through its life. A
 * command dropped on the first button becomes its text, a click sends it, the edit entry opens a
 * settings window, and the clear entry empties the button. QuickKey keeps its keys, game and
 * player settings in static fields. The test clears them before starting and again in finally, so
 * other tests in the process do not see this one's keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crossfire.GamePanels.HotkeyPanel;
using Crossfire.GamePanels.Settings;
using CrossfireClientCore.QuickKeys;
using Xunit;

namespace Crossfire.Tests
{
    public class PanelHotkeyTests
    {
        /// <summary>
        /// The menu handlers act on the button stored in _HotKeySelectedButton, so it is set before
        /// the handler is called with a null sender.
        /// </summary>
        static void Menu(GamePanelHotkey panel, ToolStripButton button, string handler)
        {
            typeof(GamePanelHotkey).GetField("_HotKeySelectedButton", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(panel, button);
            typeof(GamePanelHotkey).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(panel, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Forgets the quick keys of panels made earlier in this process, as at a program start.
        /// </summary>
        static void ForgetQuickKeys()
        {
            ((System.Collections.IList)typeof(QuickKey).GetField("_QuickKeys", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        }

        [Fact]
        public void DroppedCommandIsSentByAClickEditedAndCleared()
        {
            var game = new GameInstance();
            var managers = LoadedPanel.Managers();
            // Cleared before the panel is made, so keys from panels made earlier are gone when
            // this one creates its own.
            ForgetQuickKeys();
            QuickKey.gameInstance = game;
            var panel = LoadedPanel.Create<GamePanelHotkey>(game, managers);
            panel.Show();
            var messages = new List<string>();
            game.MessageManager.Message += (s, e) => { lock (messages) messages.Add(e.Message); };
            LoadedPanel.Play(game, "hot");
            try
            {
                // The player settings come with the character, as FormMain hands them out.
                var playerSettings = LoadedPanel.Managers()[0];
                // The static QuickKey field and the panel get the same settings object.
                QuickKey.playerSettingsManager = playerSettings;
                panel.playerSettingsManager = playerSettings;
                var button = LoadedPanel.Field<List<ToolStripButton>>(panel, "_HotkeyButtons")[0];
                Assert.True(button.Enabled);

                // OnDragDrop is protected, so it is called by reflection with a DataObject holding
                // the command text, as a drop would deliver it.
                typeof(ToolStripItem).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(button, new object[] { new DragEventArgs(new DataObject("say quick"), 0, 0, 0, DragDropEffects.Link, DragDropEffects.Link) });
                Assert.Equal("say quick", button.Text);
                button.PerformClick();
                Assert.True(LoadedPanel.Until(() => { lock (messages) return messages.Any(x => x.Contains("say: quick")); }));

                // Forms already open are noted so the one the edit entry opens can be told apart.
                // Single fails unless exactly one new settings window appeared, and returns it for
                // closing.
                var open = Application.OpenForms.OfType<GamePanelSettings>().ToList();
                Menu(panel, button, "tsmiEditQuickKey_Click");
                Assert.Single(Application.OpenForms.OfType<GamePanelSettings>().Except(open)).Close();
                Menu(panel, button, "tsmiClearQuickKey_Click");
                Assert.True(string.IsNullOrEmpty(button.Text));
            }
            finally
            {
                // Statics are reset even when an assertion fails.
                QuickKey.playerSettingsManager = null;
                ForgetQuickKeys();
                game.Connection.Disconnect();
            }
        }
    }
}
