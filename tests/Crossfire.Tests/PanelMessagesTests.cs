/*
 * Sets up panels with throwaway settings, loaded game data and a live character, then checks the
 * message panels. Server messages are split by each panel's filter, and the command line sends,
 * completes and keeps history. Local output takes theme colours, and out-of-range repeat counts
 * are refused. Play runs the login on a worker task while Until keeps the UI thread responsive, so
 * the panels' updates are handled during every wait.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Common.Settings;
using Crossfire.GamePanels;
using Crossfire.GamePanels.MessagePanel;
using TheBlackRoom.WinForms.Controls;
using Xunit;

namespace Crossfire.Tests
{
    /// <summary>
    /// Sets a panel up as FormMain.InitGamePanel does, with the game data and settings it reads.
    /// </summary>
    static class LoadedPanel
    {
        /// <summary>
        /// The settings and theme managers that all panels share, on new files.
        /// </summary>
        public static SettingsManager[] Managers()
        {
            // Each call uses a new folder, so the panels of one test share settings but no test
            // sees another test's settings.
            var folder = Path.Combine(Path.GetTempPath(), "panels" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return new[] { new SettingsManager(Path.Combine(folder, "settings"), "Settings"), new SettingsManager(Path.Combine(folder, "theme"), "Theme") };
        }

        public static T Create<T>(GameInstance game, SettingsManager[] managers) where T : GamePanelBase, new()
        {
            // Game data is global and read once; an empty command list is taken to mean it has not
            // been loaded yet.
            if (!CrossfireData.GameDataLoader.GameData.Commands.Any())
                CrossfireData.GameDataLoader.LoadGameDataFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameData", "GameData.xml"));
            var panel = new T();
            panel.SetupGamePanel();
            panel.gameInstance = game;
            panel.settingsManager = managers[0];
            panel.themeManager = managers[1];
            return panel;
        }

        public static T Field<T>(object owner, string name)
        {
            // GetField does not return private fields declared on a base class, so each type up
            // the chain is searched in turn, the most derived first.
            for (var type = owner.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            // This is reached when no type in the chain declares the name; a field of the wrong
            // type fails at the cast instead.
            throw new MissingFieldException(name);
        }

        /// <summary>
        /// Plays a new character while this thread pumps the messages the panels invoke on it.
        /// </summary>
        public static string Play(GameInstance game, string prefix, string characterClass = "warrior_class", string race = "human_player")
        {
            // The login runs on a worker so that this thread stays free to pump messages while it
            // waits.
            var play = Task.Run(() => TestServer.PlayNewCharacter(game, prefix, characterClass, race));
            // This wait allows up to 30 seconds, longer than the 20 seconds PlayNewCharacter gives
            // the player to arrive.
            Until(() => play.IsCompleted, 30000);
            // Result returns the character name, or rethrows a failed login wrapped in an
            // AggregateException.
            return play.Result;
        }

        /// <summary>
        /// Pumps the UI thread until the condition holds.
        /// </summary>
        public static bool Until(Func<bool> condition, int milliseconds = 20000)
        {
            // The condition is checked before the clock, so a condition that is already true
            // returns true at once. Otherwise it is polled about every 20 ms until the deadline
            // passes, and then false is returned.
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }
    }

    public class PanelMessagesTests
    {
        /// <summary>
        /// Puts the text in the box and calls the key handler directly, as a key press in it would;
        /// the panel passes itself as the sender.
        /// </summary>
        static void Type(GamePanelMessageBase panel, string text, Keys key)
        {
            LoadedPanel.Field<TextBox>(panel, "txtMessage").Text = text;
            typeof(GamePanelMessageBase).GetMethod("txtMessage_KeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(panel, new object[] { panel, new KeyEventArgs(key) });
        }

        [Fact]
        public void ServerMessagesAreFilteredColouredAndTheCommandLineSends()
        {
            var game = new GameInstance();
            var managers = LoadedPanel.Managers();
            var messages = LoadedPanel.Create<GamePanelMessages>(game, managers);
            var critical = LoadedPanel.Create<GamePanelCriticalMessages>(game, managers);
            var alt = LoadedPanel.Create<GamePanelMessagesAlt>(game, managers);
            // Only the main panel hides attribute messages; the critical and alt panels keep their
            // own filters.
            var filter = LoadedPanel.Field<GameSettingsMessageFilterBase>(messages, "gsMessageFilter");
            filter.SetSetting("MessageTypeAttribute", GameSettingsMessageFilterBase.FilterType.Hide);
            messages.Show();
            critical.Show();
            alt.Show();
            var text = LoadedPanel.Field<ExtendedRichTextBox>(messages, "rtbMessages");
            var criticalText = LoadedPanel.Field<ExtendedRichTextBox>(critical, "rtbMessages");
            LoadedPanel.Play(game, "msg");
            try
            {
                // The server's attribute messages at login pass the critical and alt filters only.
                Assert.True(LoadedPanel.Until(() => criticalText.Text.Contains("You feel")));
                Assert.True(LoadedPanel.Until(() => LoadedPanel.Field<ExtendedRichTextBox>(alt, "rtbMessages").Text.Contains("You feel")));
                Assert.DoesNotContain("You feel", text.Text);

                // "who" goes to the server, whose reply includes Total Players; the critical panel
                // filters that reply out.
                Type(messages, "who", Keys.Enter);
                Assert.True(LoadedPanel.Until(() => text.Text.Contains("Total Players")));
                Assert.DoesNotContain("Total Players", criticalText.Text);

                // Tab completes the partial command in place and adds a trailing space, without
                // sending anything.
                Type(messages, "hisc", Keys.Tab);
                Assert.Equal("hiscore ", LoadedPanel.Field<TextBox>(messages, "txtMessage").Text);

                // Local messages take the theme's colour.
                Type(messages, "history", Keys.Enter);
                // The history line starts after a newline with "= who"; selecting the one
                // character after the newline reads the colour of the "=".
                Assert.True(LoadedPanel.Until(() => text.Text.Contains("\n= who")));
                text.Select(text.Text.IndexOf("\n= who") + 1, 1);
                Assert.Equal(LoadedPanel.Field<GameSettingsMessagesTheme>(messages, "gsThemeMessages").NDI_Blue.ToArgb(), text.SelectionColor.ToArgb());
                // At this point only the sent "who" is in the history; the Tab completion added no
                // entry.
                Assert.Equal(new[] { "who" }, messages.MessageHistory);

                // A repeat count outside the spin box's range is refused with the usage.
                Type(messages, "setrepeat 70000", Keys.Enter);
                // Waiting for the second usage line first means the first one, sent earlier,
                // should already be there.
                Type(messages, "addrepeat -5", Keys.Enter);
                Assert.True(LoadedPanel.Until(() => text.Text.Contains("Usage: addrepeat <value>")));
                Assert.Contains("Usage: setrepeat <value>", text.Text);

                // The check below is that the earlier texts are gone, rather than that the boxes
                // are empty.
                Type(messages, "clearinfo", Keys.Enter);
                // Another player's arrival or departure may come in after it.
                Assert.True(LoadedPanel.Until(() => !text.Text.Contains("Total Players") && !criticalText.Text.Contains("You feel")));
            }
            finally
            {
                game.Connection.Disconnect();
            }
        }
    }
}
