/*
 * Lets the player pick a character from the account list or build a new one. AccountPlayer events
 * fill a locked list on the sender's thread, and FillPlayers rebuilds the list view from it. On
 * Load, the race, class and starting-map choices are filled from the InfoManager, and one spinner
 * is created for each stat name in newcharinfo. Selecting the first preset then fills the creation
 * fields. Play sends the selected name, and CreatePlayer sends the name, the password and option
 * strings built from the fields. A Player event with a non-zero tag closes the dialog with OK, and
 * a failure is shown in the error label.
 */
using Common.WinForms;
using CrossfireCore.ServerInterface;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TheBlackRoom.WinForms.Extensions;

namespace Crossfire.GameDialog
{
    /// <summary>
    /// Lists the account's characters to play, or creates a new one from the races, classes,
    /// starting maps and stat rules the server sent. The server's player answer ends the dialog
    /// with OK.
    /// </summary>
    public class GameDialogChoosePlayer : GameDialogBase
    {
        /// <summary>
        /// Filled from the server's reader thread, from the event right after the one that opens
        /// this dialog, so possibly before the list view has a handle.
        /// </summary>
        private readonly List<MessageHandler.AccountPlayerEventArgs> _players = new List<MessageHandler.AccountPlayerEventArgs>();
        /// <summary>
        /// There is one spinner for each server stat name, in the server's order. ApplyPreset
        /// relies on that order, and CreatePlayer reads each stat's name from the spinner's Tag.
        /// </summary>
        private readonly List<NumericUpDown> _stats = new List<NumericUpDown>();
        /// <summary>
        /// The total from newcharinfo "points", or 0 when that value is missing or does not parse.
        /// </summary>
        private int _points;
        /// <summary>
        /// Three raw comma-separated preset strings, indexed in the same way as cbPreset's items.
        /// </summary>
        private string[] _presets;

        /// <summary>
        /// With MultiSelect off, SelectedItems[0] is the only selection. With HideSelection off,
        /// the row stays highlighted when focus moves to the Play button.
        /// </summary>
        private readonly ListView lvPlayers = new ListView() { View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
        /// <summary>
        /// Holds the 32×32 faces, keyed by the face number as a string.
        /// </summary>
        private readonly ImageList ilFaces = new ImageList() { ImageSize = new Size(32, 32), ColorDepth = ColorDepth.Depth32Bit };
        private readonly TextBox txtName = new TextBox();
        private readonly TextBox txtPassword = new TextBox() { UseSystemPasswordChar = true };
        /// <summary>
        /// DropDownList allows only the listed items, so SelectedItem is either one of the server's
        /// values or null.
        /// </summary>
        private readonly ComboBox cbPreset = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox cbRace = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox cbClass = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox cbMap = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly Label lblPoints = new Label();
        private readonly Label lblError = new Label() { ForeColor = Color.Firebrick };

        public GameDialogChoosePlayer()
        {
            this.ClientSize = new Size(640, 470);
            this.EscapeKeyDialogResult = DialogResult.Cancel;
            this.Load += GameDialogChoosePlayer_Load;

            var lblTitle = new Label() { Text = "Choose Character", Font = new Font("Calibri", 21.75F), AutoSize = true, Location = new Point(16, 12) };
            lblTitle.EnableMoveFormOnMouseDown();
            var btnPlay = new Button() { Text = "Play" };
            var btnCreate = new Button() { Text = "Create character" };
            var llDisconnect = new LinkLabel() { Text = "Disconnect", AutoSize = true };
            var llQuit = new LinkLabel() { Text = "Quit Crossfire", AutoSize = true };
            btnPlay.Click += (s, e) => Play();
            lvPlayers.DoubleClick += (s, e) => Play();
            btnCreate.Click += (s, e) => CreatePlayer();
            // The preset index selects from _presets directly. _presets is filled in Load before
            // the first selection change.
            cbPreset.SelectedIndexChanged += (s, e) => ApplyPreset(_presets[cbPreset.SelectedIndex]);
            llDisconnect.LinkClicked += (s, e) => this.DialogResult = DialogResult.Cancel;
            llQuit.LinkClicked += (s, e) => this.DialogResult = DialogResult.Abort;

            lvPlayers.SmallImageList = ilFaces;
            lvPlayers.Columns.Add("Name", 100);
            lvPlayers.Columns.Add("Race", 70);
            lvPlayers.Columns.Add("Class", 70);
            lvPlayers.Columns.Add("Level", 45);

            this.Controls.Add(lblTitle);
            AddControl(lvPlayers, 16, 64, 300).Height = 300;
            AddControl(btnPlay, 216, 372, 100);
            AddControl(new Label() { Text = "New character", Font = new Font(Font, FontStyle.Bold) }, 336, 64, 200);
            AddRow("Name", txtName, 90);
            AddRow("Password", txtPassword, 120);
            AddRow("Preset", cbPreset, 150);
            AddRow("Race", cbRace, 180);
            AddRow("Class", cbClass, 210);
            AddRow("Start", cbMap, 240);
            AddControl(lblPoints, 336, 270, 250);
            AddControl(btnCreate, 506, 372, 120);
            AddControl(lblError, 16, 402, 610).Height = 36;
            AddControl(llDisconnect, 16, 442, 0);
            AddControl(llQuit, 520, 442, 0);
        }

        /// <summary>
        /// The label sits 3 px lower than its control so that their text lines up; labels start at
        /// x 336 and controls at x 410.
        /// </summary>
        private void AddRow(string text, Control control, int y)
        {
            AddControl(new Label() { Text = text }, 336, y + 3, 70);
            AddControl(control, 410, y, 216);
        }

        protected override void HookGameInstance(GameInstance gameInstance)
        {
            gameInstance.ServerToClient.AccountPlayer += ServerToClient_AccountPlayer;
            gameInstance.ServerToClient.Failure += ServerToClient_Failure;
            gameInstance.ServerToClient.Player += ServerToClient_Player;
        }

        protected override void UnhookGameInstance(GameInstance gameInstance)
        {
            gameInstance.ServerToClient.AccountPlayer -= ServerToClient_AccountPlayer;
            gameInstance.ServerToClient.Failure -= ServerToClient_Failure;
            gameInstance.ServerToClient.Player -= ServerToClient_Player;
        }

        protected override void OnDisconnected()
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// The choices come from the InfoManager's replies to the requestinfo calls made at login,
        /// the stats as newcharinfo describes them ("statname Str Dex ...", "statrange 3 18",
        /// "points 84").
        /// </summary>
        private void GameDialogChoosePlayer_Load(object sender, EventArgs e)
        {
            // Players that arrived before the handle existed were only collected, so they are
            // shown here.
            FillPlayers();

            var info = gameInstance.InfoManager;
            // A list the server never sent leaves the matching combo box empty.
            cbRace.Items.AddRange(info.Races?.ToArray() ?? new object[0]);
            cbClass.Items.AddRange(info.Classes?.ToArray() ?? new object[0]);
            cbMap.Items.AddRange(info.StartingMaps?.ToArray() ?? new object[0]);
            // The first starting map is preselected; race and class are left for the preset to
            // pick.
            if (cbMap.Items.Count > 0)
                cbMap.SelectedIndex = 0;

            var newCharInfo = info.NewCharInfo ?? new Dictionary<string, string>();
            newCharInfo.TryGetValue("points", out var points);
            int.TryParse(points, out _points);
            newCharInfo.TryGetValue("statrange", out var statRange);
            // "3 18" becomes the range [3, 18]. A missing statrange falls back to "1 20".
            var range = (statRange ?? "1 20").Split(' ').Select(int.Parse).ToArray();
            newCharInfo.TryGetValue("statname", out var statNames);

            var x = 336;
            // "Str Dex Con" yields three spinners at x 336, 378 and 420. Empty entries from
            // repeated spaces are dropped.
            foreach (var statName in (statNames ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                AddControl(new Label() { Text = statName, TextAlign = ContentAlignment.MiddleCenter }, x, 296, 40);
                // Each stat starts at the minimum. The Tag keeps the stat name for the option
                // strings built in CreatePlayer.
                var stat = new NumericUpDown() { Minimum = range[0], Maximum = range[1], Value = range[0], Tag = statName };
                stat.ValueChanged += (s, a) => ShowPoints();
                _stats.Add((NumericUpDown)AddControl(stat, x, 318, 40));
                x += 42;
            }

            var presets = settingsManager.RequestSettingsPage<GameSettingsCreatePlayer>(GameSettingsCreatePlayer.ID, null, null);
            // Three slots are read from the settings page, one for each preset.
            _presets = new[] { presets.CharacterPreset1, presets.CharacterPreset2, presets.CharacterPreset3 };
            // The combo box shows only each preset's first comma field, its title.
            cbPreset.Items.AddRange(_presets.Select(x => x.Split(',')[0]).ToArray());
            // This selection raises SelectedIndexChanged, so preset 1 fills the name, race, class,
            // start and stats as the dialog opens.
            cbPreset.SelectedIndex = 0;
        }

        private void FillPlayers()
        {
            // The whole list view is rebuilt from _players on every call.
            lvPlayers.Items.Clear();
            // The lock is needed because ServerToClient_AccountPlayer writes _players from another
            // thread.
            lock (_players)
            {
                foreach (var player in _players)
                {
                    var item = lvPlayers.Items.Add(new ListViewItem(new[] { player.Name, player.Race, player.Class, player.Level.ToString() }));
                    // Face 0 is skipped. Other faces come through a FaceManager callback that may
                    // run later on another thread, so the image is added and assigned via
                    // lvPlayers.UIThread.
                    if (player.FaceNumber != 0)
                        gameInstance.FaceManager.SetFace(player.FaceNumber, face => lvPlayers.UIThread(() =>
                        {
                            ilFaces.Images.Add(player.FaceNumber.ToString(), face);
                            item.ImageKey = player.FaceNumber.ToString();
                        }));
                }
            }
            // The first character is preselected, so Play works without a click.
            if (lvPlayers.Items.Count > 0)
                lvPlayers.Items[0].Selected = true;
        }

        /// <summary>
        /// Preset fields: title, name, race, racechoice, class, classchoice, start, then the stats
        /// in the server's statname order. A race or class matches the arch name it begins, so
        /// "Human" picks "human_player".
        /// </summary>
        private void ApplyPreset(string preset)
        {
            var fields = preset.Split(',');
            // An empty name field keeps whatever name was already typed.
            if (!string.IsNullOrEmpty(fields[1]))
                txtName.Text = fields[1];
            // An empty race field matches the first race, since every string starts with the empty
            // string. When nothing matches, the current choice is kept.
            cbRace.SelectedItem = cbRace.Items.OfType<string>().FirstOrDefault(x => x.StartsWith(fields[2], StringComparison.OrdinalIgnoreCase)) ?? cbRace.SelectedItem;
            cbClass.SelectedItem = cbClass.Items.OfType<string>().FirstOrDefault(x => x.StartsWith(fields[4], StringComparison.OrdinalIgnoreCase)) ?? cbClass.SelectedItem;
            // A starting map matches on either its arch name or its display name, ignoring case.
            // The current map is kept when nothing matches.
            cbMap.SelectedItem = cbMap.Items.OfType<CrossfireCore.Managers.InfoManagement.InfoManager.StartingMapInfo>()
                .FirstOrDefault(x => string.Equals(x.ArchName, fields[6], StringComparison.OrdinalIgnoreCase) || string.Equals(x.Name, fields[6], StringComparison.OrdinalIgnoreCase)) ?? cbMap.SelectedItem;
            // Stat fields start at index 7. For example, seven spinners and a preset with 10
            // fields set only the first three stats.
            for (var i = 0; i < _stats.Count && i + 7 < fields.Length; i++)
            {
                // Values are clamped to the spinner's range, so 25 with a range of 3 to 18 becomes
                // 18. A field that does not parse leaves that stat unchanged.
                if (decimal.TryParse(fields[i + 7], out var value))
                    _stats[i].Value = Math.Max(_stats[i].Minimum, Math.Min(_stats[i].Maximum, value));
            }
            ShowPoints();
        }

        private void ShowPoints()
        {
            // For example, 84 points and seven stats at 12 show 0. The result can go negative,
            // since spending more than the total is not blocked here.
            lblPoints.Text = $"Points left: {_points - _stats.Sum(x => (int)x.Value)}";
        }

        private void Play()
        {
            // Without a selection, the click is silently ignored.
            if (lvPlayers.SelectedItems.Count == 0)
                return;

            lblError.Text = string.Empty;
            // The item's Text is the Name column, so the character's name is what gets sent.
            gameInstance.ClientToServer.SendAccountPlay(lvPlayers.SelectedItems[0].Text);
        }

        private void CreatePlayer()
        {
            if (string.IsNullOrWhiteSpace(txtName.Text) || string.IsNullOrEmpty(txtPassword.Text) || cbRace.SelectedItem == null || cbClass.SelectedItem == null)
            {
                lblError.Text = "Enter a name and password and choose a race and class";
                return;
            }

            // The options come out like "race human_player", "class …", one line for each stat
            // such as "Str 15", then "starting_map …" when a map is chosen.
            var options = new List<string>() { $"race {cbRace.SelectedItem}", $"class {cbClass.SelectedItem}" };
            options.AddRange(_stats.Select(x => $"{x.Tag} {x.Value}"));
            // The starting_map option is added only when the selected item is a StartingMapInfo.
            if (cbMap.SelectedItem is CrossfireCore.Managers.InfoManagement.InfoManager.StartingMapInfo map)
                options.Add($"starting_map {map.ArchName}");

            lblError.Text = string.Empty;
            gameInstance.ClientToServer.SendCreatePlayer(txtName.Text, txtPassword.Text, options.ToArray());
        }

        /// <summary>
        /// Number 0 starts a new list (after a login the dialog opens on it), then one event per
        /// character.
        /// </summary>
        private void ServerToClient_AccountPlayer(object sender, MessageHandler.AccountPlayerEventArgs e)
        {
            // Number 0 starts a new list, so it clears _players; every other number appends the
            // event itself.
            lock (_players)
            {
                if (e.PlayerNumber == 0)
                    _players.Clear();
                else
                    _players.Add(e);
            }

            // Before the handle exists, marshalling is skipped, and Load's call to FillPlayers
            // shows what was collected.
            if (IsHandleCreated)
                this.UIThread(FillPlayers);
        }

        private void ServerToClient_Failure(object sender, MessageHandler.FailureEventArgs e)
        {
            this.UIThread(() => lblError.Text = e.FailureString);
        }

        private void ServerToClient_Player(object sender, MessageHandler.PlayerEventArgs e)
        {
            // A tag of 0 is ignored; any other tag ends the dialog with OK.
            if (e.tag != 0)
                this.UIThread(() => this.DialogResult = DialogResult.OK);
        }
    }
}
