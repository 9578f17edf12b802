/*
 * Builds a fixed-layout login form, fills it on Load from the saved recent-server entry whose host
 * and port match the current connection, and sends either an account login or a new-account
 * request with the typed name and password. Server failures are copied into the error label. The
 * first accountplayers event (number 0) writes the entered values back to that entry and saves the
 * list. Server events are marshalled with UIThread before they touch controls. Disconnect closes
 * the dialog with Cancel and Quit closes it with Abort.
 */
using Common.WinForms;
using CrossfireCore.ServerInterface;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TheBlackRoom.WinForms.Extensions;

namespace Crossfire.GameDialog
{
    /// <summary>
    /// Asks for the account name and password when the server uses account logins, and logs in
    /// or creates the account. The server's accountplayers answer ends the dialog with OK.
    /// </summary>
    public class GameDialogAccountLogin : GameDialogBase
    {
        /// <summary>
        /// Loaded in the Load handler and kept so that the same list object can be saved after a
        /// successful login; it is null before Load.
        /// </summary>
        private RecentServerList _recentServerList;
        /// <summary>
        /// The saved entry for this host and port, or null when none exists; when it is null,
        /// nothing is prefilled or saved.
        /// </summary>
        private RecentServerInfo _recentServerInfo;

        private readonly TextBox txtUserName = new TextBox();
        private readonly TextBox txtPassword = new TextBox() { UseSystemPasswordChar = true };
        private readonly CheckBox cbSavePassword = new CheckBox() { Text = "Save password" };
        private readonly Label lblError = new Label() { ForeColor = Color.Firebrick };

        public GameDialogAccountLogin()
        {
            this.ClientSize = new Size(360, 270);
            // Escape gives the same result as the Disconnect link.
            this.EscapeKeyDialogResult = DialogResult.Cancel;
            this.Load += GameDialogAccountLogin_Load;

            var lblTitle = new Label() { Text = "Account Login", Font = new Font("Calibri", 21.75F), AutoSize = true, Location = new Point(16, 12) };
            lblTitle.EnableMoveFormOnMouseDown();
            var btnLogin = new Button() { Text = "Log in" };
            var btnCreateAccount = new Button() { Text = "Create account" };
            var llDisconnect = new LinkLabel() { Text = "Disconnect", AutoSize = true };
            var llQuit = new LinkLabel() { Text = "Quit Crossfire", AutoSize = true };
            // Both buttons go through SendAccount and differ only in the newAccount flag.
            btnLogin.Click += (s, e) => SendAccount(false);
            btnCreateAccount.Click += (s, e) => SendAccount(true);
            // Cancel and Abort are different results, so the caller can tell Disconnect from Quit
            // through DialogResult.
            llDisconnect.LinkClicked += (s, e) => this.DialogResult = DialogResult.Cancel;
            llQuit.LinkClicked += (s, e) => this.DialogResult = DialogResult.Abort;
            // Enter logs in; it never creates an account.
            this.AcceptButton = btnLogin;

            this.Controls.Add(lblTitle);
            AddControl(new Label() { Text = "Account name" }, 16, 66, 100);
            AddControl(txtUserName, 120, 64, 220);
            AddControl(new Label() { Text = "Password" }, 16, 96, 100);
            AddControl(txtPassword, 120, 94, 220);
            AddControl(cbSavePassword, 120, 122, 220);
            // The extra height leaves room for a server failure message that wraps onto a second
            // line.
            AddControl(lblError, 16, 150, 324).Height = 40;
            AddControl(btnLogin, 120, 196, 100);
            AddControl(btnCreateAccount, 230, 196, 110);
            AddControl(llDisconnect, 16, 240, 0);
            AddControl(llQuit, 250, 240, 0);
        }

        /// <summary>
        /// Each subscription here is undone in UnhookGameInstance, so the handlers stop reaching
        /// this dialog once it is unhooked.
        /// </summary>
        protected override void HookGameInstance(GameInstance gameInstance)
        {
            gameInstance.ServerToClient.Failure += ServerToClient_Failure;
            gameInstance.ServerToClient.AccountPlayer += ServerToClient_AccountPlayer;
        }

        protected override void UnhookGameInstance(GameInstance gameInstance)
        {
            gameInstance.ServerToClient.Failure -= ServerToClient_Failure;
            gameInstance.ServerToClient.AccountPlayer -= ServerToClient_AccountPlayer;
        }

        protected override void OnDisconnected()
        {
            // A lost connection ends the dialog with the same result as the Disconnect link.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Prefills from the recent-server entry the choose-server dialog made for this connection.
        /// </summary>
        private void GameDialogAccountLogin_Load(object sender, EventArgs e)
        {
            // The list is read fresh from storage every time the dialog opens.
            _recentServerList = RecentServerList.LoadRecents();
            // Both host and port must match, and the first matching entry wins if the list holds
            // duplicates.
            _recentServerInfo = _recentServerList.Servers.FirstOrDefault(x =>
                x.Host == gameInstance.Connection.Host && x.Port == gameInstance.Connection.Port);
            if (_recentServerInfo == null)
                return;

            txtUserName.Text = _recentServerInfo.UserName;
            cbSavePassword.Checked = _recentServerInfo.SavePassword;
            txtPassword.Text = _recentServerInfo.Password;
        }

        private void SendAccount(bool newAccount)
        {
            // The name must contain a non-space character, but the password only has to be
            // non-empty, so a password made of spaces is accepted.
            if (string.IsNullOrWhiteSpace(txtUserName.Text) || string.IsNullOrEmpty(txtPassword.Text))
            {
                lblError.Text = "Enter the account name and password";
                return;
            }

            lblError.Text = string.Empty;
            // The values are kept on the game instance as well as sent, so other code that reads
            // AccountUsername and AccountPassword sees what was entered.
            gameInstance.AccountUsername = txtUserName.Text;
            gameInstance.AccountPassword = txtPassword.Text;

            if (newAccount)
                gameInstance.ClientToServer.SendAccountNew(txtUserName.Text, txtPassword.Text);
            else
                gameInstance.ClientToServer.SendAccountLogin(txtUserName.Text, txtPassword.Text);
        }

        private void ServerToClient_Failure(object sender, MessageHandler.FailureEventArgs e)
        {
            // Each failure replaces the previous message rather than adding to it.
            this.UIThread(() => lblError.Text = e.FailureString);
        }

        /// <summary>
        /// The list that follows a successful login or new account; the name and password are
        /// then saved to the recent-server entry (Password last, as its setter reads the others).
        /// </summary>
        private void ServerToClient_AccountPlayer(object sender, MessageHandler.AccountPlayerEventArgs e)
        {
            // A list of three characters arrives as number 0 followed by three more events, so
            // only the first of them acts here.
            if (e.PlayerNumber != 0)
                return;

            this.UIThread(() =>
            {
                // With no saved entry for this server, the login still succeeds but nothing is
                // stored.
                if (_recentServerInfo != null)
                {
                    _recentServerInfo.UserName = txtUserName.Text;
                    _recentServerInfo.SavePassword = cbSavePassword.Checked;
                    _recentServerInfo.Password = txtPassword.Text;
                    _recentServerList.SaveRecents();
                }

                // Setting DialogResult closes the modal dialog.
                this.DialogResult = DialogResult.OK;
            });
        }
    }
}
