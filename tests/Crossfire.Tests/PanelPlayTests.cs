using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Common.Settings;
using Common.WinForms.ActionMenuHelper;
using Crossfire.GamePanels;
using Crossfire.GamePanels.KnowledgePanel;
using Crossfire.GamePanels.QuestPanel;
using Crossfire.GamePanels.SkillPanel;
using Crossfire.GamePanels.SpellPanel;
using CrossfireCore.Managers.KnowledgeManagement;
using CrossfireCore.ServerInterface;
using Xunit;

namespace Crossfire.Tests
{
    public class PanelPlayTests
    {
        static T GetField<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>
        /// A panel set up as FormMain.InitGamePanel does, with settings and theme on temp files.
        /// </summary>
        static T SetupPanel<T>(GameInstance game) where T : GamePanelBase, new()
        {
            var folder = Path.Combine(Path.GetTempPath(), "cfpanel" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var panel = new T();
            panel.Show();
            panel.SetupGamePanel();
            panel.gameInstance = game;
            panel.settingsManager = new SettingsManager(Path.Combine(folder, "settings"), "Settings");
            panel.themeManager = new SettingsManager(Path.Combine(folder, "theme"), "Theme");
            return panel;
        }

        /// <summary>
        /// Pumps the UI thread, where the panels take the server's data, until the condition holds.
        /// </summary>
        static void WaitFor(Func<bool> condition)
        {
            var end = DateTime.Now.AddSeconds(20);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(condition());
        }

        /// <summary>
        /// Raises the connection's packet event as its reader does, with big-endian fields.
        /// </summary>
        static void Feed(GameInstance game, string command, params object[] fields)
        {
            var bytes = new List<byte>(Encoding.ASCII.GetBytes(command + " "));
            foreach (var field in fields)
            {
                var number = field is short h ? BitConverter.GetBytes(h) : field is int i ? BitConverter.GetBytes(i) : field is uint u ? BitConverter.GetBytes(u) : null;
                if (number != null)
                    bytes.AddRange(number.Reverse());
                else if (field is byte b)
                    bytes.Add(b);
                else if (field is string t)
                    bytes.AddRange((t.StartsWith("\t") ? new[] { (byte)0, (byte)(t.Length - 1) } : new[] { (byte)t.Length })
                        .Concat(Encoding.ASCII.GetBytes(t.TrimStart('\t'))));
            }
            var onPacket = (EventHandler<ConnectionPacketEventArgs>)typeof(SocketConnection)
                .GetField("OnPacket", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game.Connection);
            onPacket(game.Connection, new ConnectionPacketEventArgs() { Packet = bytes.ToArray() });
        }

        [Fact]
        public void SkillsAndSpellsListTheServersAndSendTheirCommands()
        {
            var game = new GameInstance();
            var skills = SetupPanel<GamePanelSkills>(game);
            var spells = SetupPanel<GamePanelSpells>(game);
            var sent = new List<string>();
            game.UserCommandManager.OnUserCommand += (s, e) => sent.Add(e.Command + " " + e.Parameters);

            // An alchemist has the skill of alchemy. The server sends a new character's spells only
            // at its next login, so one spell comes as the server would send it (spellmon 2).
            var playing = Task.Run(() => TestServer.PlayNewCharacter(game, "p3s", "alchemist_class"));
            var lvSkill = GetField<ListView>(skills, "lvSkill");
            WaitFor(() => playing.IsCompleted && lvSkill.Items.Cast<ListViewItem>().Any(x => x.Text == "Alchemy"));
            Feed(game, "addspell", 7001u, (short)1, (short)5, (short)5, (short)0, (short)0, (byte)game.InfoManager.Skills.First(x => x.Value.Name == "alchemy").Key,
                game.InfoManager.SpellPaths.First(x => x.Value == "Transmutation").Key, 0, "alchemy", "\tturns things into gold", (byte)0, "");

            var skill = lvSkill.Items.Cast<ListViewItem>().First(x => x.Text == "Alchemy");
            Assert.Equal(new[] { "Alchemy", "1", "0", "2,000" }, skill.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text));
            var spell = GetField<ListView>(spells, "lvSpell").Items.Cast<ListViewItem>().Single();
            Assert.Equal(new[] { "Alchemy", "1", "0", "5", "0", "5", "Alchemy", "Transmutation" }, spell.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text));

            skill.Selected = true;
            var skillActions = GetField<ListViewActionMenuHelper>(skills, "listViewActions");
            skillActions.PerformAction(ActionShortcuts.FlagAltKey | ActionShortcuts.Enter);
            skillActions.PerformAction(ActionShortcuts.FlagControlKey | ActionShortcuts.FlagAltKey | ActionShortcuts.Enter);
            spell.Selected = true;
            GetField<ListViewActionMenuHelper>(spells, "listViewActions").PerformAction(ActionShortcuts.Enter);
            game.Connection.Disconnect();

            Assert.Equal(new[] { "use_skill alchemy", "ready_skill alchemy", "cast 7001" }, sent);
        }

        [Fact]
        public void QuestsAndKnowledgeListTheServersAndSendTheirCommands()
        {
            var game = new GameInstance();
            var quests = SetupPanel<GamePanelQuests>(game);
            var knowledge = SetupPanel<GamePanelKnowledge>(game);
            var sent = new List<string>();
            game.UserCommandManager.OnUserCommand += (s, e) => sent.Add(e.Command + " " + e.Parameters);

            // A quest and a step under it, then the step done; an alchemy formula.
            Feed(game, "addquest", 3u, "\tKill the rat", 0, (byte)0, 0u, (byte)0, "\tFind it", 4u, "\tReport back", 0, (byte)0, 3u, (byte)0, "\tTalk to the mayor");
            Feed(game, "updquest", 4u, (byte)1, "\tDone");
            Feed(game, "addknowledge", 9u, "\talchemy", "\twater of life", 0);

            var tvQuests = GetField<TreeView>(quests, "tvQuests");
            var quest = tvQuests.Nodes.Cast<TreeNode>().Single();
            Assert.Equal("Kill the rat", quest.Text);
            Assert.Empty(quest.Nodes);  // a completed step is hidden while Active is chosen
            var lbItems = GetField<ListBox>(knowledge, "lbItems");
            Assert.Equal("water of life", lbItems.Items.Cast<Knowledge>().Single().Title);

            tvQuests.SelectedNode = quest;
            GetField<TreeViewActionMenuHelper>(quests, "_treeViewActionHelper").PerformAction(ActionShortcuts.Enter);
            lbItems.SelectedIndex = 0;
            var knowledgeActions = GetField<ListBoxActionMenuHelper<Knowledge>>(knowledge, "_listBoxActionHelper");
            knowledgeActions.PerformAction(ActionShortcuts.Enter);
            knowledgeActions.PerformAction(ActionShortcuts.Delete);

            Assert.Equal(new[] { "quest info_c 3", "knowledge show 9", "knowledge attempt 9" }, sent);
        }
    }
}
