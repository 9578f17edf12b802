using System;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using Common.Settings;
using CrossfireClientPluginIRC;
using Meebey.SmartIrc4net;
using Xunit;

namespace Crossfire.Tests
{
    /// <summary>
    /// The IRC panel against the IRC server (ngircd) that .ci/run starts on 127.0.0.1:6667.
    /// </summary>
    public class IrcPanelTests
    {
        static readonly BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// Set up as the program's loader does, with settings in new temporary files.
        /// </summary>
        static GamePanelIRCChat NewPanel()
        {
            var panel = new GamePanelIRCChat();
            panel.SetupGamePanel();
            panel.gameInstance = new GameInstance();
            panel.settingsManager = new SettingsManager(Path.GetTempFileName(), "Settings");
            panel.themeManager = new SettingsManager(Path.GetTempFileName(), "Theme");
            panel.CreateControl();
            return panel;
        }

        /// <summary>
        /// What the Connect button does once the nick prompt is answered, with the server address
        /// set to this machine's IRC server.
        /// </summary>
        static void Connect(GamePanelIRCChat panel, string nick)
        {
            typeof(GamePanelIRCChat).GetField("_ircNick", Private).SetValue(panel, nick);
            var settings = (GameSettingsIRCChat)typeof(GamePanelIRCChat).GetField("gsIRCChat", Private).GetValue(panel);
            settings.IRCAddress = "127.0.0.1";
            ((IrcClient)typeof(GamePanelIRCChat).GetField("_ircClient", Private).GetValue(panel)).Connect(settings.IRCAddress, settings.IRCPort);
        }

        /// <summary>
        /// Waits, pumping the panel's messages, until its message box shows the text.
        /// </summary>
        static void WaitShown(GamePanelIRCChat panel, string text)
        {
            var box = panel.Controls.Find("rtbMessages", true)[0];
            LoadedPanel.Until(() => box.Text.Contains(text), 10000);
            Assert.Contains(text, box.Text);
        }

        /// <summary>
        /// A second IRC client: registers the nick and joins the channel.
        /// </summary>
        static StreamReader OtherClient(string nick, out StreamWriter writer)
        {
            var tcp = new TcpClient("127.0.0.1", 6667) { ReceiveTimeout = 10000 };
            var reader = new StreamReader(tcp.GetStream());
            writer = new StreamWriter(tcp.GetStream()) { NewLine = "\r\n", AutoFlush = true };
            writer.WriteLine("NICK " + nick);
            writer.WriteLine("USER " + nick + " 0 * :" + nick);
            writer.WriteLine("JOIN #crossfire");
            ReadUntil(reader, " 366 ");
            return reader;
        }

        static string ReadUntil(StreamReader reader, string text)
        {
            string line;
            while ((line = reader.ReadLine()) != null && !line.Contains(text)) { }
            Assert.NotNull(line);
            return line;
        }

        static string NewNick(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 6);

        [Fact]
        public void PanelJoinsTheChannelShowsAnotherClientsMessageAndSendsItsOwn()
        {
            var other = NewNick("other");
            var reader = OtherClient(other, out var writer);
            using (reader)
            using (var panel = NewPanel())
            {
                var nick = NewNick("panel");
                Connect(panel, nick);
                WaitShown(panel, nick + " joined #crossfire");

                writer.WriteLine("PRIVMSG #crossfire :hello panel");
                WaitShown(panel, "<" + other + " to #crossfire> hello panel");

                // Digits after a two-digit colour code and letters past Latin-1 are text.
                writer.WriteLine("PRIVMSG #crossfire :\u000304" + "2 apples \u0402");
                WaitShown(panel, "> 2 apples \u0402");

                Assert.True(panel.SendIRCMessage("hello " + other));
                WaitShown(panel, "<" + nick + " to #crossfire> hello " + other);
                Assert.StartsWith(":" + nick + "!", ReadUntil(reader, "PRIVMSG #crossfire :hello " + other));
            }
        }

        [Fact]
        public void NickInUseIsShown()
        {
            var taken = NewNick("taken");
            using (OtherClient(taken, out _))
            using (var panel = NewPanel())
            {
                Connect(panel, taken);
                WaitShown(panel, "** " + taken + " Nickname already in use **");
            }
        }
    }
}
