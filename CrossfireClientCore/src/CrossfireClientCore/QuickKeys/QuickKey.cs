/*
 * Keeps a static registry of quick-key toolbar buttons, each backed by a player settings page that
 * holds a command, title and face. CreateQuickKey builds a button and wires its click, drag and
 * drop events. Clicking runs the stored command through the game instance. Dropping a string,
 * command parameters, a spell or a skill stores a new command, possibly after a choice menu.
 * Settings pages are fetched lazily by GetSettings and cached until playerSettingsManager is
 * replaced, and a change to a page redraws its button through UpdateQuickKey. The gameInstance
 * setter moves registered local commands from the old instance to the new one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Common.Settings;
using Crossfire;
using CrossfireCore.Managers.SkillManagement;
using CrossfireCore.Managers.SpellManagement;
using TheBlackRoom.WinForms.Extensions;

namespace CrossfireClientCore.QuickKeys
{
    /// <summary>
    /// Quick key buttons: each sends the command of its player settings page
    /// ("quickkey" + ID) when clicked, and takes a command dropped onto it.
    /// </summary>
    public static class QuickKey
    {
        /// <summary>
        /// Per-button state. Settings is the cached page, null until GetSettings requests it.
        /// SettingsChanged is kept as one delegate so the same handler can be detached when the
        /// page is dropped.
        /// </summary>
        private class QuickKeyInfo
        {
            public string ID;
            public string Group;
            public string Display;
            /// <summary>
            /// Null when the key has no local command; only non-null ones are registered with a
            /// game instance.
            /// </summary>
            public string LocalCommand;
            public ToolStripButton Button;
            public GameSettingsQuickKey Settings;
            public PropertyChangedEventHandler SettingsChanged;
        }

        /// <summary>
        /// Holds one entry per ID, since CreateQuickKey first removes any earlier entry with the
        /// same ID.
        /// </summary>
        private static readonly List<QuickKeyInfo> _QuickKeys = new List<QuickKeyInfo>();
        private static GameInstance _gameInstance;
        private static SettingsManager _playerSettingsManager;

        /// <summary>
        /// Raised with the menu of commands offered for a drop, before it is shown.
        /// </summary>
        public static event EventHandler<QuickKeyContextMenuEventArgs> QuickKeyShowCommandsContextMenu;

        public static GameInstance gameInstance
        {
            get { return _gameInstance; }
            set
            {
                // Commands are unregistered from the old instance before the switch and registered
                // on the new one. A null old or new instance simply skips that half.
                foreach (var qk in _QuickKeys.Where(x => x.LocalCommand != null))
                    _gameInstance?.UserCommandManager.UnregisterLocalCommand(qk.LocalCommand);
                _gameInstance = value;
                foreach (var qk in _QuickKeys.Where(x => x.LocalCommand != null))
                    RegisterLocalCommand(qk);
            }
        }

        /// <summary>
        /// The quick keys are enabled only while player settings are set.
        /// </summary>
        public static SettingsManager playerSettingsManager
        {
            get { return _playerSettingsManager; }
            set
            {
                _playerSettingsManager = value;
                // Every cached page belongs to the previous manager, so each one is detached and
                // cleared. UpdateQuickKey then calls GetSettings, which requests a page from the
                // new manager; while the manager is null, the button stays disabled.
                foreach (var qk in _QuickKeys)
                {
                    if (qk.Settings != null)
                        qk.Settings.PropertyChanged -= qk.SettingsChanged;
                    qk.Settings = null;
                    UpdateQuickKey(qk);
                }
            }
        }

        /// <summary>
        /// Creates the button of a quick key; returns null when the ID is already in use. With
        /// registerLocalCommand the local command "quickkey" + ID clicks it.
        /// </summary>
        public static ToolStripButton CreateQuickKey(string id, bool registerLocalCommand, string group = null, string display = null)
        {
            // A new main window makes its buttons again.
            _QuickKeys.RemoveAll(x => x.ID == id);

            var qk = new QuickKeyInfo
            {
                ID = id,
                Group = group,
                Display = display ?? "Quick Key " + id,
                LocalCommand = registerLocalCommand ? "quickkey" + id : null,
                Button = new ToolStripButton { AllowDrop = true },
            };
            // The handler is stored so playerSettingsManager can unsubscribe it later. It
            // refreshes the button on any property change of the page.
            qk.SettingsChanged = (s, e) => UpdateQuickKey(qk);
            qk.Button.Click += (s, e) => ExecuteQuickKey(qk);
            // The drop is accepted with a Link effect only when GetDropChoices recognises the
            // data, so unrecognised data shows no drop.
            qk.Button.DragEnter += (s, e) => e.Effect = GetDropChoices(e.Data) != null ? DragDropEffects.Link : DragDropEffects.None;
            qk.Button.DragDrop += (s, e) => DropOnQuickKey(qk, e.Data);
            _QuickKeys.Add(qk);

            // Registration needs gameInstance. If it is still null, the gameInstance setter
            // registers the command later.
            if (qk.LocalCommand != null)
                RegisterLocalCommand(qk);
            // Sets the enabled state, text, tooltip and image from the settings, requesting the
            // page when player settings are available.
            UpdateQuickKey(qk);
            return qk.Button;
        }

        /// <summary>
        /// Returns null for a button that is not a quick key.
        /// </summary>
        public static string GetQuickKeyID(ToolStripItem item)
        {
            return _QuickKeys.FirstOrDefault(x => x.Button == item)?.ID;
        }

        /// <summary>
        /// Returns null while no player settings are set or for an unknown ID.
        /// </summary>
        public static GameSettingsQuickKey GetSettings(string id)
        {
            var qk = _QuickKeys.FirstOrDefault(x => x.ID == id);
            if (qk == null || _playerSettingsManager == null)
                return null;

            if (qk.Settings == null)
            {
                // The page is requested once per manager and cached. Its key, "quickkey" + id,
                // matches the local command name, and from here on its changes drive
                // UpdateQuickKey.
                qk.Settings = _playerSettingsManager.RequestSettingsPage<GameSettingsQuickKey>("quickkey" + id, qk.Group, qk.Display);
                qk.Settings.SetLocalCommand(qk.LocalCommand);
                qk.Settings.PropertyChanged += qk.SettingsChanged;
            }
            return qk.Settings;
        }

        public static void ClearQuickKey(string id)
        {
            var settings = GetSettings(id);
            if (settings == null)
                return;

            // Empty strings and face 0 are the values UpdateQuickKey treats as unset: the button
            // gets no text, the plain tooltip and no image.
            settings.QuickKeyCommand = "";
            settings.QuickKeyTitle = "";
            settings.QuickKeyFace = 0;
        }

        private static void RegisterLocalCommand(QuickKeyInfo qk)
        {
            // The command's parameters are ignored. The click is marshalled to the button owner's
            // thread, and PerformClick goes through ExecuteQuickKey just like a mouse click.
            _gameInstance?.UserCommandManager.RegisterLocalCommand(qk.LocalCommand,
                (command, parameters) => OnUIThread(qk.Button, () => qk.Button.PerformClick()),
                "Runs " + qk.Display);
        }

        private static void ExecuteQuickKey(QuickKeyInfo qk)
        {
            var settings = GetSettings(qk.ID);
            // Disabled or blank keys do nothing. Otherwise the stored command is passed on
            // unchanged.
            if (settings == null || string.IsNullOrWhiteSpace(settings.QuickKeyCommand))
                return;

            _gameInstance?.ExecuteUserCommand(settings.QuickKeyCommand);
        }

        private static void UpdateQuickKey(QuickKeyInfo qk)
        {
            var settings = GetSettings(qk.ID);
            // Text prefers the title and falls back to the command. With no settings, the text is
            // null and the button is disabled. Example: title "" and command "say hi" give text
            // "say hi" and tooltip "Quick Key 1: say hi".
            OnUIThread(qk.Button, () =>
            {
                qk.Button.Enabled = settings != null;
                qk.Button.Text = string.IsNullOrEmpty(settings?.QuickKeyTitle) ? settings?.QuickKeyCommand : settings.QuickKeyTitle;
                qk.Button.ToolTipText = string.IsNullOrEmpty(settings?.QuickKeyCommand) ? qk.Display : $"{qk.Display}: {settings.QuickKeyCommand}";
                // The image is cleared first and set again only when a face is stored. That face
                // may arrive later, and its callback then sets the image on the UI thread.
                qk.Button.Image = null;
            });

            // Face 0 means no face, so no image is requested.
            if (settings != null && settings.QuickKeyFace != 0)
                _gameInstance?.FaceManager.SetFace(settings.QuickKeyFace, face => OnUIThread(qk.Button, () => qk.Button.Image = face));
        }

        /// <summary>
        /// The commands a drop offers: a string, QuickKeyParams, an array of them, a spell or a
        /// skill; null for anything else.
        /// </summary>
        private static QuickKeyParams[] GetDropChoices(IDataObject data)
        {
            // The formats are checked in order, so data carrying several formats uses the first
            // match. A plain string serves as both title and command.
            if (data.GetData(typeof(string)) is string text)
                return new[] { new QuickKeyParams { Title = text, Command = text } };
            if (data.GetData(typeof(QuickKeyParams)) is QuickKeyParams param)
                return new[] { param };
            if (data.GetData(typeof(QuickKeyParams[])) is QuickKeyParams[] choices)
                return choices;
            if (data.GetData(typeof(Spell)) is Spell spell)
                return new[]
                {
                    new QuickKeyParams { Title = "Cast " + spell.Name, Command = "cast " + spell.Name },
                    new QuickKeyParams { Title = "Invoke " + spell.Name, Command = "invoke " + spell.Name },
                };
            // A skill is offered only when its ID is in the server's skill list, because the
            // commands use the name from there.
            if (data.GetData(typeof(Skill)) is Skill skill &&
                _gameInstance != null && _gameInstance.InfoManager.Skills.TryGetValue(skill.SkillID, out var skillInfo))
                return new[]
                {
                    new QuickKeyParams { Title = "Use " + skillInfo.Name, Command = "use_skill " + skillInfo.Name },
                    new QuickKeyParams { Title = "Ready " + skillInfo.Name, Command = "ready_skill " + skillInfo.Name },
                };
            return null;
        }

        /// <summary>
        /// One choice is set at once; several are offered in a menu at the mouse.
        /// </summary>
        private static void DropOnQuickKey(QuickKeyInfo qk, IDataObject data)
        {
            var choices = GetDropChoices(data);
            if (choices == null)
                return;

            // A single choice is stored without showing a menu.
            if (choices.Length == 1)
            {
                SetQuickKey(qk, choices[0]);
                return;
            }

            var menu = new ContextMenuStrip();
            foreach (var choice in choices)
            {
                // QuickKeyParamMenuItem entries show their own Text in the menu, and others show
                // their Title. Each item's handler stores the choice captured for it.
                var text = (choice as QuickKeyParamMenuItem)?.Text ?? choice.Title;
                menu.Items.Add(text, null, (s, e) => SetQuickKey(qk, choice));
            }
            // Dispose is queued on the owner's thread after the menu closes, rather than run
            // inside its own Closed handler. Without an owner, the menu is not disposed here.
            menu.Closed += (s, e) => qk.Button.Owner?.BeginInvoke((Action)menu.Dispose);
            QuickKeyShowCommandsContextMenu?.Invoke(null, new QuickKeyContextMenuEventArgs(menu));
            menu.Show(Cursor.Position);
        }

        private static void SetQuickKey(QuickKeyInfo qk, QuickKeyParams param)
        {
            var settings = GetSettings(qk.ID);
            if (settings == null)
                return;

            // A null title or command is stored as an empty string, which UpdateQuickKey treats as
            // unset.
            settings.QuickKeyTitle = param.Title ?? "";
            settings.QuickKeyCommand = param.Command ?? "";
        }

        private static void OnUIThread(ToolStripItem item, MethodInvoker code)
        {
            // A button with no owner is not on a strip yet, so the code runs directly on the
            // calling thread.
            if (item.Owner != null)
                item.Owner.UIThread(code);
            else
                code();
        }
    }

    /// <summary>
    /// Carries the drop menu to QuickKeyShowCommandsContextMenu subscribers so they can change it
    /// before it is shown. The sender is null because QuickKey is static.
    /// </summary>
    public class QuickKeyContextMenuEventArgs : EventArgs
    {
        public QuickKeyContextMenuEventArgs(ContextMenuStrip contextMenuStrip)
        {
            QuickKeyContextMenuStrip = contextMenuStrip;
        }

        public ContextMenuStrip QuickKeyContextMenuStrip { get; }
    }
}
