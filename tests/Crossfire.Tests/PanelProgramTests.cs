/*
 * Runs the main window the way Program starts it and drives it through its private handlers, its
 * user commands and a game connection, checking what it shows and asks. StartForm gives every test
 * a new data folder with the about box turned off, so no settings or layouts carry over between
 * tests. Answer then runs beside the test and answers each message box or query as it opens,
 * recording its text. The tests read the form's private fields and log in through the shared
 * LoadedPanel helpers, and they share one collection because the form and the data folder exist
 * once per process.
 */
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
using Crossfire.GamePanels.Settings;
using Crossfire.GameSettings;
using CrossfireCore.ServerInterface;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;
using static Crossfire.Tests.LoadedPanel;

namespace Crossfire.Tests
{
    /// <summary>
    /// FormMain and its user data folder are one per process, so these share a collection.
    /// </summary>
    [Collection("FormMain")]
    public class PanelProgramTests
    {
        /// <summary>
        /// Invokes a private instance method of FormMain by name and returns its result; the menu
        /// handlers are given a null sender and EventArgs.Empty, as a click would pass.
        /// </summary>
        static object Call(FormMain form, string method, params object[] args)
        {
            return typeof(FormMain).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
        }

        /// <summary>
        /// FormMain as Program starts it, on a new data folder and without the about box.
        /// </summary>
        internal static FormMain StartForm()
        {
            // The panels and dialogs of an earlier main window in this process go with it.
            foreach (var left in Application.OpenForms.Cast<Form>().ToList())
                left.Dispose();
            // Relative paths then resolve against the folder of the program's assembly, whatever
            // directory the test runner started in.
            Environment.CurrentDirectory = Path.GetDirectoryName(typeof(FormMain).Assembly.Location);
            // A new GUID-named folder for each call, so nothing saved by an earlier test is found.
            UserData.DataFolder = Path.Combine(Path.GetTempPath(), "cfprog" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(UserData.DataFolder);
            // Written to the global settings file before FormMain is constructed, so that the form
            // finds the about box turned off when it starts.
            new SettingsManager(UserData.BuildDataFileName(UserData.Scopes.Global, "settings", null, null), "Settings")
                .RequestSettingsPage<GameSettingsMainDisplay>("maindisplay").DisplayAboutBox = false;
            // Both the form's assembly and the panels' assembly are registered before the form is
            // built, and its panels come from these locations.
            GlobalSettings.AddPluginLocation(typeof(FormMain).Assembly);
            GlobalSettings.AddPluginLocation(typeof(GamePanelBase).Assembly);
            var form = new FormMain();
            form.Show();
            // Processes the messages queued by Show, so the form's load and show handlers have run
            // before the test uses it.
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Answers each message box or query that opens over the form with the given function,
        /// which gives its DialogResult; the texts of the dialogs are kept.
        /// </summary>
        static List<string> Answer(FormMain form, Func<Form, DialogResult> answer)
        {
            // Returned at once and filled later by the timer, so callers read it only after
            // something has pumped messages.
            var texts = new List<string>();
            // A WinForms timer ticks on the UI thread whenever messages are pumped, including
            // inside a modal dialog's own loop. This lets it answer a dialog opened by a call that
            // blocks the test until the dialog closes.
            var timer = new System.Windows.Forms.Timer() { Interval = 100, Enabled = true };
            timer.Tick += (s, e) =>
            {
                if (form.IsDisposed)
                    timer.Dispose();
                // ToList takes a copy first because answering closes the dialog, and that changes
                // OpenForms while the loop runs.
                foreach (var dialog in Application.OpenForms.Cast<Form>().Where(x => x.Visible && (x is FormQuery || x.GetType().Name.Contains("MessageBox"))).ToList())
                {
                    // Mono's message box keeps its text in a field.
                    texts.Add(string.Join(" ", Texts(dialog).Concat(dialog.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                        .Where(x => x.FieldType == typeof(string)).Select(x => x.GetValue(dialog) as string))));
                    // Setting DialogResult on a modal form closes it and makes its ShowDialog
                    // return this value.
                    dialog.DialogResult = answer(dialog);
                }
            };
            return texts;
        }

        static IEnumerable<string> Texts(Control control)
        {
            // Yields the control's own text first, then the texts of its children, depth first.
            return control.Controls.Cast<Control>().SelectMany(Texts).Prepend(control.Text);
        }

        static void WaitFor(Func<bool> condition)
        {
            // A condition that is still false when Until gives up fails the test.
            Assert.True(Until(condition));
        }

        [Fact]
        public void ServerQueryPromptsFireStateShowsAndQuitAsksWhileConnected()
        {
            using (var form = StartForm())
            {
                var game = Field<GameInstance>(form, "gameInstance");
                var messages = new List<string>();
                game.MessageManager.Message += (s, e) => messages.Add(e.Message);
                // Message boxes are cancelled; a query must accept exactly one character and gets
                // "n", which declines the server's delete prompt.
                var asked = Answer(form, x =>
                {
                    if (!(x is FormQuery query))
                        return DialogResult.Cancel;
                    Assert.Equal(1, query.MaxLength);
                    query.Reply = "n";
                    return DialogResult.OK;
                });
                Play(game, "qry");

                // The server asks before it deletes a character; the reply goes back to it.
                game.ExecuteUserCommand("delete");
                // The server's reply to the "n" answer shows that it received the reply.
                WaitFor(() => messages.Contains("OK, continuing to play."));
                Assert.Contains(asked, x => x.Contains("Are you sure you want to delete your character"));

                // The status bar shows the fire state from the server's stats.
                var runFire = Field<ToolStripStatusLabel>(form, "slblRunFire");
                game.ExecuteUserCommand("fire 1");
                WaitFor(() => runFire.Text == "Fire");
                game.ExecuteUserCommand("fire_stop");
                WaitFor(() => runFire.Text == "");

                // Quit asks while connected; Cancel keeps the program open.
                form.Close();
                // The quit question was answered Cancel, so the form stays open.
                Assert.True(form.Visible);
                Assert.Contains(asked, x => x.Contains("Connected to server - are you sure you wish to quit?"));
                game.Connection.Disconnect();
                WaitFor(() => game.Connection.ConnectionStatus == ConnectionStatuses.Disconnected);
                // Cleared so that the check below sees only dialogs from the second close.
                asked.Clear();
                form.Close();
                Assert.False(form.Visible);
                Assert.DoesNotContain(asked, x => x.Contains("quit"));
            }
        }
    
        [Fact]
        public void SettingsDialogsExportImportAndPanelToolbars()
        {
            using (var form = StartForm())
            {
                var asked = Answer(form, x => DialogResult.OK);
                Call(form, "settingsToolStripMenuItem_Click", null, EventArgs.Empty);
                Call(form, "themeToolStripMenuItem_Click", null, EventArgs.Empty);
                // Indexed in opening order: the settings dialog first, then the theme dialog.
                var dialogs = Application.OpenForms.OfType<GamePanelSettings>().ToList();
                Assert.Contains(dialogs[0].SettingsDisplay, x => x.SettingsDisplayName == "General");
                Assert.Contains(dialogs[1].SettingsDisplay, x => x.SettingsDisplayName == "Spell Highlighting");
                Call(form, "playerSettingsToolStripMenuItem_Click", null, EventArgs.Empty);
                // With no character playing, this item shows a message box instead of a dialog.
                Assert.Contains(asked, x => x.Contains("No active character to show settings for"));

                // An exported value comes back on import.
                var settings = Field<SettingsManager>(form, "settingsManager");
                var general = settings.RequestSettingsPage<GameSettingsGeneral>(GameSettingsGeneral.ID);
                var echo = general.EchoToolbarCommands;
                var file = Path.Combine(UserData.DataFolder, "x.cfx-settings");
                Assert.True(settings.ExportSettings(file));
                // Flipped after the export, so the import must restore the exported value.
                general.EchoToolbarCommands = !echo;
                Assert.True(settings.ImportSettings(file));
                Assert.Equal(echo, general.EchoToolbarCommands);

                // A panel's toolbar settings hide its toolbars.
                var knowledge = Field<List<GamePanelBase>>(form, "_GamePanels").First(x => x.Name == "GamePanelKnowledge");
                var toolbars = Field<Control>(knowledge, "flpToolBar");
                // Visible reports false while any parent is hidden, so the panel is shown first to
                // make the toolbar's own state readable.
                game(form).ExecuteUserCommand("showpanel GamePanelKnowledge");
                Assert.True(toolbars.Visible);
                Field<ToolbarSettingsPage>(knowledge, "_ToolbarSettingsPage").ShowToolbars = false;
                Assert.False(toolbars.Visible);
            }
        }

        [Fact]
        public void PanelLayoutsSavedLoadedAndSwitchedAtLoginAndDisconnect()
        {
            using (var form = StartForm())
            {
                var asked = Answer(form, x => DialogResult.OK);
                var character = Field<List<GamePanelBase>>(form, "_GamePanels").First(x => x.Name == "GamePanelCharacter");

                // The global layout is saved and reloaded from the Panel Layout menu.
                character.DockState = DockState.Float;
                Call(form, "saveLayoutAsDefaultToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Contains("Saved current panel layout as the global default layout.", asked.Last());
                character.DockState = DockState.DockRight;
                Call(form, "reloadDefaultLayoutToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal(DockState.Float, character.DockState);

                // A file layout loads by its command.
                var file = Path.Combine(UserData.DataFolder, "x.cfx-layout");
                // The file now holds Float, so changing the dock state to DockBottom before the
                // load makes the restored Float observable.
                Assert.True((bool)Call(form, "SavePanelLayout", FormMain.LayoutLocations.External, file));
                character.DockState = DockState.DockBottom;
                game(form).ExecuteUserCommand("loadlayoutfile " + file);
                Assert.Equal(DockState.Float, character.DockState);

                // The character's own layout is used while it plays; a disconnect goes back to
                // the global one and the character's next login brings its own again.
                Play(game(form), "lay");
                // The name is kept so that the same character can log in again after the
                // disconnect.
                var name = game(form).PlayerManager.Player.Name;
                character.DockState = DockState.DockRight;
                Call(form, "saveLayoutToCharacterToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Contains("Saved current panel layout as the default layout for the character.", asked.Last());
                game(form).Connection.Disconnect();
                // Float is the state saved earlier as the global layout, which the disconnect
                // brings back.
                WaitFor(() => character.DockState == DockState.Float);
                PanelNotesTests.Play(game(form), name);
                WaitFor(() => character.DockState == DockState.DockRight);
            }
        }

        /// <summary>
        /// Reads the field again on each call rather than caching the instance.
        /// </summary>
        static GameInstance game(FormMain form) => Field<GameInstance>(form, "gameInstance");
    }
}
