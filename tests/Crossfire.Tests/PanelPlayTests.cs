/*
 * Checks four panels against the server's data and against the user commands their action
 * shortcuts send. Skills and spells use a live alchemist with one spell fed in as a packet, while
 * quests and knowledge get only fed packets. Each test records every user command through
 * OnUserCommand and compares the whole list at the end.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Common.WinForms.ActionMenuHelper;
using Crossfire.GamePanels.KnowledgePanel;
using Crossfire.GamePanels.QuestPanel;
using Crossfire.GamePanels.SkillPanel;
using Crossfire.GamePanels.SpellPanel;
using CrossfireCore.Managers.KnowledgeManagement;
using Xunit;

namespace Crossfire.Tests
{
    public class PanelPlayTests
    {
        [Fact]
        public void SkillsAndSpellsListTheServersAndSendTheirCommands()
        {
            var game = new GameInstance();
            var skills = LoadedPanel.Create<GamePanelSkills>(game, LoadedPanel.Managers());
            skills.Show();
            var spells = LoadedPanel.Create<GamePanelSpells>(game, LoadedPanel.Managers());
            spells.Show();
            var sent = new List<string>();
            // Each entry is the command and its parameters joined by one space.
            game.UserCommandManager.OnUserCommand += (s, e) => sent.Add(e.Command + " " + e.Parameters);

            // An alchemist has the skill of alchemy. The server sends a new character's spells only
            // at its next login, so one spell comes as the server would send it (spellmon 2).
            LoadedPanel.Play(game, "skl", "alchemist_class");
            var lvSkill = LoadedPanel.Field<ListView>(skills, "lvSkill");
            // The skill list fills from the server asynchronously, so it is waited for before the
            // rows are read.
            Assert.True(LoadedPanel.Until(() => lvSkill.Items.Cast<ListViewItem>().Any(x => x.Text == "Alchemy")));
            // The skill and spell path numbers are looked up by name in the server's info. The
            // spell then points at the alchemy skill and the Transmutation path whatever numbers
            // this server uses.
            ManagerTests.Feed(game, ManagerTests.Packet("addspell", 7001u, (short)1, (short)5, (short)5, (short)0, (short)0, (byte)game.InfoManager.Skills.First(x => x.Value.Name == "alchemy").Key,
                game.InfoManager.SpellPaths.First(x => x.Value == "Transmutation").Key, 0, "alchemy", "\tturns things into gold", (byte)0, ""));

            var skill = lvSkill.Items.Cast<ListViewItem>().First(x => x.Text == "Alchemy");
            // These are the row's texts, column by column, as the panel formats them.
            Assert.Equal(new[] { "Alchemy", "1", "0", "2,000" }, skill.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text));
            var spell = LoadedPanel.Field<ListView>(spells, "lvSpell").Items.Cast<ListViewItem>().Single();
            Assert.Equal(new[] { "Alchemy", "1", "0", "5", "0", "5", "Alchemy", "Transmutation" }, spell.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text));

            skill.Selected = true;
            var skillActions = LoadedPanel.Field<ListViewActionMenuHelper>(skills, "listViewActions");
            // Alt+Enter uses the skill and Ctrl+Alt+Enter readies it, as the expected list at the
            // end shows.
            skillActions.PerformAction(ActionShortcuts.FlagAltKey | ActionShortcuts.Enter);
            skillActions.PerformAction(ActionShortcuts.FlagControlKey | ActionShortcuts.FlagAltKey | ActionShortcuts.Enter);
            spell.Selected = true;
            // Enter on a spell casts it by its tag, 7001.
            LoadedPanel.Field<ListViewActionMenuHelper>(spells, "listViewActions").PerformAction(ActionShortcuts.Enter);
            game.Connection.Disconnect();

            Assert.Equal(new[] { "use_skill alchemy", "ready_skill alchemy", "cast 7001" }, sent);
        }

        [Fact]
        public void QuestsAndKnowledgeListTheServersAndSendTheirCommands()
        {
            var game = new GameInstance();
            var quests = LoadedPanel.Create<GamePanelQuests>(game, LoadedPanel.Managers());
            quests.Show();
            var knowledge = LoadedPanel.Create<GamePanelKnowledge>(game, LoadedPanel.Managers());
            knowledge.Show();
            var sent = new List<string>();
            game.UserCommandManager.OnUserCommand += (s, e) => sent.Add(e.Command + " " + e.Parameters);

            // A quest and a step under it, then the step done; an alchemy formula.
            ManagerTests.Feed(game, ManagerTests.Packet("addquest", 3u, "\tKill the rat", 0, (byte)0, 0u, (byte)0, "\tFind it", 4u, "\tReport back", 0, (byte)0, 3u, (byte)0, "\tTalk to the mayor"));
            ManagerTests.Feed(game, ManagerTests.Packet("updquest", 4u, (byte)1, "\tDone"));
            ManagerTests.Feed(game, ManagerTests.Packet("addknowledge", 9u, "\talchemy", "\twater of life", 0));

            var tvQuests = LoadedPanel.Field<TreeView>(quests, "tvQuests");
            var quest = tvQuests.Nodes.Cast<TreeNode>().Single();
            Assert.Equal("Kill the rat", quest.Text);
            Assert.Empty(quest.Nodes);  // a completed step is hidden while Active is chosen
            var lbItems = LoadedPanel.Field<ListBox>(knowledge, "lbItems");
            // The list box holds Knowledge objects, so the title is read from the item itself.
            Assert.Equal("water of life", lbItems.Items.Cast<Knowledge>().Single().Title);

            tvQuests.SelectedNode = quest;
            // Enter on a quest asks for its info; on the knowledge item, Enter shows it and Delete
            // attempts it, in the order of the expected list.
            LoadedPanel.Field<TreeViewActionMenuHelper>(quests, "_treeViewActionHelper").PerformAction(ActionShortcuts.Enter);
            lbItems.SelectedIndex = 0;
            var knowledgeActions = LoadedPanel.Field<ListBoxActionMenuHelper<Knowledge>>(knowledge, "_listBoxActionHelper");
            knowledgeActions.PerformAction(ActionShortcuts.Enter);
            knowledgeActions.PerformAction(ActionShortcuts.Delete);

            // This test makes no connection, yet the expected list still relies on OnUserCommand
            // firing for each action.
            Assert.Equal(new[] { "quest info_c 3", "knowledge show 9", "knowledge attempt 9" }, sent);
        }
    }
}
