/*
 * Drives the keybinding panel against a live game server: a binding is added through the "bind"
 * command, edited, checked on disk by a second game instance, fired by a key press and deleted.
 * Answer hooks Application.Idle so that the modal dialogs the panel opens are filled and closed
 * while the code under test waits on them. Run reaches the panel's private handlers by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crossfire.GamePanels.KeybindPanel;
using Crossfire.Keybinding;
using Xunit;

namespace Crossfire.Tests
{
    public class PanelKeybindTests
    {
        /// <summary>
        /// Answers each modal dialog the panel opens: the keybinding dialog through fill, a message box with OK.
        /// </summary>
        static void Answer(Action<FormEditKeybinds> fill, Action run)
        {
            // Application.Idle also fires inside a modal dialog's own message loop, so every modal
            // form open at that moment gets answered; setting DialogResult on a modal form closes
            // it.
            EventHandler idle = (s, e) =>
            {
                foreach (var form in Application.OpenForms.Cast<Form>().Where(x => x.Modal).ToList())
                {
                    if (form is FormEditKeybinds edit)
                        fill(edit);
                    form.DialogResult = DialogResult.OK;
                }
            };
            Application.Idle += idle;
            // The handler is removed in finally so that later dialogs are not answered by this
            // one.
            try { run(); }
            finally { Application.Idle -= idle; }
        }

        static void Run(GamePanelKeybinds panel, string method)
        {
            // Only non-public instance methods that take no arguments are found and called.
            typeof(GamePanelKeybinds).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(panel, null);
        }

        [Fact]
        public void BindingsAreAddedEditedSavedReloadedSentAndDeleted()
        {
            // A fresh folder for each run means bindings saved as global land here, and the folder
            // starts empty.
            UserData.DataFolder = Path.Combine(Path.GetTempPath(), "keys" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(UserData.DataFolder);
            var defaults = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameData", "Keybinds.xml");
            var game = new GameInstance();
            game.KeybindManager.LoadDefaultBindings(defaults);
            var panel = LoadedPanel.Create<GamePanelKeybinds>(game, LoadedPanel.Managers());
            panel.Show();
            var list = LoadedPanel.Field<ListView>(panel, "lvKeybinds");
            // Before any change, the list shows exactly one row per default binding.
            Assert.Equal(game.KeybindManager.BindingStore[KeybindManager.KeybindLocations.Default].KeyBindings.Count, list.Items.Count);
            var messages = new List<string>();
            // The handler may run off this thread, so the list is locked both here and wherever it
            // is read.
            game.MessageManager.Message += (s, e) => { lock (messages) messages.Add(e.Message); };
            LoadedPanel.Play(game, "key");
            try
            {
                // "bind <command>" opens the dialog; its binding is listed and saved as a global one.
                Answer(x => { x.Key = KeyBind.GameKeys.F5; x.BindLocation = KeybindManager.KeybindLocations.Global; },
                    () => game.UserCommandManager.SendUserCommand("bind say hullo"));
                // Column 3 holds the command and column 2 the location; the selected row is the
                // one the edit handler is then run against.
                list.Items.Cast<ListViewItem>().Single(x => x.SubItems[3].Text == "say hullo").Selected = true;
                Answer(x => x.Command = "say hello", () => Run(panel, "EditSelectedKeybind"));
                Assert.Contains(list.Items.Cast<ListViewItem>(), x => x.SubItems[3].Text == "say hello" && x.SubItems[2].Text == "Global");

                // A second instance that loads only the defaults still finds F5 bound to the
                // edited command, which shows the edit was written to the user data folder.
                var reloaded = new GameInstance();
                reloaded.KeybindManager.LoadDefaultBindings(defaults);
                Assert.Equal("say hello", reloaded.KeybindManager.GetKeyBinding(Keys.F5).Command);

                // The key press sends the bound command, and the wait is for the server's echo of
                // the say.
                game.HandleKeyPress(Keys.F5);
                Assert.True(LoadedPanel.Until(() => { lock (messages) return messages.Any(x => x.Contains("say: hello")); }));

                list.Items.Cast<ListViewItem>().Single(x => x.SubItems[3].Text == "say hello").Selected = true;
                // The empty fill leaves any dialog unchanged and just confirms it with OK.
                Answer(x => { }, () => Run(panel, "DeleteSelectedKeybind"));
                // Loading again shows that the deletion was saved as well.
                reloaded.KeybindManager.LoadDefaultBindings(defaults);
                Assert.Null(reloaded.KeybindManager.GetKeyBinding(Keys.F5));
            }
            finally
            {
                game.Connection.Disconnect();
            }
        }
    }
}
