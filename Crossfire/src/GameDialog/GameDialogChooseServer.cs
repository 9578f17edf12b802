using Common.Drawing;
using Common.Settings;
using Common.Utility;
using Common.WinForms;
using Crossfire.Properties;
using Crossfire.Utility.Forms;
using CrossfireCore;
using CrossfireCore.ServerInterface;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TheBlackRoom.WinForms.Extensions;
using TheBlackRoom.WinForms.Helpers;

namespace Crossfire.GameDialog
{
    /// <summary>
    /// GameDialogChooseServer presents the choice to either connect to a private
    /// server and specify host & port, or connect to a public server via
    /// the meta server system, or cancel to connect to nothing.
    /// 
    /// This form will appear whenever the game first starts. This form
    /// will also appear if at any point during play the player quits the
    /// current server and disconnects.
    /// </summary>
    public partial class GameDialogChooseServer : GameDialogBase
    {
        /// <summary>
        /// Loaded in the Load handler; the Connected handler reads it, so a connection that
        /// completes before Load has run would hit a null list.
        /// </summary>
        private RecentServerList _recentServerList;
        /// <summary>
        /// Non-null only while the connecting status dialog is open. It is cleared on Connected or
        /// Disconnected, and in the dialog's close callback.
        /// </summary>
        private GameDialogStatus gdStatus;

        /// <summary>
        /// Set by LoadSettings and nulled by UnloadSettings; IsOfficial treats null as "no official
        /// server".
        /// </summary>
        private GameSettingsMetaServers gsMetaServers;
        /// <summary>
        /// Guards against overlapping refreshes. It is set on the UI thread and cleared on a pool
        /// thread by TasksDone once every fetch task has finished.
        /// </summary>
        private bool loadingMetaServers;

        public GameDialogChooseServer()
        {
            InitializeComponent();
            this.lblTitle.EnableMoveFormOnMouseDown();
            this.lblSubtitle1.EnableMoveFormOnMouseDown();
            this.lblSubtitle2.EnableMoveFormOnMouseDown();
            this.pbLogo.EnableMoveFormOnMouseDown();

            this.lbRecentServers.SetDoubleBuffered(true);
            this.lbMetaServers.SetDoubleBuffered(true);

            // we're not using WinFormUtils.AutoScrollListBox because we
            // specific mouse scroll wheel listbox scrolling when metaserver
            // can result in hundreds of scrolls, when really you want pages of scrolled.
            this.lbRecentServers.MouseWheel += listBox_MouseWheel;
            this.lbMetaServers.MouseWheel += listBox_MouseWheel;
        }

        protected override void HookGameInstance(GameInstance gameInstance)
        {
            gameInstance.Connection.OnStatusChanged += _connection_OnStatusChanged;
            gameInstance.Connection.OnError += _connection_OnError;
        }

        protected override void UnhookGameInstance(GameInstance gameInstance)
        {
            gameInstance.Connection.OnStatusChanged -= _connection_OnStatusChanged;
            gameInstance.Connection.OnError -= _connection_OnError;
        }

        protected override void LoadSettings(SettingsManager settingsManager)
        {
            base.LoadSettings(settingsManager);
            this.gsMetaServers = settingsManager.RequestSettingsPage<GameSettingsMetaServers>("metaservers", null, null);
        }

        protected override void UnloadSettings(SettingsManager settingsManager)
        {
            base.UnloadSettings(settingsManager);
            this.gsMetaServers = null;
        }
        #region Form Events

        private void FormChooseServer_Load(object sender, EventArgs e)
        {
            this._recentServerList = RecentServerList.LoadRecents();
            foreach (var recentServer in this._recentServerList.Servers)
            {
                lbRecentServers.Items.Add(recentServer);
            }

            this.LoadMetaServers();
        }
        #endregion

        private void _connection_OnError(object sender, ConnectionErrorEventArgs e)
        {
            this.UIThread(new MethodInvoker(() =>
            {
                MessageBox.Show(this, e.ErrorMessage, Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }));
        }

        /// <summary>
        /// Both outcomes close the status dialog. Only Connected records the server in the recent
        /// list and ends this dialog.
        /// </summary>
        private void _connection_OnStatusChanged(object sender, ConnectionStatusEventArgs e)
        {
            switch (e.Status)
            {
                case ConnectionStatuses.Disconnected:
                    this.UIThread(new MethodInvoker(() =>
                    {
                        if (this.gdStatus != null)
                        {
                            this.gdStatus.Close();
                            this.gdStatus = null;
                        }
                    }));
                    break;
                case ConnectionStatuses.Connected:
                    this.UIThread(new MethodInvoker(() =>
                    {
                        if (this.gdStatus != null)
                        {
                            this.gdStatus.Close();
                            this.gdStatus = null;
                        }

                        // this connection is succeed so add it to the recent list.
                        if (!string.IsNullOrWhiteSpace(this.gameInstance.Connection.Host))
                        {
                            // A recent entry matches on both host and port, so the same host on two
                            // ports is kept as two separate entries.
                            var recentServerInfo = _recentServerList.Servers.FirstOrDefault(x =>
                                x.Host == this.gameInstance.Connection.Host && x.Port == this.gameInstance.Connection.Port);

                            if (recentServerInfo != null)
                            {
                                // A known server is only reordered, so a description the user renamed
                                // survives reconnecting.
                                _recentServerList.MoveRecentToTop(recentServerInfo);
                            }
                            else if (recentServerInfo == null)
                            {
                                // A new entry takes the raw host as its description until the user
                                // renames it.
                                _recentServerList.AddRecent(new RecentServerInfo()
                                {
                                    Description = this.gameInstance.Connection.Host,
                                    Host = this.gameInstance.Connection.Host,
                                    Port = this.gameInstance.Connection.Port,
                                });
                            }
                        }

                        this.DialogResult = DialogResult.OK;
                    }));
                    break;
            }
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtHost.Text))
            {
                MessageBox.Show(this, "Missing Host", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            var host = this.txtHost.Text;
            var port = -1;

            // Splits at the first colon. "example:7000" gives host "example" and port 7000, and
            // "::1" gives an empty host and is rejected. With no colon the port stays -1, so
            // ConnectToServer uses 13327.
            if (host.IndexOf(":") != -1)
            {
                var hostAndPort = host;
                host = hostAndPort.Substring(0, hostAndPort.IndexOf(":"));
                if (string.IsNullOrWhiteSpace(host))
                {
                    MessageBox.Show(this, "Invalid Host", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                // Any text int.TryParse accepts passes, including 0 or a negative number.
                // ConnectToServer then swaps either of those for 13327.
                if (!int.TryParse(hostAndPort.Substring(hostAndPort.IndexOf(":") + 1), out port))
                {
                    MessageBox.Show(this, "Invalid Port", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }

            this.ConnectToServer(host, port);
        }

        private void llQuit_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // this event has been made formally consistent with
            // EscapeKeyDialogResult, which is DialogResult.Cancel
            this.DialogResult = DialogResult.Cancel;
        }

        private void llNoServer_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // client code should know that .abort here means it
            // shouldn't bother to try to register a connection.
            this.DialogResult = DialogResult.Abort;
        }

        /// <summary>
        /// Shared by both lists: each wheel notch scrolls five lines instead of the platform
        /// default.
        /// </summary>
        private void listBox_MouseWheel(object sender, MouseEventArgs e)
        {
            TheBlackRoom.WinForms.Helpers.ListBoxHelpers.ListBoxMouseWheelScrollHelper.ListBoxMouseWheelScroller(sender, e, 
                TheBlackRoom.WinForms.Helpers.ListBoxHelpers.ListBoxMouseWheelScrollAmounts.Mouse5Lines);
        }

        private void lbRecentServers_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Ignore invalid index, shouldn't happen
            if (e.Index == -1)
            {
                return;
            }

            var recentServer = lbRecentServers.Items[e.Index] as RecentServerInfo;
            if (recentServer == null)
            {
                return;
            }

            // The backcolor for the items
            var entryBackColor =
                EnumExtensions.LookupFlags(e.State, e.BackColor, new List<KeyValuePair<DrawItemState, Color>>()
                {
                    new KeyValuePair<DrawItemState, Color>(
                        DrawItemState.Selected | DrawItemState.HotLight, SystemColors.Highlight),

                    new KeyValuePair<DrawItemState, Color>(
                        DrawItemState.Selected, Color.FromArgb(217, 224, 248)),

                    new KeyValuePair<DrawItemState, Color>(
                        DrawItemState.HotLight, Color.FromArgb(201, 222, 245)),
                });

            // The forecolor for the items
            var entryForeColor =
                EnumExtensions.LookupFlags(e.State, SystemColors.WindowText, new List<KeyValuePair<DrawItemState, Color>>()
                {
                    new KeyValuePair<DrawItemState, Color>(
                        DrawItemState.Selected | DrawItemState.HotLight, SystemColors.HighlightText),

                    new KeyValuePair<DrawItemState, Color>(
                        DrawItemState.Selected, SystemColors.WindowText),

                    new KeyValuePair<DrawItemState, Color>(
                        DrawItemState.HotLight, SystemColors.WindowText),
                });

            e.DrawBackground(entryBackColor);
            var itemRect = e.Bounds;

            // Indent the item from the left and bottom, then split it into two halves: the
            // description on top and the host below, with the host indented a further 10 pixels.
            itemRect.Shrink(10, 0, 1, 0);
            var hostRect = default(Rectangle);
            // SliceTopPercent returns the top part and writes the remainder into hostRect, which
            // is why hostRect must be declared first.
            var descRect = itemRect.SliceTopPercent(0.5f, ref hostRect);
            hostRect.Shrink(10, 0, 0, 0);

            var descriptiontext = recentServer.Description;

            var hosttext = recentServer.Host;
            // 13327 is the same default port that ConnectToServer fills in, so a server on that
            // port shows only its host, for example "example", while any other port shows
            // "example:7000".
            if (recentServer.Port != 13327)
            {
                hosttext = string.Format("{0}:{1}",
                    recentServer.Host,
                    recentServer.Port);
            }

            using (var descriptionFormat = new StringFormat
            {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Center,
                FormatFlags = StringFormatFlags.NoClip,
                Trimming = StringTrimming.EllipsisCharacter,
                HotkeyPrefix = HotkeyPrefix.None
            })
            {
                // The description uses a font 4 points larger than the list font, in italics. The
                // font is created per draw and disposed right after.
                using (var descriptionFont = new Font(e.Font.FontFamily, e.Font.Size + 4, FontStyle.Italic))
                {
                    e.DrawString(descriptiontext, descRect, descriptionFont, entryForeColor, descriptionFormat);
                }

                e.DrawString(hosttext, hostRect, null, entryForeColor, descriptionFormat);
            }

            e.DrawFocusRectangle();
        }

        private void lbRecentServers_HottrackIndexChanged(object sender, EventArgs e)
        {
            this.Cursor = lbRecentServers.HottrackIndex == -1 ? Cursors.Default : Cursors.Hand;
            this.lbRecentServers.Invalidate();
        }

        private void lbRecentServers_MouseClick(object sender, MouseEventArgs e)
        {
            this.ConnectToRecentServer(lbRecentServers.HottrackIndex);
        }

        private void lbRecentServers_MouseDown(object sender, MouseEventArgs e)
        {
            // it would seem that right-clicking in a listbox doesn't change the selected index
            // This switches to the right-clicked item in the list, so the context menu
            // acts on the item under the mouse.
            if (e.Button == MouseButtons.Right)
            {
                // IndexFromPoint returns -1 over empty space, which clears the selection. The
                // context menu's Opening handler then cancels the menu.
                lbRecentServers.SelectedIndex = lbRecentServers.IndexFromPoint(e.Location);
            }
        }

        private void lbRecentServers_KeyDown(object sender, KeyEventArgs e)
        {
            // this is helpful for tabbing to these and selecting without using
            // mouse support
            if (e.KeyCode == Keys.Return)
            {
                this.ConnectToRecentServer(lbRecentServers.SelectedIndex);
            }
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // do not show the recent server list menu if no server is selected
            if (lbRecentServers.SelectedIndex == -1)
            {
                e.Cancel = true;
            }
        }

        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (lbRecentServers.SelectedIndex == -1 || lbRecentServers.SelectedIndex >= lbRecentServers.Items.Count)
            {
                return;
            }
            // Read the item before RemoveAt, because removing it shifts SelectedIndex.
            var selectedItem = lbRecentServers.Items[lbRecentServers.SelectedIndex] as RecentServerInfo;
            lbRecentServers.Items.RemoveAt(lbRecentServers.SelectedIndex);
            // The form's ListBox and the persisted list are separate copies and must both be
            // updated.
            this._recentServerList.RemoveRecent(selectedItem);
        }

        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (lbRecentServers.SelectedIndex == -1 || lbRecentServers.SelectedIndex >= lbRecentServers.Items.Count)
            {
                return;
            }
            var selectedItem = lbRecentServers.Items[lbRecentServers.SelectedIndex] as RecentServerInfo;

            var newName = FormPromptString.PromptString(this, "Server Description", selectedItem.Description);
            if (newName != null) // user cancelled, don't do anything.  
            {
                // The item object is shared with the persisted list, so changing it here updates
                // both. The list redraws the new text only on its next repaint.
                selectedItem.Description = newName;
                this._recentServerList.SaveRecents(); // save because no reason to reload whole form & file
            }
        }

        /// <summary>
        /// The user clicked on an item in the recent server list.
        /// </summary>
        /// <param name="index"></param>
        private void ConnectToRecentServer(int index)
        {
            if (index == -1 || index >= lbRecentServers.Items.Count)
            {
                return;
            }

            var selectedItem = lbRecentServers.Items[index] as RecentServerInfo;

            this.ConnectToServer(selectedItem.Host, selectedItem.Port, selectedItem.Description);
        }

        /// <summary>
        /// Try to connect to the server described by host and port.
        /// </summary>
        /// <param name="host">The host server</param>
        /// <param name="port">Optional: Defaults to 13327)</param>
        /// <param name="statusMessage">Optional: a nice description of the server</param>
        private void ConnectToServer(string host, int port = -1, string statusMessage = null)
        {
            if (string.IsNullOrWhiteSpace(host))
            {
                return;
            }
            // Zero and negative values both mean "use the default". A port above 65535 is passed
            // on unchanged.
            if (port <= 0)
            {
                port = 13327; // crossfire_1_0 port
            }
            if (string.IsNullOrWhiteSpace(statusMessage))
            {
                statusMessage = string.Format("{0}:{1}", host, port);
            }

            // Only a Disconnected connection starts a new attempt. Otherwise the user is told what
            // is already in progress.
            switch (this.gameInstance.Connection.ConnectionStatus)
            {
                case ConnectionStatuses.Disconnected:
                    {
                        // A false return means the failure was already reported through OnError,
                        // so the form stays open for another try.
                        if (!this.gameInstance.Connection.Connect(host, port))
                        {
                            // connect threw an exception, errorhandler will catch it and report it
                            // all we need to do is let the user retry when popup goes away
                            return;
                        }

                        // rentryipaddr, entrymetaserver can be resolved async, and the web request can
                        // get quite a long time
                        // it's probably easier just to show a status screen than hack some
                        // apparent connecting status bar in here.
                        {
                            // A second connect request while the status dialog is still open is
                            // ignored, so only one status dialog exists at a time.
                            if (this.gdStatus != null)
                            {
                                // zoom recursion, don't bother doing anything
                                return;
                            }

                            // you can actually fail an instant connection to localhost, before the dialog appears
                            if (this.gameInstance.Connection.ConnectionStatus != ConnectionStatuses.Connecting)
                            {
                                return;
                            }
                            
                            this.gdStatus = new GameDialogStatus()
                            {
                                gameInstance = this.gameInstance,
                                settingsManager = this.settingsManager,
                                SubTitle = host,
                                Description = statusMessage
                            };

                            // The callback runs when the status dialog closes. A cancel, or a
                            // close while still connecting, drops the pending connection. The
                            // field is cleared so the next attempt can open a new dialog.
                            this.gdStatus.ShowDialog(this, (rc) =>
                            {
                                if (rc == DialogResult.Cancel)
                                {
                                    this.gameInstance.Connection.Disconnect();
                                }
                                else if (this.gameInstance.Connection.ConnectionStatus == ConnectionStatuses.Connecting)
                                {
                                    this.gameInstance.Connection.Disconnect();
                                }

                                this.gdStatus = null;
                            });
                        }
                    }
                    break;
                case ConnectionStatuses.Connecting:
                    MessageBox.Show(this, "Already connecting", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                case ConnectionStatuses.Connected:
                    MessageBox.Show(this, "Already connected", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
            }
        }

        /// <summary>
        /// Pressing enter in txtManualHost performs connect action
        /// </summary>
        private void txtManualHost_KeyDown(object sender, KeyEventArgs e)
        {
            // this is helpful for tabbing to these and selecting without using
            // mouse support
            if (e.KeyCode == Keys.Return)
            {
                this.btnConnect_Click(sender, EventArgs.Empty);
                // Marking the key handled and suppressing it stops the default Enter handling,
                // such as the system beep.
                e.Handled = e.SuppressKeyPress = true;
            }
        }

        #region MetaServer

        private void llMetaServer_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.LoadMetaServers();
        }

        /// <summary>
        /// We have subscribed to a large selection of metaservers in order to
        /// make it more reliable to get at least one metaserver working.
        /// This will take the list of urls MetaServer has defined and load
        /// that list concurrently, reporting the servers found to the listbox
        /// with MetaServer.LoadMetaServers()
        /// </summary>
        private void LoadMetaServers()
        {
            // don't allow refreshing the metaserver list until the last call returns.
            if (this.loadingMetaServers)
            {
                MessageBox.Show(this, "Still waiting for all metaservers to respond", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Remove previous list of metaservers
            lbMetaServers.Items.Clear();

            this.loadingMetaServers = true;

            List<Task> tasks = new List<Task>();

            // Each metaserver URL is fetched on its own pool task, so one slow or dead metaserver
            // does not delay the others.
            foreach (var url in MetaServer.DefaultMetaServerURLs)
            {
                tasks.Add(Task.Run(() =>
                {
                    this.LoadMetaServer(url);
                }));
            }

            // The wait runs off the UI thread so the form stays responsive. The flag is cleared
            // only after every fetch has ended.
            Task.Run(() =>
            {
                this.TasksDone(tasks);
            });
        }

        private void TasksDone(List<Task> tasks)
        {
            // If a fetch task threw, WaitAll rethrows, the next line is skipped, and
            // loadingMetaServers stays true, which blocks any further refresh.
            Task.WaitAll(tasks.ToArray());
            this.loadingMetaServers = false;
        }

        private void LoadMetaServer(string url)
        {
            // Sorting applies only within one metaserver's results. Results from different
            // metaservers arrive in whatever order their tasks finish.
            foreach (var metaServer in MetaServer.LoadMetaServers(new string[] { url }).OrderBy(x => x.HostName))
            {
                // ListBox items can only be changed on the UI thread. Each server is added in its
                // own invoke, so the list fills in progressively.
                lbMetaServers.UIThread(new MethodInvoker(() =>
                {
                    // check if we know this metaserver already
                    if (lbMetaServers.Items.OfType<MetaServer>().Any(x => x.HostName == metaServer.HostName)) {
                        return;
                    }

                    // The official server is always inserted at index 0, ahead of any entries
                    // already added.
                    if (this.IsOfficial(metaServer)) { // add the official to the top of the servers
                        lbMetaServers.Items.Insert(0, metaServer);
                        return;
                    }
                    
                    lbMetaServers.Items.Add(metaServer);
                }));
            }
        }

        private bool IsOfficial(MetaServer metaServer)
        {
            if (this.gsMetaServers == null)
            {
                return false;
            }

            // Case-insensitive host comparison. It throws if OfficialServer or HostName is null.
            return this.gsMetaServers.OfficialServer.ToLower() == metaServer.HostName.ToLower();
        }

        private void lbMetaServers_DrawItem(object sender, DrawItemEventArgs e)
        {
            var lb = sender as ListBox;
            if (lb == null)
            {
                return;
            }

            if (e.Index == -1)
            {
                return;
            }

            var ms = lb.Items[e.Index] as MetaServer;
            if (ms == null)
            {
                return;
            }

            // The backcolor for the items
            var entryBackColor = 
                EnumExtensions.LookupFlags(e.State, e.BackColor, new List<KeyValuePair<DrawItemState, Color>>()
                {
                    new KeyValuePair<DrawItemState, Color>(
                        DrawItemState.Selected | DrawItemState.HotLight, SystemColors.Highlight),

                    new KeyValuePair<DrawItemState, Color>(
                        DrawItemState.Selected, Color.FromArgb(217, 224, 248)),

                    new KeyValuePair<DrawItemState, Color>(
                        DrawItemState.HotLight, Color.FromArgb(201, 222, 245)),
                });

            // The forecolor for the items
            var entryForeColor =
                EnumExtensions.LookupFlags(e.State, SystemColors.WindowText, new List<KeyValuePair<DrawItemState, Color>>()
                {
                    new KeyValuePair<DrawItemState, Color>(
                        DrawItemState.Selected | DrawItemState.HotLight, SystemColors.HighlightText),

                    new KeyValuePair<DrawItemState, Color>(
                        DrawItemState.Selected, SystemColors.WindowText),

                    new KeyValuePair<DrawItemState, Color>(
                        DrawItemState.HotLight, SystemColors.WindowText),
                });

            e.DrawBackground(entryBackColor);
            var itemRect = e.Bounds;

            itemRect.Shrink(10, 0, 1, 0);
            var bottomRect = default(Rectangle);
            // Top half for the hostname. The bottom half is split again into the comment line and
            // the players/version line, each a quarter of the item's height.
            var descRect = itemRect.SliceTopPercent(0.5f, ref bottomRect);
            
            bottomRect.Shrink(10, 0, 0, 0);
            

            var bottomBottomRect = default(Rectangle);
            var bottomTopRect = bottomRect.SliceTopPercent(0.5f, ref bottomBottomRect);

            if (IsOfficial(ms)) {
                // put an icon in front of the official server's name
                var descIcon = Resources.Animation_16x;

                // Take the icon's width from the left of the description area, so the hostname
                // text starts after the icon.
                var iconRect = descRect.SliceLeft(descIcon.Width, ref descRect);

                // have to scale over so .MiddleLeft has any effect
                var otherRect = new Rectangle(Point.Empty, descIcon.Size).ScaleAspect(iconRect).AlignInside(iconRect, ContentAlignment.MiddleLeft);
                e.Graphics.DrawImage(descIcon, otherRect);
            }

            var descriptiontext = string.Format("{0}", ms.HostName);
            var commentText = string.Format("{0}", ms.TextComment);
            var infotext = string.Format("Players: {0}  Version: {1}", ms.NumPlayers, ms.Version);
            
            using (var descriptionFormat = new StringFormat
            {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Center,
                FormatFlags = StringFormatFlags.NoClip,
                Trimming = StringTrimming.EllipsisCharacter,
                HotkeyPrefix = HotkeyPrefix.None
            })
            {
                using (var descriptionFont = new Font(e.Font.FontFamily, e.Font.Size + 4, FontStyle.Italic))
                {
                    e.DrawString(descriptiontext, descRect, descriptionFont, entryForeColor, descriptionFormat);
                }
                e.DrawString(commentText, bottomTopRect, null, entryForeColor, descriptionFormat);
                e.DrawString(infotext, bottomBottomRect, null, entryForeColor, descriptionFormat);
            }

            e.DrawFocusRectangle();
        }

        private void ConnectToMetaServer(int index)
        {
            if (index == -1 || index >= lbMetaServers.Items.Count)
            {
                return;
            }

            var selectedItem = lbMetaServers.Items[index] as MetaServer;

            this.ConnectToServer(selectedItem.HostName, selectedItem.Port, selectedItem.TextComment);
        }
        
        private void lbMetaServers_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicking uses the item under the mouse, not the selection, so a click always
            // connects to what is highlighted.
            this.ConnectToMetaServer(lbMetaServers.HottrackIndex);
        }

        private void lbMetaServers_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                lbMetaServers.SelectedIndex = lbMetaServers.IndexFromPoint(e.Location);
            }
        }

        private void lbMetaServers_KeyDown(object sender, KeyEventArgs e)
        {
            // this is helpful for tabbing to these and selecting without using
            // mouse support
            if (e.KeyCode == Keys.Return)
            {
                this.ConnectToMetaServer(lbMetaServers.SelectedIndex);
            }
        }
        
        private void lbMetaServers_HottrackIndexChanged(object sender, EventArgs e)
        {
            this.Cursor = lbMetaServers.HottrackIndex == -1 ? Cursors.Default : Cursors.Hand;
            this.lbMetaServers.Invalidate();
        }
        #endregion

    }
}
