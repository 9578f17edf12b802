/*
 * Debug panel that lists the stats the server sends, one row per stat name, grouped by category.
 * It subscribes to the Stats event of the game instance being added and unsubscribes when that
 * instance is removed. Each event works out a display name, a value text and a group, then updates
 * the list on the UI thread by adding a new row or rewriting an existing one. Clearing the panel
 * empties the list, and resizing stretches the last column.
 */
using static CrossfireCore.ServerInterface.MessageHandler;
using System.ComponentModel.Composition;
using TheBlackRoom.WinForms.Extensions;
using System.Windows.Forms;
using TheBlackRoom.System.Extensions;
using CrossfireClientCore.GamePanels;
using System;
using System.Linq;
using Common.WinForms;
using ServerConfig = CrossfireCore.ServerConfig;

namespace Crossfire.GamePanels.DebugPanels
{
	[Export(typeof(GamePanelBase))]
	public class DebugPanelStatsList : GamePanelBase
	{
		public DebugPanelStatsList()
			{
			InitializeComponent();

			this.GameInstanceChanged += GamePanel_GameInstanceChanged;
			}

		public override GamePanelTypeFlags GamePanelType => GamePanelTypeFlags.Debug;

		public override System.Windows.Forms.ToolStripItemDisplayStyle ToolBarDisplayStyle => System.Windows.Forms.ToolStripItemDisplayStyle.None;

		/// <summary>
		/// Handlers are added on Adding and removed on Removing, so no handler is left on an
		/// instance after it is removed.
		/// </summary>
		private void GamePanel_GameInstanceChanged(object sender, InstanceChangedEventArgs<GameInstance> e)
			{
			switch (e.Type)
				{
				case ChangeTypes.Adding:
					{
					e.Instance.ServerToClient.Stats += ServerToClient_Stats;

					break;
					}
				case ChangeTypes.Removing:
					{
					e.Instance.ServerToClient.Stats -= ServerToClient_Stats;

					break;
					}
				}
			}

		protected override void ClearGamePanel(ClearTypeFlags ClearTypes)
			{
			// The clear runs on the list's UI thread, through the UIThread extension.
			lvStatSkill.UIThread(() =>
			{
				lvStatSkill.Items.Clear();
			});
			}

		private void DebugPanelStats_SizeChanged(object sender, EventArgs e)
			{
			lvStatSkill.AutoResizeLastColumn();
			}

		/// <summary>
		/// Group starts as Unknown and keeps that value for any stat not matched below. This
		/// includes EXP, FLAGS and UNUSED, so they still get a row under Unknown.
		/// </summary>
		private void ServerToClient_Stats(object sender, StatEventArgs e)
			{
			var StatName = e.Stat.GetDescription();
			var StatValue = e.ValueAsString;
			var Group = "Unknown";

			switch (e.Stat)
				{
				case ServerConfig.NewClient.CharacterStats.HP:
				case ServerConfig.NewClient.CharacterStats.MAXHP:
				case ServerConfig.NewClient.CharacterStats.SP:
				case ServerConfig.NewClient.CharacterStats.MAXSP:
				case ServerConfig.NewClient.CharacterStats.SPEED:
				case ServerConfig.NewClient.CharacterStats.FOOD:
				case ServerConfig.NewClient.CharacterStats.TITLE:
				case ServerConfig.NewClient.CharacterStats.GRACE:
				case ServerConfig.NewClient.CharacterStats.MAXGRACE:
				case ServerConfig.NewClient.CharacterStats.WEIGHT_LIM:
				case ServerConfig.NewClient.CharacterStats.EXP64:
					{
					Group = "Character";

					break;
					}
				case ServerConfig.NewClient.CharacterStats.LEVEL:
					{
					Group = "Character";

					StatValue = e.ValueAsString;

					// Without an experience table, only the bare level is shown.
					if (this.gameInstance.InfoManager?.ExperienceTable is not null)
						{
						// Reads the table one entry past the reported level. A level of "5" reads
						// entry 6 and shows as "5 (Nxp)", where N is that entry. An index outside
						// the table leaves the plain level. The value must parse as an integer.
						var ChosenLevel = int.Parse(e.ValueAsString) + 1;

						if (ChosenLevel >= 0 && ChosenLevel < this.gameInstance.InfoManager.ExperienceTable.Length)
							StatValue = $"{e.ValueAsString} ({this.gameInstance.InfoManager.ExperienceTable[ChosenLevel]}xp)";
						}

					break;
					}
				case ServerConfig.NewClient.CharacterStats.STR:
				case ServerConfig.NewClient.CharacterStats.INT:
				case ServerConfig.NewClient.CharacterStats.WIS:
				case ServerConfig.NewClient.CharacterStats.DEX:
				case ServerConfig.NewClient.CharacterStats.CON:
				case ServerConfig.NewClient.CharacterStats.CHA:
				case ServerConfig.NewClient.CharacterStats.POW:
					{
					Group = "Ability Scores";

					break;
					}
				case ServerConfig.NewClient.CharacterStats.WC:
				case ServerConfig.NewClient.CharacterStats.AC:
				case ServerConfig.NewClient.CharacterStats.DAM:
				case ServerConfig.NewClient.CharacterStats.ARMOUR:
				case ServerConfig.NewClient.CharacterStats.WEAP_SP:
				case ServerConfig.NewClient.CharacterStats.RANGE:
					{
					Group = "Equipment";

					break;
					}
				case ServerConfig.NewClient.CharacterStats.SPELL_ATTUNE:
				case ServerConfig.NewClient.CharacterStats.SPELL_REPEL:
				case ServerConfig.NewClient.CharacterStats.SPELL_DENY:
					{
					Group = "Spellcasting";

					// The value is parsed as an unsigned number and replaced by the spell path
					// text from InfoManager. With no InfoManager, the value becomes null.
					StatValue = this.gameInstance.InfoManager?.GetSpellPath(uint.Parse(e.ValueAsString));

					break;
					}
				case ServerConfig.NewClient.CharacterStats.EXP:
				case ServerConfig.NewClient.CharacterStats.FLAGS:
				case ServerConfig.NewClient.CharacterStats.UNUSED:
					{
					// NOT IN USE ANYMORE
					break;
					}
				// This relational pattern compares the enum's numeric values, so every stat from
				// RESIST_PHYSICAL to RESIST_BLIND inclusive goes to Resistances.
				case >= ServerConfig.NewClient.CharacterStats.RESIST_PHYSICAL and <= ServerConfig.NewClient.CharacterStats.RESIST_BLIND:
					{
					Group = "Resistances";

					break;
					}
				}

			lvStatSkill.UIThread(() =>
			{
				// Rows are matched by stat description text. The first message for a stat adds a
				// row, and later messages only rewrite its value column.
				var Item = lvStatSkill.Items.OfType<ListViewItem>().FirstOrDefault(x => x.Text == StatName);

				if (Item is null)
					{
					Item = lvStatSkill.Items.Add(StatName);

					Item.SubItems.Add(StatValue);

					// Groups are found by name and created on first use, with the group name as
					// both key and header.
					Item.Group = lvStatSkill.Groups.OfType<ListViewGroup>().FirstOrDefault(x => x.Name == Group);

					if (Item.Group is null)
						Item.Group = lvStatSkill.Groups.Add(Group, Group);
					}
				else
					Item.SubItems[1].Text = StatValue;
			});
			}

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ListView lvStatSkill;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;

		protected override void Dispose(bool disposing)
			{
			if (disposing && (components != null))
				{
				components.Dispose();
				}
			base.Dispose(disposing);
			}

		private void InitializeComponent()
			{
			this.lvStatSkill = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.gwContent.SuspendLayout();
			this.SuspendLayout();

			this.gwContent.Controls.Add(this.lvStatSkill);
			this.gwContent.Size = new System.Drawing.Size(225, 398);

			this.lvStatSkill.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnHeader1,
				this.columnHeader2});
			this.lvStatSkill.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvStatSkill.FullRowSelect = true;
			this.lvStatSkill.HideSelection = false;
			this.lvStatSkill.Location = new System.Drawing.Point(0, 0);
			this.lvStatSkill.MultiSelect = false;
			this.lvStatSkill.Name = "lvStatSkill";
			this.lvStatSkill.Size = new System.Drawing.Size(225, 398);
			this.lvStatSkill.TabIndex = 4;
			this.lvStatSkill.UseCompatibleStateImageBehavior = false;
			this.lvStatSkill.View = System.Windows.Forms.View.Details;

			this.columnHeader1.Text = "Stat";
			this.columnHeader1.Width = 93;

			this.columnHeader2.Text = "Value";
			this.columnHeader2.Width = 141;

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(225, 398);
			this.HideOnClose = true;
			this.InitialState = GamePanelBase.InitialStates.Hidden;
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "DebugPanelStatsList";
			this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Float;
			this.Text = "Stats List";
			this.SizeChanged += new System.EventHandler(this.DebugPanelStats_SizeChanged);
			this.gwContent.ResumeLayout(false);
			this.ResumeLayout(false);
			}
		}
	}
