/*
 * Checks that the notes panel writes a character's notes to its character-scoped user data file
 * and reloads them when that character plays again. A live login creates the first character; Play
 * then switches characters by feeding the server's player packet directly, with no second login.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Crossfire.GamePanels.NotesPanel;
using Xunit;

namespace Crossfire.Tests
{
    public class PanelNotesTests
    {
        /// <summary>
        /// Feeds the server's player packet for a character.
        /// </summary>
        internal static void Play(GameInstance game, string name)
        {
            // Only the name changes between calls; the other packet fields stay fixed.
            ManagerTests.Feed(game, ManagerTests.Packet("player", 1u, 0u, 0u, name));
        }

        [Fact]
        public void NoteIsSavedForTheCharacterAndLoadedWhenItPlaysAgain()
        {
            // A fresh data folder keeps each run's notes files apart.
            UserData.DataFolder = Path.Combine(Path.GetTempPath(), "notes" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(UserData.DataFolder);
            var game = new GameInstance();
            var panel = LoadedPanel.Create<GamePanelNotes>(game, LoadedPanel.Managers());
            panel.Show();
            var notes = LoadedPanel.Field<RichTextBox>(panel, "rtbNotes");
            LoadedPanel.Play(game, "note");
            var name = game.PlayerManager.Player.Name;
            try
            {
                game.UserCommandManager.SendUserCommand("note the bank is north");
                Assert.True(LoadedPanel.Until(() => notes.Text == "the bank is north"));
                // The saved file holds exactly the note text and nothing else.
                Assert.Equal("the bank is north", File.ReadAllText(game.GetUserDataFileName(UserData.Scopes.Character, "notes")));

                // Another character clears the panel; the first one's notes load again.
                Play(game, "other");
                Assert.True(LoadedPanel.Until(() => notes.TextLength == 0));
                Play(game, name);
                Assert.True(LoadedPanel.Until(() => notes.Text == "the bank is north"));
            }
            finally
            {
                game.Connection.Disconnect();
            }
        }
    }
}
