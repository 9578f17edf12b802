/*
 * A dockable character panel, exported through MEF, that shows the player's bars, attributes,
 * resistance, spell and other stat lists, and applied equipment. When a game instance is added,
 * its server stat messages, player data changes and item data changes are hooked. Player data
 * fills the fixed labels and bars. Raw stat messages fill only the three ListViews. Item changes
 * keep the owner-drawn equipment list of item tags. BeginStats/EndStats and the item manager's
 * BeginUpdate/EndUpdate bracket bursts so each list redraws once. The lower sections collapse and
 * resize through a row collapser whose state is saved and restored as layout data.
 */
using Common;
using Common.Drawing;
using Common.Settings;
using Common.Utility;
using Common.WinForms;
using Common.WinForms.ActionMenuHelper;
using CrossfireClientCore.QuickKeys;
using CrossfireCore;
using CrossfireCore.Managers;
using CrossfireCore.Managers.FaceManagement;
using CrossfireCore.Managers.ItemManagement;
using CrossfireCore.Managers.PlayerManagement;
using CrossfireCore.ServerConfig.NewClient;
using Crossfire.GameSettings;
using Crossfire.Utility;
using Crossfire.Utility.Controls;
using Crossfire.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel.Composition;
using TheBlackRoom.System.Extensions;
using TheBlackRoom.WinForms.Extensions;
using TheBlackRoom.WinForms.Helpers.TableLayoutPanelHelpers;
using WeifenLuo.WinFormsUI.Docking;

namespace Crossfire.GamePanels.CharacterPanel
{
    /// <summary>
    /// Exported as GamePanelBase so MEF composition discovers this panel.
    /// </summary>
    [Export(typeof(GamePanelBase))]
    public class GamePanelCharacter : GamePanel
    {
        /// <summary>
        /// Array of all character labels used for clearing them all.
        /// </summary>
        private Label[] CharacterLabels;

        /// <summary>
        /// Action menu attached to lbEquipment. Each action receives the selected list entry, which
        /// is a boxed uint item tag. Its ActionMenu is added to the themed tool strips in
        /// ApplyThemeToolStrip.
        /// </summary>
        private ListBoxActionMenuHelper _listBoxActionHelper;
        /// <summary>
        /// The three ListView updaters are opened by ServerToClient_BeginStats and closed by
        /// ServerToClient_EndStats. ServerToClient_Stats calls NotifyUpdate on the matching one
        /// before it changes any rows.
        /// </summary>
        private SmartControlUpdater<ListView> lvResistancesUpdater;
        private SmartControlUpdater<ListView> lvSpellStatsUpdater;
        /// <summary>
        /// The equipment updater is bracketed by the item manager's BeginUpdate and EndUpdate
        /// notices instead of the stat messages. ItemManager_DataChanged reads its Updating flag to
        /// decide whether to repaint at once.
        /// </summary>
        private SmartControlUpdater<ListBox> lbEquipmentUpdater;
        private SmartControlUpdater<ListView> lvOtherStatsUpdater;
        /// <summary>
        /// Each helper wraps one stat ListView and receives the window theme in ThemeChanged.
        /// lbEquipment has no helper because its rows are painted by DrawItem.
        /// </summary>
        private GameSettingsThemeListViewThemeHelper lvResistancesThemeHelper;
        private GameSettingsThemeListViewThemeHelper lvSpellStatsThemeHelper;
        private GameSettingsThemeListViewThemeHelper lvOtherStatsThemeHelper;
        /// <summary>
        /// Owns the four collapsible list rows of tlpInfo. Toolbar buttons, header clicks, the size
        /// menu and the layout load, save and reset code all go through it. Its RowsChanged event
        /// updates the header arrow images.
        /// </summary>
        private TableLayoutPanelRowCollapser tlpRowCollapser;
        /// <summary>
        /// Indices returned by AddCollapsibleRow, one per section. Every collapser call for a
        /// specific section uses these instead of literal row numbers.
        /// </summary>
        private int rowResistances, rowSpellStats, rowEquipment, rowOtherStats;
        /// <summary>
        /// Settings page holding the stat bonus, penalty and both colours. It is set when a
        /// settings manager is added and cleared when it is removed. UpdateStatDisplay dereferences
        /// it.
        /// </summary>
        private GameSettingsCharacterPanelTheme gsCharacterPanelTheme;

        /// <summary>
        /// Designer container that owns both tooltips and the row size menu. It is disposed in
        /// Dispose.
        /// </summary>
        private IContainer components;
        private ListView lvResistances;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private TableLayoutPanel tlpStats;
        /// <summary>
        /// Bar labels with a Value and MaxValue. Their DisplayText is copied into the tooltip after
        /// each change.
        /// </summary>
        private InvertedBarLabel llHealth;
        private InvertedBarLabel llMana;
        private InvertedBarLabel llGrace;
        private InvertedBarLabel llFood;
        private InvertedBarLabel llExp;
        private Label lblDescHealth;
        private Label lblDescMana;
        private Label lblDescGrace;
        private Label lblDescFood;
        private Label lblDescExp;
        /// <summary>
        /// Written by both the Name and the Title updates, and given a font 2 points larger than
        /// the other captions in ThemeChanged.
        /// </summary>
        private Label lblPlayerTitle;
        private PictureBox pbPlayer;
        /// <summary>
        /// Each entry is a uint item tag, not an Item. Every reader casts entries to uint and
        /// resolves them through ItemManager.GetItemByTag.
        /// </summary>
        private ListBox lbEquipment;
        private Label lblLevel;
        private Label lblRange;
        private Label lblDescLevel;
        private Panel panelRange;
        private Label lblRotateForward;
        private Label lblRotateBackward;
        private Label lblHeaderEquipment;
        private Label lblDescStr;
        private Label lblDescSpeed;
        private Label lblDescPow;
        private Label lblDescGod;
        private Label lblDescWis;
        private Label lblDescDex;
        private Label lblDescInt;
        private Label lblDescCon;
        private Label lblDescCha;
        private Label lblCha;
        private Label lblPow;
        private Label lblInt;
        private Label lblStr;
        private Label lblDex;
        private Label lblWis;
        private Label lblCon;
        private Label lblGod;
        private Label lblSpeed;
        private Label lblWeapSpeed;
        private Label lblWeapClass;
        private Label lblDamage;
        private Label lblArmourClass;
        private Label lblDescWeapSpeed;
        private Label lblDescWeapClass;
        private Label lblDescDamage;
        private Label lblDescArmourClass;
        /// <summary>
        /// Holds the tooltips that change with player data. ClearGamePanel empties it with
        /// RemoveAll, while the fixed caption tips set in InitializeComponent live on toolTipStatic
        /// and survive a clear.
        /// </summary>
        private ToolTip toolTipStats;
        private Label lblCharFlags;
        private Label lblRangeType;
        /// <summary>
        /// Designer sets it invisible. It stays hidden until PlayerManager reports a golem with
        /// nonzero maximum health.
        /// </summary>
        private InvertedBarLabel llGolem;
        private Label lblDescGolem;
        private ToolTip toolTipStatic;
        private TheBlackRoom.WinForms.Controls.ExtendedToolStrip tsPanels;
        private ToolStripButton tsbToggleOtherStats;
        private Label lblHeaderResistances;
        private ToolStripButton tsbToggleEquipment;
        private ToolStripButton tsbToggleResistances;
        private ToolStripButton tsbToggleSpellStats;
        private ListView lvOtherStats;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private Label lblHeaderOtherStats;
        private Label lblHeaderSpellStats;
        private ListView lvSpellStats;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private Panel panelHeaderResistances;
        private Label lblHeaderResistancesExpand;
        private Panel panelHeaderSpellStats;
        private Label lblHeaderSpellStatsExpand;
        private Panel panelHeaderOtherStats;
        private Label lblHeaderOtherStatsExpand;
        private Panel panelHeaderEquipment;
        private Label lblHeaderEquipmentExpand;
        private TableLayoutPanel tlpInfo;
        private Label lblDPS;
        private Label lblDescDamagePerSec;
        /// <summary>
        /// Menu of height percentages for a section. Its Tag carries the target row from
        /// lblHeaderExpand_Click to cmsRowOptions_ItemClicked.
        /// </summary>
        private ContextMenuStrip cmsRowOptions;
        private ToolStripMenuItem tsmiPercent25;
        private ToolStripMenuItem tsmiPercent50;
        private ToolStripMenuItem tsmiPercent75;
        private ToolStripMenuItem tsmiPercent100;
        private ToolStripMenuItem tsmiPercent10;
        /// <summary>
        /// Drag source for equipment-set quick keys. Dragging starts on MouseDown in
        /// lblSaveEquipment_MouseDown.
        /// </summary>
        private Label lblSaveEquipment;

        /// <summary>
        /// The steps run in a fixed order. Controls must exist before anything else. The helper
        /// must exist before SetupActions. The row collapser's handler must be hooked before rows
        /// are added and hidden.
        /// </summary>
        public GamePanelCharacter()
        {

            // Every later line in the constructor touches controls that this call creates, so it
            // has to come first.
            InitializeComponent();

            // Double buffering paints these controls off-screen first, so the frequent stat and
            // item updates redraw without flicker.
            tlpStats.SetDoubleBuffered(true);
            tlpInfo.SetDoubleBuffered(true);
            lbEquipment.SetDoubleBuffered(true);
            lvResistances.SetDoubleBuffered(true);
            lvSpellStats.SetDoubleBuffered(true);
            lvOtherStats.SetDoubleBuffered(true);

            // These handlers hook and unhook the server, player, item and settings events each
            // time a game instance or settings manager is attached or detached.
            this.GameInstanceChanged += GamePanel_GameInstanceChanged;
            this.ThemeManagerChanged += GamePanel_ThemeManagerChanged;

            this.RegisterToolbar(tsPanels, true, "PanelToolbar");

            // Created before SetupActions, which adds the Examine and Unequip actions to this
            // helper.
            _listBoxActionHelper = new ListBoxActionMenuHelper(lbEquipment);

            // Rows are registered in the order Resistances, Spell Stats, Other Stats, Equipment.
            // The returned row indices are what the toggle, save and load code use.
            this.tlpRowCollapser = new TableLayoutPanelRowCollapser(this.tlpInfo);
            // Hooked before the rows are added and hidden, so any RowsChanged those calls raise
            // already reaches the header arrow update.
            this.tlpRowCollapser.RowsChanged += TlpRowCollapser_RowsChanged;
            this.rowResistances = this.tlpRowCollapser.AddCollapsibleRow(this.lvResistances);
            this.rowSpellStats = this.tlpRowCollapser.AddCollapsibleRow(this.lvSpellStats);
            this.rowOtherStats = this.tlpRowCollapser.AddCollapsibleRow(this.lvOtherStats);
            this.rowEquipment = this.tlpRowCollapser.AddCollapsibleRow(this.lbEquipment);

            // Until a layout loads, only Resistances is shown. LoadCustomLayout or
            // ResetCustomLayout then applies the saved or default state.
            this.tlpRowCollapser.HideRow(this.rowSpellStats);
            this.tlpRowCollapser.HideRow(this.rowOtherStats);
            this.tlpRowCollapser.HideRow(this.rowEquipment);

            // -- Setup Actions --
            SetupActions();

            // Each updater wraps BeginUpdate/EndUpdate on the UI thread and only works while the
            // panel is not hidden.
            lvResistancesUpdater = new SmartControlUpdater<ListView>(this.lvResistances, (c) => { c.UIThread(() => c.BeginUpdate()); }, (c) => { c.UIThread(() => c.EndUpdate()); }, c => !IsHidden);
            // Same pattern as the Resistances updater. While the panel is hidden the predicate is
            // false, so the wrapped BeginUpdate/EndUpdate calls should not run on it.
            lvSpellStatsUpdater = new SmartControlUpdater<ListView>(this.lvSpellStats, (c) => { c.UIThread(() => c.BeginUpdate()); }, (c) => { c.UIThread(() => c.EndUpdate()); }, c => !IsHidden);
            lvOtherStatsUpdater = new SmartControlUpdater<ListView>(this.lvOtherStats, (c) => { c.UIThread(() => c.BeginUpdate()); }, (c) => { c.UIThread(() => c.EndUpdate()); }, c => !IsHidden);
            lbEquipmentUpdater = new SmartControlUpdater<ListBox>(this.lbEquipment, (c) => { c.UIThread(() => c.BeginUpdate()); }, (c) => { c.UIThread(() => c.EndUpdate()); }, c => !IsHidden);
            // The helpers only receive a theme later, when ThemeChanged sets their Theme property.
            lvResistancesThemeHelper = new GameSettingsThemeListViewThemeHelper(this.lvResistances);
            lvSpellStatsThemeHelper = new GameSettingsThemeListViewThemeHelper(this.lvSpellStats);
            lvOtherStatsThemeHelper = new GameSettingsThemeListViewThemeHelper(this.lvOtherStats);

            // adjust for horizontal scrollbar available
            this.lvResistances.SizeChanged += (s, e) => { this.lvResistances.Invalidate(); };
            // Same repaint on resize as the Resistances list, for the Spell Stats, Other Stats and
            // equipment lists.
            this.lvSpellStats.SizeChanged += (s, e) => { this.lvSpellStats.Invalidate(); };
            this.lvOtherStats.SizeChanged += (s, e) => { this.lvOtherStats.Invalidate(); };
            this.lbEquipment.SizeChanged += (s, e) => { this.lbEquipment.Invalidate(); };

            // Holds the value labels only. Caption labels keep their fixed text through a clear.
            CharacterLabels = new Label[] {
                lblLevel,
                lblStr,
                lblDex,
                lblInt,
                lblWis,
                lblCon,
                lblCha,
                lblPow,
                lblSpeed,
                lblGod,
                lblWeapClass,
                lblWeapSpeed,
                lblArmourClass,
                lblDamage,
                lblRangeType,
                lblCharFlags,
                lblPlayerTitle
            };
        }

        /// <summary>
        /// The Removed branch must unhook exactly what the Added branch hooks, so a replaced game
        /// instance stops feeding this panel.
        /// </summary>
        private void GamePanel_GameInstanceChanged(object sender, InstanceChangedEventArgs<GameInstance> e)
        {
            // Only Adding and Removing are handled. Any other change type leaves the subscriptions
            // as they are.
            switch (e.Type)
            {
                case ChangeTypes.Adding:
                    // Raw stat messages feed the ListViews. BeginStats and EndStats open and close
                    // the updaters around each burst.
                    e.Instance.ServerToClient.Stats += ServerToClient_Stats;
                    e.Instance.ServerToClient.BeginStats += ServerToClient_BeginStats;
                    e.Instance.ServerToClient.EndStats += ServerToClient_EndStats;
                    // Player data drives the fixed labels and bars, and item data drives the
                    // equipment list.
                    e.Instance.PlayerManager.DataChanged += PlayerManager_DataChanged;
                    e.Instance.ItemManager.DataChanged += ItemManager_DataChanged;
                    break;
                case ChangeTypes.Removing:
                    e.Instance.ServerToClient.Stats -= ServerToClient_Stats;
                    e.Instance.ServerToClient.BeginStats -= ServerToClient_BeginStats;
                    e.Instance.ServerToClient.EndStats -= ServerToClient_EndStats;
                    e.Instance.PlayerManager.DataChanged -= PlayerManager_DataChanged;
                    e.Instance.ItemManager.DataChanged -= ItemManager_DataChanged;
                    break;
            }
        }

        private void GamePanel_ThemeManagerChanged(object sender, InstanceChangedEventArgs<SettingsManager> e)
        {
            // Mirrors the game instance switch for the settings manager that supplies the
            // character theme page.
            switch (e.Type)
            {
                case ChangeTypes.Adding:
                    // The character theme page is requested under the "charactertheme" key.
                    // UpdateStatDisplay needs it for the stat colours.
                    this.gsCharacterPanelTheme = e.Instance.RequestSettingsPage<GameSettingsCharacterPanelTheme>("charactertheme", null, null);
                    // Recolours stat labels when a stat colour setting changes.
                    this.gsCharacterPanelTheme.SettingChanged += Settings_SettingsChanged;
                    break;
                case ChangeTypes.Removing:
                    // The handler is removed before the field is nulled, so the old page stops
                    // raising changes into this panel.
                    this.gsCharacterPanelTheme.SettingChanged -= Settings_SettingsChanged;
                    this.gsCharacterPanelTheme = null;
                    break;
            }
        }

        /// <summary>
        /// Gets the image displayed in the main ToolBar and DropDownMenus
        /// </summary>
        public override Image ToolMenuImage => Resources.UseCaseDiagram_16x;

        /// <summary>
        /// Gets the ToolStripItemDisplayStyle to use for this panel's main ToolBar buttons
        /// </summary>
        public override ToolStripItemDisplayStyle ToolBarDisplayStyle => ToolStripItemDisplayStyle.ImageAndText;

        /// <summary>
        /// Gets the custom theme settings pages, if any
        /// </summary>
        protected override IEnumerable<SettingsPage> ThemePages => new SettingsPage[] { gsCharacterPanelTheme };

        /// <summary>
        /// Gets the custom toolbar settings page, if any    
        /// </summary>
        protected override ToolbarSettingsPage CustomToolbarSettingsPage => new CharacterToolbarSettingsPage();

        /// <summary>
        /// Called with flags saying what to reset. The Player flag clears all displayed player
        /// data. Any other flag set only hides the golem bar and its caption.
        /// </summary>
        protected override void ClearGamePanel(ClearTypeFlags ClearTypes)
        {
            // A PlayerName clear resets everything for a new character. Any other clear only hides
            // the golem row. Food keeps its fixed maximum, so only its value is reset.
            if (ClearTypes.HasFlag(ClearTypeFlags.Player))
            {
                // All control writes in the clear go through UIThread, since the call may arrive
                // off the UI thread.
                this.UIThread(delegate
                {
                    // Assignment is right-associative, so MaxValue is set to 0 first and that
                    // result is then assigned to Value.
                    llHealth.Value = llHealth.MaxValue = 0;
                    llMana.Value = llMana.MaxValue = 0;
                    llGrace.Value = llGrace.MaxValue = 0;
                    // Food's MaxValue stays at the designer value of 999, so only the current
                    // value needs resetting.
                    llFood.Value = 0;
                    llExp.Value = llExp.MaxValue = 0;
                    llGolem.Value = llGolem.MaxValue = 0;
                    // The golem bar stays hidden until a later GolemMaxHealth update shows it
                    // again.
                    llGolem.Visible = false;
                    lblDescGolem.Visible = false;

                    // The lists are cleared directly, not through their updaters. The next stat
                    // messages rebuild them from scratch.
                    lvResistances.Items.Clear();
                    lvSpellStats.Items.Clear();
                    lvOtherStats.Items.Clear();
                    lbEquipment.Items.Clear();
                    pbPlayer.Image = null;

                    // lblRange is not in CharacterLabels, so its text is not cleared here. It
                    // changes only on the next Range update.
                    foreach (Label l in CharacterLabels)
                    {
                        l.Text = string.Empty;
                    }

                    toolTipStats.RemoveAll();
                });
            }
            else
            {
                // A non-player clear keeps all stats and lists and only hides the golem row.
                this.UIThread(delegate
                {
                    llGolem.Visible = false;
                    lblDescGolem.Visible = false;
                });
            }
        }

        /// <summary>
        /// Handles only Update modifications. Each block checks whether one Player property changed
        /// and writes the matching control through UIThread, so one event can touch many controls.
        /// Some blocks also refresh tooltips or derived values such as DPS and the item power row.
        /// </summary>
        private void PlayerManager_DataChanged(object sender, DataUpdatedEventArgs<Player> e)
        {
            if (e.Modification == DataModificationTypes.Update)
            {
                // Every delegate below captures this same Player object and reads its properties
                // when the delegate runs.
                Player p = e.Data;

                if (e.WasUpdated(nameof(p.Name)))
                {
                    this.lblPlayerTitle.UIThread(delegate
                    {
                        lblPlayerTitle.Text = p.Name;
                        toolTipStats.SetToolTip(lblPlayerTitle, p.Name);
                    });
                }

                // Name and Title both write lblPlayerTitle. Title is checked second, so when both
                // change in one event the title is what stays shown.
                if (e.WasUpdated(nameof(p.Title)))
                {
                    this.lblPlayerTitle.UIThread(delegate
                    {
                        lblPlayerTitle.Text = p.Title;
                        toolTipStats.SetToolTip(lblPlayerTitle, p.Title);
                    });
                }

                if (e.WasUpdated(nameof(p.Face)))
                {
                    // SetFace takes a callback that receives the face image. The callback marshals
                    // to pbPlayer's thread before assigning the image.
                    gameInstance.FaceManager.SetFace(p.Face, (face) =>
                    {
                        this.pbPlayer.UIThread(delegate
                        {
                            pbPlayer.Image = face;
                        });
                    });
                }

                if (e.WasUpdated(nameof(p.CharacterFlags)))
                {
                    this.lblCharFlags.UIThread(delegate
                    {
                        // GetDescriptions joins the set flag descriptions with ", ". The same
                        // string is also used as the tooltip so long flag lists stay readable.
                        lblCharFlags.Text = p.CharacterFlags.GetDescriptions(", ");
                        toolTipStats.SetToolTip(lblCharFlags, p.CharacterFlags.GetDescriptions(", "));
                    });
                }

                if (e.WasUpdated(nameof(p.Level)))
                {
                    this.lblLevel.UIThread(delegate
                    {
                        lblLevel.Text = p.Level.ToString();
                    });
                    // Starts at 0 and is overwritten on the next line. The null-conditional chain
                    // keeps 0 when InfoManager or the table is null.
                    ulong expNext = 0;
                    // The maximum is the experience needed for the next level. It falls back to 0
                    // when the info manager or its table is not available yet.
                    expNext = gameInstance.InfoManager?.ExperienceTable?[p.Level + 1] ?? 0;
                    // The tooltip is computed inside the delegate from the bar itself, so it uses
                    // the new maximum and the bar's current Value.
                    this.llExp.UIThread(delegate
                    {
                        llExp.MaxValue = expNext;
                        // The tooltip shows the XP still needed: bar maximum minus current value.
                        // For example, 5,000 − 3,200 shows "XP to next Level: 1,800".
                        toolTipStats.SetToolTip(llExp, string.Format("XP to next Level: {0:n0}", llExp.MaxValue - llExp.Value));
                    });

                    // The item power row shows "power / level", so a level change must refresh the
                    // level half of that row too.
                    this.lvOtherStats.UIThread(delegate
                    {
                        // Rows with a null Tag are filtered out before the cast, because the cast
                        // to CharacterStats needs a boxed stat value. Only the first
                        // TOTAL_ITEM_POWER row is taken.
                        var itemPowerItem = lvOtherStats.Items.OfType<ListViewItem>().Where(x => x.Tag != null).FirstOrDefault(x => (CharacterStats)x.Tag == CharacterStats.TOTAL_ITEM_POWER);
                        // The row exists only after ServerToClient_Stats has added it for a
                        // nonzero value. Otherwise there is nothing to refresh and the new level
                        // shows when the row is next built.
                        if (itemPowerItem != null)
                            itemPowerItem.SubItems[1].Text = string.Format("{0} / {1}", p.ItemPower, p.Level);
                    });
                }

                if (e.WasUpdated(nameof(p.Experience)))
                {
                    this.llExp.UIThread(delegate
                    {
                        // Same tooltip formula as the Level block, now against the new Value. For
                        // example, MaxValue 5,000 and Experience 4,100 show "XP to next Level:
                        // 900".
                        llExp.Value = p.Experience;
 
                        toolTipStats.SetToolTip(llExp, string.Format("XP to next Level: {0:n0}", llExp.MaxValue - llExp.Value));
                    });
                }

                // Health, Mana and Grace each set Value and MaxValue in separate blocks, then
                // refresh the tooltip once if either changed.
                if (e.WasUpdated(nameof(p.Health)))
                {
                    this.llHealth.UIThread(delegate
                    {
                        llHealth.Value = p.Health;
                    });
                }

                if (e.WasUpdated(nameof(p.MaxHealth)))
                {
                    this.llHealth.UIThread(delegate
                    {
                        llHealth.MaxValue = p.MaxHealth;
                    });
                }

                // Runs after both value writes are queued, so DisplayText reflects the new value
                // and maximum when one event carries both.
                if (e.WasUpdated(nameof(p.Health)) || e.WasUpdated(nameof(p.MaxHealth)))
                {
                    this.llHealth.UIThread(delegate
                    {
                        toolTipStats.SetToolTip(llHealth, llHealth.DisplayText);
                    });
                }

                if (e.WasUpdated(nameof(p.Mana)))
                {
                    this.llMana.UIThread(delegate
                    {
                        llMana.Value = p.Mana;
                    });
                }

                if (e.WasUpdated(nameof(p.MaxMana)))
                {
                    this.llMana.UIThread(delegate
                    {
                        llMana.MaxValue = p.MaxMana;
                    });
                }

                if (e.WasUpdated(nameof(p.Mana)) || e.WasUpdated(nameof(p.MaxMana)))
                {
                    this.llMana.UIThread(delegate
                    {
                        toolTipStats.SetToolTip(llMana, llMana.DisplayText);
                    });
                }

                if (e.WasUpdated(nameof(p.Grace)))
                {
                    this.llGrace.UIThread(delegate
                    {
                        llGrace.Value = p.Grace;
                    });
                }

                if (e.WasUpdated(nameof(p.MaxGrace)))
                {
                    this.llGrace.UIThread(delegate
                    {
                        llGrace.MaxValue = p.MaxGrace;
                    });
                }

                if (e.WasUpdated(nameof(p.Grace)) || e.WasUpdated(nameof(p.MaxGrace)))
                {
                    this.llGrace.UIThread(delegate
                    {
                        toolTipStats.SetToolTip(llGrace, llGrace.DisplayText);
                    });
                }

                if (e.WasUpdated(nameof(p.Food)))
                {
                    this.llFood.UIThread(delegate
                    {
                        // Food has no maximum update, so its tooltip is refreshed in the same
                        // delegate as its value.
                        llFood.Value = p.Food;
                        toolTipStats.SetToolTip(llFood, llFood.DisplayText);
                    });
                }

                // The division is in float, so an odd value such as 125 keeps its fraction and
                // shows as "1.25".
                if (e.WasUpdated(nameof(p.Speed)))
                {
                    this.lblSpeed.UIThread(delegate
                    {
                        // Speed arrives scaled by 100. For example, 150 is shown as "1.50".
                        lblSpeed.Text = (p.Speed / 100f).ToString("n2");
                    });
                }

                if (e.WasUpdated(nameof(p.GodName)))
                {
                    this.lblGod.UIThread(delegate
                    {
                        lblGod.Text = p.GodName;
                        toolTipStats.SetToolTip(lblGod, p.GodName);
                    });
                }

                // The golem value, maximum and visibility are written together whenever either
                // health value changes, so a golem that vanishes, with maximum 0, hides both
                // controls in one step.
                if (e.WasUpdated(nameof(p.GolemHealth)) || e.WasUpdated(nameof(p.GolemMaxHealth)))
                {
                    // llGolem starts hidden, so its handle may not exist yet. The panel itself is
                    // used to marshal to the UI thread in that case.
                    Control c = llGolem;
                    // The handle check runs on the calling thread before choosing which control
                    // marshals the delegate.
                    if (!c.IsHandleCreated)
                        c = this;
                    c.UIThread(delegate
                    {
                        llGolem.Value = p.GolemHealth;
                        llGolem.MaxValue = p.GolemMaxHealth;
                        // The golem bar and its caption are shown only while the golem has a
                        // nonzero maximum health.
                        bool show = p.GolemMaxHealth > 0;
                        llGolem.Visible = show;
                        lblDescGolem.Visible = show;
                    });
                }

                // These blocks write only the label text. Colour and tooltip for the same label
                // come from the UpdateStatDisplay calls further down.
                if (e.WasUpdated(nameof(p.Strength)))
                {
                    this.lblStr.UIThread(delegate
                    {
                        lblStr.Text = p.Strength.ToString();
                    });
                }

                if (e.WasUpdated(nameof(p.Dexterity)))
                { 
                    this.lblDex.UIThread(delegate
                    {
                        lblDex.Text = p.Dexterity.ToString();
                    });
                }

                if (e.WasUpdated(nameof(p.Intellegence)))
                {
                    this.lblInt.UIThread(delegate
                    {
                        lblInt.Text = p.Intellegence.ToString();
                    });
                }

                if (e.WasUpdated(nameof(p.Wisdom)))
                {
                    this.lblWis.UIThread(delegate
                    {
                        lblWis.Text = p.Wisdom.ToString();
                    });
                }

                if (e.WasUpdated(nameof(p.Constitution)))
                {
                    this.lblCon.UIThread(delegate
                    {
                        lblCon.Text = p.Constitution.ToString();
                    });
                }

                if (e.WasUpdated(nameof(p.Charisma)))
                {
                    this.lblCha.UIThread(delegate
                    {
                        lblCha.Text = p.Charisma.ToString();
                    });
                }

                if (e.WasUpdated(nameof(p.Power)))
                {
                    this.lblPow.UIThread(delegate
                    {
                        lblPow.Text = p.Power.ToString();
                    });
                }

                // Weapon class, armour class and damage are shown as their plain ToString values
                // with no scaling.
                if (e.WasUpdated(nameof(p.WeaponClass)))
                {
                    lblWeapClass.UIThread(delegate
                    {
                        lblWeapClass.Text = p.WeaponClass.ToString();
                    });
                }

                if (e.WasUpdated(nameof(p.WeaponSpeed)))
                {
                    lblWeapSpeed.UIThread(delegate
                    {
                        // Weapon speed is scaled by 100 like Speed. For example, 85 is shown as
                        // "0.85".
                        lblWeapSpeed.Text = (p.WeaponSpeed / 100f).ToString("n2");
                    });
                }

                if (e.WasUpdated(nameof(p.ArmourClass)))
                {
                    lblArmourClass.UIThread(delegate
                    {
                        lblArmourClass.Text = p.ArmourClass.ToString();
                    });
                }

                if (e.WasUpdated(nameof(p.Damage)))
                {
                    lblDamage.UIThread(delegate
                    {
                        lblDamage.Text = p.Damage.ToString();
                    });
                }

                // DPS depends on both Damage and WeaponSpeed, so it is recomputed when either
                // changes.
                if (e.WasUpdated(nameof(p.Damage)) || e.WasUpdated(nameof(p.WeaponSpeed)))
                {
                    // The divisor used in the DPS formula below. It is a local value, not shared
                    // with other code.
                    uint SPEED_NORMAL = 120000;
                    // DPS = 1,000,000 / 120,000 × (WeaponSpeed / 100) × Damage. For example,
                    // WeaponSpeed 120 and Damage 10 give 8.333 × 1.2 × 10 = 100. Adding 0.5 before
                    // the int cast rounds non-negative values to the nearest whole number.
                    float dps = (1000.0f * 1000.0f) / (float)SPEED_NORMAL * (e.Data.WeaponSpeed / 100f) * (float)p.Damage;
                    // dps is computed on the calling thread. Only the formatted text is written on
                    // the UI thread.
                    lblDPS.UIThread(delegate
                    {
                        // The n0 format adds group separators, so a DPS of 1,234.6 rounds to 1235
                        // and shows as "1,235".
                        lblDPS.Text = string.Format("{0:n0}", (int)(dps + 0.5f));
                    });
                }

                // lblRange has UseMnemonic set to false in the designer, so an ampersand in the
                // range name is shown as written.
                if (e.WasUpdated(nameof(p.Range)))
                {
                    lblRange.UIThread(delegate
                    {
                        lblRange.Text = p.Range;
                        toolTipStats.SetToolTip(lblRange, p.Range);
                    });
                }

                // Range type has no tooltip here. Its fixed "Range Type" tip comes from
                // toolTipStatic.
                if (e.WasUpdated(nameof(p.RangeType)))
                {
                    lblRangeType.UIThread(delegate
                    {
                        lblRangeType.Text = p.RangeType;
                    });
                }

                // Each tooltip/colour refresh fires when the current, base, race or applied part
                // of that stat changes, since all four feed the display.
                if (e.WasUpdated(nameof(p.Strength)) || e.WasUpdated(nameof(p.BaseStrength)) || e.WasUpdated(nameof(p.RaceStrength)) || e.WasUpdated(nameof(p.AppliedStrength)))
                {
                    // The name passed here becomes the first tooltip line. nameof(p.Strength)
                    // yields "Strength", the same text the theme handlers pass as a literal.
                    UpdateStatDisplay(p.Strength, p.BaseStrength, p.RaceStrength, p.AppliedStrength, nameof(p.Strength), lblStr);
                }

                if (e.WasUpdated(nameof(p.Dexterity)) || e.WasUpdated(nameof(p.BaseDexterity)) || e.WasUpdated(nameof(p.RaceDexterity)) || e.WasUpdated(nameof(p.AppliedDexterity)))
                {
                    // Same four-part check as Strength. The literal "Dexterity" equals what nameof
                    // would produce.
                    UpdateStatDisplay(p.Dexterity, p.BaseDexterity, p.RaceDexterity, p.AppliedDexterity, "Dexterity", lblDex);
                }

                if (e.WasUpdated(nameof(p.Intellegence)) || e.WasUpdated(nameof(p.BaseIntellegence)) || e.WasUpdated(nameof(p.RaceIntellegence)) || e.WasUpdated(nameof(p.AppliedIntellegence)))
                {
                    // nameof keeps the property's spelling, so the tooltip reads "Intellegence" as
                    // the property is spelled.
                    UpdateStatDisplay(p.Intellegence, p.BaseIntellegence, p.RaceIntellegence, p.AppliedIntellegence, nameof(p.Intellegence), lblInt);
                }

                if (e.WasUpdated(nameof(p.Wisdom)) || e.WasUpdated(nameof(p.BaseWisdom)) || e.WasUpdated(nameof(p.RaceWisdom)) || e.WasUpdated(nameof(p.AppliedWisdom)))
                {
                    UpdateStatDisplay(p.Wisdom, p.BaseWisdom, p.RaceWisdom, p.AppliedWisdom, "Wisdom", lblWis);
                }

                if (e.WasUpdated(nameof(p.Constitution)) || e.WasUpdated(nameof(p.BaseConstitution)) || e.WasUpdated(nameof(p.RaceConstitution)) || e.WasUpdated(nameof(p.AppliedConstitution)))
                {
                    UpdateStatDisplay(p.Constitution, p.BaseConstitution, p.RaceConstitution, p.AppliedConstitution, nameof(p.Constitution), lblCon);
                }

                if (e.WasUpdated(nameof(p.Charisma)) || e.WasUpdated(nameof(p.BaseCharisma)) || e.WasUpdated(nameof(p.RaceCharisma)) || e.WasUpdated(nameof(p.AppliedCharisma)))
                {
                    UpdateStatDisplay(p.Charisma, p.BaseCharisma, p.RaceCharisma, p.AppliedCharisma, nameof(p.Charisma), lblCha);
                }

                if (e.WasUpdated(nameof(p.Power)) || e.WasUpdated(nameof(p.BasePower)) || e.WasUpdated(nameof(p.RacePower)) || e.WasUpdated(nameof(p.AppliedPower)))
                {
                    UpdateStatDisplay(p.Power, p.BasePower, p.RacePower, p.AppliedPower, nameof(p.Power), lblPow);
                }
            }
        }

        /// <summary>
        /// Builds the stat label tooltip and picks its colour from current, base, race maximum and
        /// applied values. The label update is marshalled to the UI thread.
        /// </summary>
        private void UpdateStatDisplay(short stat, short baseStat, short raceStat, short appliedStat, string statName, Label statLabel)
        {
            // depleted is the gap between current and base value. items is that gap minus the
            // applied bonus. For example, stat 18, base 16 and applied +3 give depleted 2 and
            // items -1, shown as "Depleted: -1".
            int depleted = stat - baseStat;
            // Worked case: stat 14, base 16, applied 0 gives depleted -2 and items -2. The tooltip
            // then shows "Base: 16" and "Depleted: -2", and the label takes the penalty colour.
            int items = depleted - appliedStat;
            // Full result for stat 18, base 16, race 20, applied 3: "Strength: 18", "Base: 16",
            // "Depleted: -1", "Items/Skills/Ailments/Status Effects: +3", "Maximum: 20", one per
            // line.
            string tt = string.Format("{0}: {1}", statName, stat);
            // The Base line is added only when some modifier exists. An unmodified stat shows just
            // its value and maximum.
            if (baseStat != stat || items != 0 || appliedStat != 0)
            {
                // An unmodified stat, where current equals base and nothing is applied, skips
                // straight to the Maximum line. Its tooltip is then two lines.
                tt += string.Format("\nBase: {0}", baseStat);
            }
            // gsCharacterPanelTheme must already be set by GamePanel_ThemeManagerChanged before
            // this runs, because it is read below without a check.
            Color colour = gsThemeWindow.ForegroundColour;
            // The custom format prints a sign for non-zero values. For example, 2 becomes "+2" and
            // -1 becomes "-1".
            if (items != 0)
            {
                tt += string.Format("\nDepleted: {0:+#;-#;0}", items);
            }
            if (appliedStat != 0)
            {
                // The format string drops the zero case because this line runs only for a nonzero
                // applied value. For example, 3 becomes "+3".
                tt += string.Format("\nItems/Skills/Ailments/Status Effects: {0}", appliedStat.ToString("+#;-#;0"));
            }

            // Colour rule: a positive depleted gets the bonus colour and a negative one the
            // penalty colour. Zero depleted with a nonzero items value gets the both colour. A
            // theme colour of Transparent keeps the window foreground.
            if (depleted > 0)
            {
                // Each branch keeps the window foreground set above unless the theme colour is
                // something other than Transparent.
                if (gsCharacterPanelTheme.StatBonus != Color.Transparent)
                {
                    colour = gsCharacterPanelTheme.StatBonus;
                }
            }
            else if (depleted < 0)
            {
                if (gsCharacterPanelTheme.StatPenalty != Color.Transparent)
                {
                    colour = gsCharacterPanelTheme.StatPenalty;
                }
            }
            else if (depleted == 0 && items != 0)
            {
                if (gsCharacterPanelTheme.StatBoth != Color.Transparent)
                {
                    colour = gsCharacterPanelTheme.StatBoth;
                }
            }

            // The race value is always appended last, whether or not any modifier line was added.
            tt += string.Format("\nMaximum: {0}", raceStat);
            // Tooltip and colour are applied in one UI-thread delegate, so the label never shows a
            // new colour with an old tooltip.
            statLabel.UIThread(delegate
            {
                toolTipStats.SetToolTip(statLabel, tt);
                statLabel.ForeColor = colour;
            });
        }

        /// <summary>
        /// Runs on the Load event wired in InitializeComponent. Groups must exist before
        /// ServerToClient_Stats assigns rows to them.
        /// </summary>
        private void GamePanelCharacter_Load(object sender, EventArgs e)
        {
            // Enum.GetValues returns the values sorted by underlying value. StatTypes has no
            // explicit values, so that matches declaration order, including Unknown as the last
            // group.
            foreach (StatTypes st in Enum.GetValues(typeof(StatTypes)))
            {
                // Groups are added in StatTypes declaration order, so group index equals
                // (int)StatTypes. ServerToClient_Stats relies on this when it indexes
                // Groups[(int)statType], so reordering the enum or this loop breaks group
                // placement.
                lvOtherStats.Groups.Add(st.ToString(), st.GetDescription());
            }
        }

        /// <summary>
        /// Determine to which StatTypes a server-defined CharacterStat belongs
        /// </summary>
        /// <param name="stat">The stat to determine</param>
        /// <returns>The StatTypes value of the stat</returns>
        private static StatTypes GetStatType(CharacterStats stat)
        {
            // Pure mapping with no state. Core, race, base, applied and golem stats are ignored by
            // the stats handler. Spell and resistance stats pick their own lists, and everything
            // else lands in a group of lvOtherStats.
            switch (stat)
            {
                case CharacterStats.STR:
                case CharacterStats.INT:
                case CharacterStats.WIS:
                case CharacterStats.DEX:
                case CharacterStats.CON:
                case CharacterStats.CHA:
                case CharacterStats.POW:
                    return StatTypes.Stats;

                case CharacterStats.RSTR:
                case CharacterStats.RINT:
                case CharacterStats.RWIS:
                case CharacterStats.RDEX:
                case CharacterStats.RCON:
                case CharacterStats.RCHA:
                case CharacterStats.RPOW:
                    return StatTypes.RaceStats;

                case CharacterStats.BSTR:
                case CharacterStats.BINT:
                case CharacterStats.BWIS:
                case CharacterStats.BDEX:
                case CharacterStats.BCON:
                case CharacterStats.BCHA:
                case CharacterStats.BPOW:
                    return StatTypes.BaseStats;

                case CharacterStats.ASTR:
                case CharacterStats.AINT:
                case CharacterStats.AWIS:
                case CharacterStats.ADEX:
                case CharacterStats.ACON:
                case CharacterStats.ACHA:
                case CharacterStats.APOW:
                    return StatTypes.AppliedStats;

                // Several of these Character stats are still dropped before reaching a list, by
                // the second switch in ServerToClient_Stats.
                case CharacterStats.HP:
                case CharacterStats.MAXHP:
                case CharacterStats.SP:
                case CharacterStats.MAXSP:
                case CharacterStats.EXP:
                case CharacterStats.LEVEL:
                case CharacterStats.SPEED:
                case CharacterStats.FOOD:
                case CharacterStats.TITLE:
                case CharacterStats.GRACE:
                case CharacterStats.MAXGRACE:
                case CharacterStats.FLAGS:
                case CharacterStats.WEIGHT_LIM:
                case CharacterStats.EXP64:
                case CharacterStats.CHARACTER_FLAGS:
                case CharacterStats.GOD:
                    return StatTypes.Character;

                case CharacterStats.GOLEM_HP:
                case CharacterStats.GOLEM_MAXHP:
                    return StatTypes.Golem;

                // WC, AC, DAM, WEAP_SP and RANGE are also dropped by that second switch. ARMOUR,
                // OVERLOAD and TOTAL_ITEM_POWER reach the Equipment group.
                case CharacterStats.WC:
                case CharacterStats.AC:
                case CharacterStats.DAM:
                case CharacterStats.ARMOUR:
                case CharacterStats.WEAP_SP:
                case CharacterStats.RANGE:
                case CharacterStats.OVERLOAD:
                case CharacterStats.TOTAL_ITEM_POWER:
                    return StatTypes.Equipment;

                case CharacterStats.RESIST_PHYSICAL:
                case CharacterStats.RESIST_MAGIC:
                case CharacterStats.RESIST_CONFUSION:
                case CharacterStats.RESIST_GHOSTHIT:
                case CharacterStats.RESIST_COLD:
                case CharacterStats.RESIST_FIRE:
                case CharacterStats.RESIST_ELECTRICITY:
                case CharacterStats.RESIST_POISON:
                case CharacterStats.RESIST_FEAR:
                case CharacterStats.RESIST_DEPLETE:
                case CharacterStats.RESIST_DEATH:
                case CharacterStats.RESIST_HOLYWORD:
                case CharacterStats.RESIST_ACID:
                case CharacterStats.RESIST_DRAIN:
                case CharacterStats.RESIST_SLOW:
                case CharacterStats.RESIST_PARALYZE:
                case CharacterStats.RESIST_TURN_UNDEAD:
                case CharacterStats.RESIST_BLIND:
                    return StatTypes.Resistances;

                case CharacterStats.SPELL_ATTUNE:
                case CharacterStats.SPELL_REPEL:
                case CharacterStats.SPELL_DENY:
                    return StatTypes.Spell;

                // Any unlisted or undefined stat code maps to Unknown. Its rows go to the last
                // group of lvOtherStats.
                default:
                    return StatTypes.Unknown;
            }
        }

        /// <summary>
        /// One call per stat message. It resolves the row name, the target list and its updater,
        /// and the display strings. On the UI thread it then adds, updates, replaces or removes the
        /// rows tagged with this stat, and resizes columns.
        /// </summary>
        private void ServerToClient_Stats(object sender, CrossfireCore.ServerInterface.MessageHandler.StatEventArgs e)
        {
            CharacterStats stat = e.Stat;
            // ToString on an undefined enum value gives its number as text, so an unknown stat
            // code still gets a row name.
            string StatName = stat.ToString();
            // Stat codes outside the enum keep their ToString() text as the row name. Defined ones
            // use their description.
            if (Enum.IsDefined(typeof(CharacterStats), e.Stat))
            {
                StatName = e.Stat.GetDescription();
            }

            // Most stats show a single row, so the list starts with the raw value text as its only
            // entry. Spell stats replace the list below.
            var StatDisplayValues = new List<string>() { e.ValueAsString};

            GamePanelCharacter.StatTypes statType = GetStatType(e.Stat);

            // Defaults to the Other Stats list. Only Spell and Resistances switch to their own
            // lists and updaters.
            ListView listview = lvOtherStats;
            SmartControlUpdater<ListView> listviewupdater = lvOtherStatsUpdater;

            // Core, race, base, applied and golem stats are drawn from PlayerManager data, so raw
            // stat messages for them are ignored here.
            switch (statType)
            {
                case GamePanelCharacter.StatTypes.RaceStats:
                case GamePanelCharacter.StatTypes.BaseStats:
                case GamePanelCharacter.StatTypes.AppliedStats:
                case GamePanelCharacter.StatTypes.Stats:
                case GamePanelCharacter.StatTypes.Golem:
                    // handled by PlayerManger.DataChanged
                    return;
                case StatTypes.Spell:
                    listview = lvSpellStats;
                    listviewupdater = lvSpellStatsUpdater;
                    // A spell stat's value must be numeric text, because uint.Parse throws
                    // otherwise. It is expanded into a list of path names, giving one list row per
                    // entry.
                    StatDisplayValues = gameInstance.InfoManager?.GetSpellPaths(uint.Parse(e.ValueAsString));
                    break;
                case StatTypes.Resistances:
                    listview = lvResistances;
                    listviewupdater = lvResistancesUpdater;
                    // Resistances are shown as a percentage. For example, a value of "30" is shown
                    // as "30%".
                    StatDisplayValues[0] = string.Format("{0}%", e.ValueAsString);
                    break;
            }

            // These stats drive the fixed labels and bars at the top of the panel, so they get no
            // list row.
            switch (e.Stat)
            {
                // This switch runs after the type switch, so stats here are dropped even when
                // their type routed them to a list.
                case CharacterStats.HP:
                case CharacterStats.MAXHP:
                case CharacterStats.SP:
                case CharacterStats.MAXSP:
                case CharacterStats.EXP:
                case CharacterStats.LEVEL:
                case CharacterStats.WC:
                case CharacterStats.AC:
                case CharacterStats.DAM:
                case CharacterStats.SPEED:
                case CharacterStats.FOOD:
                case CharacterStats.WEAP_SP:
                case CharacterStats.RANGE:
                case CharacterStats.TITLE:
                case CharacterStats.GRACE:
                case CharacterStats.MAXGRACE:
                case CharacterStats.FLAGS:
                case CharacterStats.WEIGHT_LIM:
                case CharacterStats.EXP64:
                case CharacterStats.CHARACTER_FLAGS:
                case CharacterStats.GOD:
                    //
                    // These are already handled by PlayerManager_DataChanged
                    //
                    return;

                // The float form of the message is used instead of ValueAsString, so the fraction
                // survives.
                case CharacterStats.OVERLOAD:
                    // Overload is shown from the float value with one decimal. For example, 12.345
                    // is shown as "12.3%".
                    StatDisplayValues[0] = string.Format("{0:n1}%", e.ValueFloat);
                    break;

                // The level is read at message time. A later level change is picked up by the
                // Level block in PlayerManager_DataChanged.
                case CharacterStats.TOTAL_ITEM_POWER:
                    // Shows item power against the current level. PlayerManager_DataChanged
                    // refreshes the level part of this row when the level changes.
                    StatDisplayValues[0] = string.Format("{0} / {1}", e.ValueAsString, gameInstance.PlayerManager.Player.Level);
                    break;
            }

            // Everything below runs inside one UI-thread delegate, so the row lookup and the edits
            // see the same list contents.
            listview.UIThread(delegate
            {
                // Check if this stat already exists
                var existingItems = listview.Items.OfType<ListViewItem>().Where(x => x.Tag != null).Where(x => (CharacterStats)x.Tag == e.Stat).ToList();

                // A stat gets rows only when it has at least one non-blank display value and its
                // raw value is not "0". A zero value removes any existing rows.
                bool IsStatVisible = (StatDisplayValues.Count > 0 && !string.IsNullOrWhiteSpace(StatDisplayValues[0]) && e.ValueAsString != "0");

                // Four outcomes follow. No rows and visible adds them. Rows and not visible
                // removes them. The same row count updates text in place. A different count
                // replaces all rows.
                if (existingItems.Count == 0)
                {
                    // Stat does not exist

                    if (IsStatVisible)
                    {
                        // Stat needs to be added
                        listviewupdater.NotifyUpdate();
                        // Every row of one stat gets the same name and the same Tag. That shared
                        // Tag is how the lookup finds all of them again.
                        foreach (string StatDisplayValue in StatDisplayValues)
                        {
                            ListViewItem item = listview.Items.Add(StatName);
                            item.SubItems.Add(StatDisplayValue);
                            item.ToolTipText = string.Concat(StatName, ": ", StatDisplayValue);
                            // Only the Other Stats list is grouped. Resistances and Spell Stats
                            // have no groups.
                            if (listview == lvOtherStats)
                                item.Group = listview.Groups[(int)statType];
                            // The Tag is the boxed CharacterStats value. The lookup and the item
                            // power refresh cast it back to find these rows.
                            item.Tag = e.Stat;
                        }
                    }
                }
                // Stat exists
                else
                {
                    // A zero raw value, or a spell value with no paths, removes every row for the
                    // stat.
                    if (!IsStatVisible)
                    {
                        // Stat value is 0 (or not existing) -- needs removing
                        listviewupdater.NotifyUpdate();
                        foreach (var itemToRemove in existingItems)
                        {
                            listview.Items.Remove(itemToRemove);
                        }
                    }
                    else if (existingItems.Count == StatDisplayValues.Count)
                    {
                        // Stat count is unchanged -- just update the items
                        for (int i=0; i<existingItems.Count; i++)
                        {
                            // Rows and values are paired by position, so the nth path updates the
                            // nth row.
                            var item = existingItems[i];
                            var statDisplayValue = StatDisplayValues[i];

                            // Only rows whose text differs notify the updater, so a repeated
                            // identical value causes no redraw.
                            if (item.SubItems[1].Text != statDisplayValue)
                            {
                                listviewupdater.NotifyUpdate();
                                item.SubItems[1].Text = statDisplayValue;
                                // In this branch the tooltip becomes the bare value, without the
                                // name prefix used when rows are added.
                                item.ToolTipText = statDisplayValue;
                            }
                        }
                    }
                    else
                    {
                        // Need to remove any existing and add new ones
                        listviewupdater.NotifyUpdate();
                        // Remove-then-add puts the new rows at the end of the list. Grouping in
                        // Other Stats still places them under their group.
                        foreach (var itemToRemove in existingItems)
                        {
                            listview.Items.Remove(itemToRemove);
                        }

                        foreach (string StatDisplayValue in StatDisplayValues)
                        {
                            ListViewItem item = listview.Items.Add(StatName);
                            item.SubItems.Add(StatDisplayValue);
                            item.ToolTipText = string.Concat(StatName, ": ", StatDisplayValue);
                            if (listview == lvOtherStats)
                                item.Group = listview.Groups[(int)statType];
                            item.Tag = e.Stat;
                        }
                    }
                }

                // Reformat the listview
                if (listview.View == System.Windows.Forms.View.Details)
                {
                    // Column resizing runs on every message so the value column tracks the longest
                    // text.
                    listview.AutoResizeAllColumns();
                }
                else if (listview.View == System.Windows.Forms.View.SmallIcon)
                {
                    // In SmallIcon view the grouped layout is adjusted by this extension instead
                    // of resizing columns.
                    listview.FixGroupedSmallIconColumns();
                }
            });
        }

        /// <summary>
        /// BeginStats and EndStats bracket a burst of stat messages so each list can batch its
        /// redraws. Every BeginUpdate here is paired with the EndUpdate in ServerToClient_EndStats.
        /// </summary>
        private void ServerToClient_BeginStats(object sender, EventArgs e)
        {
            // The equipment updater is not opened here. Its bracket comes from the item manager.
            lvResistancesUpdater.BeginUpdate();
            lvSpellStatsUpdater.BeginUpdate();
            lvOtherStatsUpdater.BeginUpdate();
        }

        /// <summary>
        /// Closes the three updaters in the same order they were opened in
        /// ServerToClient_BeginStats.
        /// </summary>
        private void ServerToClient_EndStats(object sender, EventArgs e)
        {
            lvResistancesUpdater.EndUpdate();
            lvSpellStatsUpdater.EndUpdate();
            lvOtherStatsUpdater.EndUpdate();
        }

        /// <summary>
        /// Column auto-sizing applies only in Details view. Equipment rows are redrawn since their
        /// layout depends on width.
        /// </summary>
        private void GamePanelCharacter_SizeChanged(object sender, EventArgs e)
        {
            // Handles the panel's own SizeChanged, wired in InitializeComponent. The per-list
            // SizeChanged handlers in the constructor only invalidate.
            if (lvResistances.View == View.Details)
            {
                lvResistances.AutoResizeAllColumns();
            }
            if (lvSpellStats.View == View.Details)
            {
                lvSpellStats.AutoResizeAllColumns();
            }
            if (lvOtherStats.View == View.Details)
            {
                lvOtherStats.AutoResizeAllColumns();
            }
            // Equipment rows put the weight column at the right edge, so a width change needs a
            // full repaint.
            lbEquipment.Invalidate();
        }

        /// <summary>
        /// Repeats the SizeChanged steps once the panel is first shown, when real widths are known.
        /// </summary>
        private void GamePanelCharacter_Shown(object sender, EventArgs e)
        {
            if (lvResistances.View == View.Details)
            {
                lvResistances.AutoResizeAllColumns();
            }
            if (lvSpellStats.View == View.Details)
            {
                lvSpellStats.AutoResizeAllColumns();
            }
            if (lvOtherStats.View == View.Details)
            {
                lvOtherStats.AutoResizeAllColumns();
            }
            lbEquipment.Invalidate();
        }

        /// <summary>
        /// Wired to the Click of all four header labels. It finds the header's tlpInfo row and acts
        /// on the list row just below it.
        /// </summary>
        private void lblHeaderToggle_Click(object sender, EventArgs e)
        {
            // The sender is a header label inside a header panel. The panel, not the label, is the
            // direct child of tlpInfo.
            Control c = sender as Control;
            // Walk up from the clicked label until reaching the control placed in tlpInfo, which
            // is the header panel, because the label itself has no row in tlpInfo.
            while (c != null)
            {
                // The loop climbs one parent at a time until GetRow gives a row other than -1.
                int row = tlpInfo.GetRow(c);
                if (row != -1)
                {
                    // Each list sits in the row directly below its header panel, so the header's
                    // row + 1 is the collapsible row. For example, the Resistances header is in
                    // row 0 and lvResistances is in row 1.
                    row++;
                    // Holding Shift collapses every other section and shows this one. A plain
                    // click flips only this section.
                    if (Control.ModifierKeys.HasFlag(Keys.Shift))
                    {
                        // shift toggle only shows one
                        tlpRowCollapser.ShowOnlyRow(row);
                    }
                    else
                    {
                        tlpRowCollapser.ToggleRow(row);
                    }
                    break;
                }
                // If the chain runs out without a row, the loop ends and the click does nothing.
                c = c.Parent;
            }
        }

        /// <summary>
        /// Wired to the four ellipsis labels. It uses the same parent walk as the toggle handler,
        /// but opens the size menu instead of toggling.
        /// </summary>
        private void lblHeaderExpand_Click(object sender, EventArgs e)
        {
            Control c = sender as Control;
            while (c != null)
            {
                int row = tlpInfo.GetRow(c);
                if (row != -1)
                {
                    // Same header-to-list offset as lblHeaderToggle_Click. The row is stored in
                    // the menu's Tag so cmsRowOptions_ItemClicked knows which section to resize.
                    row++;
                    // show height menu
                    c = sender as Control;
                    cmsRowOptions.Tag = row;
                    // The menu opens at the cursor, converted into the clicked label's own
                    // coordinates.
                    cmsRowOptions.Show(c, c.PointToClient(Control.MousePosition));
                    break;
                }
                c = c.Parent;
            }
        }

        private void cmsRowOptions_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Tag was set by lblHeaderExpand_Click just before the menu opened. Each menu item's
            // Tag is a percent string from "10" to "100".
            int row = (int)cmsRowOptions.Tag;
            // For example, the "50%" item has Tag "50", which parses to 50 and sets the row to
            // that height.
            int percent = int.Parse(e.ClickedItem.Tag as string);

            // The height is set first and the row is then shown, so picking a size also expands a
            // collapsed section.
            tlpRowCollapser.SetHeight(row, percent);
            // ShowRow after SetHeight also reveals a collapsed section, so the new height is seen
            // at once.
            tlpRowCollapser.ShowRow(row);
        }

        /// <summary>
        /// Sets all four arrows from the current state rather than only the changed row, so one
        /// handler serves every toggle, show-only, load and reset.
        /// </summary>
        private void TlpRowCollapser_RowsChanged(object sender, EventArgs e)
        {
            // Header arrows follow row state: a right arrow means collapsed and a down arrow means
            // expanded.
            this.lblHeaderResistances.Image = tlpRowCollapser.IsHidden(this.rowResistances) ? Resources.ExpandRight_16x : Resources.ExpandDown_16x;
            this.lblHeaderSpellStats.Image = tlpRowCollapser.IsHidden(this.rowSpellStats) ? Resources.ExpandRight_16x : Resources.ExpandDown_16x;
            this.lblHeaderEquipment.Image = tlpRowCollapser.IsHidden(this.rowEquipment) ? Resources.ExpandRight_16x : Resources.ExpandDown_16x;
            this.lblHeaderOtherStats.Image = tlpRowCollapser.IsHidden(this.rowOtherStats) ? Resources.ExpandRight_16x : Resources.ExpandDown_16x;
        }

        /// <summary>
        /// The toolbar buttons always toggle a single section. Unlike header clicks, Shift has no
        /// effect here.
        /// </summary>
        private void tsbToggleResistances_Click(object sender, EventArgs e)
        {
            tlpRowCollapser.ToggleRow(this.rowResistances);
        }

        private void tsbToggleSpellStats_Click(object sender, EventArgs e)
        {
            tlpRowCollapser.ToggleRow(this.rowSpellStats);
        }

        private void tsbToggleEquipment_Click(object sender, EventArgs e)
        {
            tlpRowCollapser.ToggleRow(this.rowEquipment);
        }

        private void tsbToggleOtherStats_Click(object sender, EventArgs e)
        {
            tlpRowCollapser.ToggleRow(this.rowOtherStats);
        }

        /// <summary>
        /// The list holds item tags, not Item objects. Entries are kept ordered by ClientType and
        /// then by name within a type. Entries whose item is gone or now in a container are skipped
        /// when finding the insert point.
        /// </summary>
        private void AddSortedItem(Item item)
        {
            // Example: the list holds type 5 "boots", type 5 "ring" and type 10 "helm". Adding
            // type 5 "cloak" inserts before "ring" at index 1. Adding type 7 "sword" inserts
            // before "helm". Adding type 12 appends.
            for (int i = 0; i < lbEquipment.Items.Count; i++)
            {
                // The cast succeeds only because every path that fills lbEquipment adds item tags
                // as uint values.
                uint itemTag = (uint)lbEquipment.Items[i];
                Item existing = gameInstance.ItemManager.GetItemByTag(itemTag);
                // Skipped entries are passed over, so a new item may land next to them without
                // regard to their position.
                if (existing == null || existing.IsInContainer)
                {
                    continue;
                }
                if (existing.ClientType == item.ClientType)
                {
                    // string.Compare is culture-sensitive, so name order follows the current
                    // culture.
                    if (string.Compare(existing.Name, item.Name) > 0)
                    {
                        lbEquipment.Items.Insert(i, item.Tag);
                        return;
                    }
                }
                else if (existing.ClientType > item.ClientType)
                {
                    // insert between
                    lbEquipment.Items.Insert(i, item.Tag);
                    return;
                }
            }
            // if it wasn't inserted, add it to the end
            lbEquipment.Items.Add(item.Tag);
        }

        /// <summary>
        /// Routes item manager notices into lbEquipment. Add and Update insert applied items in
        /// sorted order. Remove and Update drop entries by tag. Clear empties the list, and
        /// BeginUpdate/EndUpdate bracket a batch for the equipment updater.
        /// </summary>
        private void ItemManager_DataChanged(object sender, DataUpdatedEventArgs<Item> e)
        {
            switch (e.Modification)
            {
                // Only applied items belong in the equipment list.
                case DataModificationTypes.Add:
                    // only applied items are shown
                    if (!e.Data.IsApplied)
                        break;
                    // NotifyUpdate runs on the calling thread before the insert is queued, so the
                    // updater knows a change is pending in the current batch.
                    lbEquipmentUpdater.NotifyUpdate();
                    this.lbEquipment.UIThread(delegate
                    {
                        AddSortedItem(e.Data);
                    });
                    break;
                // Removal uses the tag even though the item is gone, since the list never stored
                // the Item itself.
                case DataModificationTypes.Remove:
                    // Ground and container items never enter this list, so their removal is
                    // ignored.
                    if (e.Data.IsOnGround)
                        break;
                    if (e.Data.IsInContainer)
                        break;
                    // The list stores uint tags, so the removed item is found by its tag.
                    int removeIndex = lbEquipment.Items.Cast<uint>().ToList().FindIndex(x => x == e.Data.Tag);
                    // An item that was never listed, such as an unapplied inventory item, leaves
                    // nothing to remove.
                    if (removeIndex == -1)
                        break;
                    lbEquipmentUpdater.NotifyUpdate();
                    this.lbEquipment.UIThread(delegate
                    {
                        // The index was found on the calling thread and is used later on the UI
                        // thread.
                        lbEquipment.Items.RemoveAt(removeIndex);
                    });
                    break;
                // An item whose applied state flips joins or leaves the list. Any other change to
                // a listed item only triggers a repaint.
                case DataModificationTypes.Update:
                    // add or remove the item when its applied state changes
                    bool itemVisible = e.Data.IsApplied;
                    // A change to Flags or Location can change the applied state. The item is
                    // added or removed when its presence in the list no longer matches IsApplied.
                    if (e.WasUpdated(nameof(e.Data.Flags)) || e.WasUpdated(nameof(e.Data.Location)))
                    {
                        // The tag is compared as uint, the same form the list stores.
                        bool inList = lbEquipment.Items.Cast<uint>().Any(x => x == e.Data.Tag);
                        // For example, unapplying a ring makes IsApplied false while its tag is
                        // still listed, so the ring is removed.
                        if (inList != itemVisible)
                        {
                            lbEquipmentUpdater.NotifyUpdate();
                            this.lbEquipment.UIThread(delegate
                            {
                                if (itemVisible)
                                {
                                    AddSortedItem(e.Data);
                                }
                                else
                                {
                                    // Remove finds the entry by value equality of the boxed uint,
                                    // so a new box of the same tag matches.
                                    lbEquipment.Items.Remove(e.Data.Tag);
                                }
                            });
                            break;
                        }
                    }
                    // Other changes to an applied item only need a repaint, because rows are drawn
                    // live from ItemManager data.
                    if (!itemVisible)
                        break;
                    // Even when the repaint is skipped, NotifyUpdate records the change for the
                    // batch.
                    lbEquipmentUpdater.NotifyUpdate();
                    // Inside a batch the immediate repaint is skipped. The update was noted above
                    // for the batch's end.
                    if (lbEquipmentUpdater.Updating)
                        break;
                    lbEquipment.Invalidate();
                    break;
                // Clear bypasses the updater and empties the list directly on the UI thread.
                case DataModificationTypes.Clear:
                    this.lbEquipment.UIThread(delegate
                    {
                        lbEquipment.Items.Clear();
                    });
                    break;
                // BeginUpdate and EndUpdate must stay paired so the equipment updater's update
                // bracket closes.
                case DataModificationTypes.BeginUpdate:
                    // Opens the equipment updater for a batch of item notices. The matching
                    // EndUpdate case closes it.
                    lbEquipmentUpdater.BeginUpdate();
                    break;
                case DataModificationTypes.EndUpdate:
                    lbEquipmentUpdater.EndUpdate();
                    break;
            }
        }

        /// <summary>
        /// Owner-draw handler for lbEquipment. It resolves the row's tag to an Item and hands the
        /// drawing to the static DrawItem.
        /// </summary>
        private void lbEquipment_DrawItem(object sender, DrawItemEventArgs e)
        {
            // An index of -1 means an empty list with nothing to draw.
            if (e.Index == -1)
            {
                return;
            }
            ListBox lb = sender as ListBox;
            uint itemTag = (uint)lb.Items[e.Index];
            // If the tag no longer resolves, item is null and DrawItem returns without painting
            // the row.
            Item item = gameInstance.ItemManager.GetItemByTag(itemTag);
            DrawItem(e, item, gameInstance, gsThemeWindow, lb);
        }

        /// <summary>
        /// Static, with all state passed in, so nothing here reads panel fields. It paints the
        /// themed background, the face, the title-cased name and an optional weight into one row.
        /// </summary>
        public static void DrawItem(DrawItemEventArgs e, Item item, GameInstance gameInstance, GameSettingsThemeWindow gsThemeWindow, ListBox lb)
        {
            // Nothing is drawn, not even the background, when the item or game instance is
            // missing.
            if (e == null || item == null || gameInstance == null)
                return;

            // Each row is split into a face area on the left, twice the row height wide, and a
            // 65-pixel weight column on the right. For example, a 16-pixel row gives a 32-pixel
            // face area. The name text takes the space between them.
            const int _weightWidth = 65;
            // With the 16-pixel ItemHeight and a 258-pixel row, the face gets 32 pixels, the
            // weight 65 and the name the remaining 161.
            int _faceWidth = e.Bounds.Height * 2;

            Rectangle rcString;
            // SliceLeft returns the left strip and passes the rest out through rcString.
            // SliceRight then cuts the weight strip from that rest.
            Rectangle rcFace = e.Bounds.SliceLeft(_faceWidth, out rcString);
            Rectangle rcWeight = rcString.SliceRight(_weightWidth, out rcString);
            // -----------------------------

            GameSettingsThemeWindowHelper.DrawThemedBackground(gsThemeWindow, lb, e);

            // Drawing Face
            Image imgFace = gameInstance.FaceManager.GetFace(item.Face, null, true);
            // A missing face image leaves its area blank but still draws the name and weight.
            if (imgFace != null)
            {
                // The face is scaled to fit the face area keeping its aspect ratio, then
                // left-aligned and vertically centred.
                Rectangle rcImage = new Rectangle(Point.Empty, imgFace.Size).ScaleAspect(rcFace);
                rcImage = rcImage.AlignInside(rcFace, ContentAlignment.MiddleLeft);
                e.Graphics.DrawImage(imgFace, rcImage);
            }

            string strBase = string.Empty;
            // Stacks of two or more show the count and plural name. A single item shows its name.
            if (item.NumberOf >= 2)
            {
                // Example: a stack of 3 with plural name "arrows" shows "3 Arrows". Appending to
                // the empty start value gives the same result as assignment.
                strBase += string.Format("{0} {1}", item.NumberOf, item.NamePlural.ToTitleCase());
            }
            else
            {
                strBase = item.Name.ToTitleCase();
            }

            // Drawing String and Weight
            {
                // The foreground comes from the theme helper with the same event args, so it can
                // differ for the selected row.
                Color foreColour = GameSettingsThemeWindowHelper.GetThemedForegroundColour(gsThemeWindow, lb, e);

                // NoWrap keeps long names on one line. The using block disposes the StringFormat
                // after both strings are drawn.
                using (StringFormat sf = new StringFormat()
                {
                    Alignment = StringAlignment.Near,
                    LineAlignment = StringAlignment.Center,
                    FormatFlags = StringFormatFlags.NoWrap
                })
                {
                    e.DrawString(strBase, rcString, null, foreColour, sf);
                    // Weight uses two decimals. For example, 1.5 is drawn as "1.50 kg".
                    if (item.HasWeight)
                    {
                        e.DrawString(string.Format("{0:n2} kg", item.Weight), rcWeight, null, foreColour, sf);
                    }
                }
            }
        }

        /// <summary>
        /// Both Click and DoubleClick are wired here, so a fast second click still rotates once
        /// more. A "-" argument rotates backward.
        /// </summary>
        private void btnRotateBackward_Click(object sender, EventArgs e)
        {
            // Without a valid player the click sends nothing.
            if (gameInstance.ValidPlayer)
                gameInstance.UserCommandManager.SendUserCommand("rotateshoottype -", 0);
        }

        private void btnRotateForward_Click(object sender, EventArgs e)
        {
            if (gameInstance.ValidPlayer)
                gameInstance.UserCommandManager.SendUserCommand("rotateshoottype", 0);
        }
        

        /// <summary>
        /// Adds the two actions shown in the equipment list's action menu. Each takes the selected
        /// entry as its argument.
        /// </summary>
        private void SetupActions()
        {
            // The list holds uint tags, and the examine call takes them as int.
            _listBoxActionHelper.AddAction("Examine", null, (itemTag) => { gameInstance.ClientToServer.SendExamine((int)(uint)itemTag); }, ActionShortcuts.E);
            // Unequip works by item name, so it does nothing if the tag no longer resolves to an
            // item.
            _listBoxActionHelper.AddAction("Unequip", null, (itemTag) => { var item = gameInstance.ItemManager.GetItemByTag((uint)itemTag); if (item != null) gameInstance.UserCommandManager.SendApplyUnapply(item.Name); }, ActionShortcuts.None);
        }

        /// <summary>
        /// Adds the lists, both layout tables, the rotate labels and the four header labels to the
        /// controls the base class recolours.
        /// </summary>
        protected override IEnumerable<System.Windows.Forms.Control> ApplyThemeBackgroundColour
        {
            get
            {
                return base.ApplyThemeBackgroundColour
                    .Concat(new Control[] { lbEquipment, lvResistances, lvSpellStats, lvOtherStats, tlpStats, tlpInfo })
                    .Concat(new Control[] { lblRotateBackward, lblRotateForward })
                    .Concat(new Control[] { lblHeaderEquipment, lblHeaderResistances, lblHeaderSpellStats, lblHeaderOtherStats });
            }
        }

        protected override IEnumerable<Control> ApplyThemeForegroundColour
        {
            get
            {
                return base.ApplyThemeForegroundColour
                    .Concat(new Control[] { lbEquipment, lvResistances, lvSpellStats, lvOtherStats, tlpStats, tlpInfo })
                    .Concat(new Control[] { lblRotateBackward, lblRotateForward })
                    .Concat(new Control[] { lblHeaderEquipment, lblHeaderResistances, lblHeaderSpellStats, lblHeaderOtherStats });
            }
        }

        /// <summary>
        /// The rotate labels are left out of the font list. They get their bold font through the
        /// Font case of ThemeChanged instead.
        /// </summary>
        protected override IEnumerable<Control> ApplyThemeFont
        {
            get
            {
                return base.ApplyThemeFont
                    .Concat(new Control[] { lbEquipment, lvResistances, lvSpellStats, lvOtherStats, tlpStats, tlpInfo })
                    .Concat(new Control[] { lblHeaderEquipment, lblHeaderResistances, lblHeaderSpellStats, lblHeaderOtherStats });
            }
        }

        /// <summary>
        /// Adds the equipment action menu and the row size menu to the tool strips that receive
        /// theme styling.
        /// </summary>
        protected override IEnumerable<ToolStrip> ApplyThemeToolStrip
        {
            get
            {
                return base.ApplyThemeToolStrip
                    .Concat(_listBoxActionHelper.ActionMenu)
                    .Concat(cmsRowOptions);
            }
        }

        /// <summary>
        /// Runs for each changed theme setting. The Font and ForegroundColour cases do extra work,
        /// and the equipment list is repainted every time.
        /// </summary>
        protected override void ThemeChanged(GameSettingsThemeWindow theme, Common.Settings.SettingChangedEventArgs e)
        {
            // All three list theme helpers follow the window theme before the setting-specific
            // handling below.
            base.ThemeChanged(theme, e);

            lvResistancesThemeHelper.Theme = theme;
            lvSpellStatsThemeHelper.Theme = theme;
            lvOtherStatsThemeHelper.Theme = theme;

            // Settings other than Font and ForegroundColour do only the shared steps above and the
            // repaint below.
            switch (e.SettingName)
            {
                // Caption labels take the theme font in bold. The player title is 2 points larger.
                case nameof(GameSettingsThemeWindow.Font):
                    // Labels
                    if (theme.Font != null)
                    {
                        // Caption labels plus lblRangeType and the two rotate labels. Value labels
                        // keep the plain theme font applied through ApplyThemeFont.
                        Label[] labels = {
                        lblDescLevel,
                        lblDescExp,
                        lblRotateBackward,
                        lblRotateForward,
                        lblDescHealth,
                        lblDescMana,
                        lblDescGrace,
                        lblDescFood,

                        lblDescSpeed,
                        lblDescGod,
                        lblDescGolem,
                        lblDescWeapClass,
                        lblDescWeapSpeed,
                        lblDescArmourClass,
                        lblRangeType,

                        lblDescStr,
                        lblDescDex,
                        lblDescInt,
                        lblDescWis,
                        lblDescCon,
                        lblDescCha,
                        lblDescPow,
                        lblDescDamage,
                        lblDescDamagePerSec
                    };

                        for (int i = 0; i < labels.Length; i++)
                        {
                            // A new Font is created per label from the theme font's family, size
                            // and style plus bold.
                            labels[i].Font = new Font(theme.Font.FontFamily, theme.Font.Size, theme.Font.Style | FontStyle.Bold);
                        }

                        // For example, a 9-point theme font gives an 11-point bold title.
                        lblPlayerTitle.Font = new Font(theme.Font.FontFamily, theme.Font.Size + 2, theme.Font.Style | FontStyle.Bold);
                    }
                    break;
                // Stat labels with no modifiers use the window foreground colour, so a foreground
                // change recolours them all.
                case nameof(GameSettingsThemeWindow.ForegroundColour):
                    // Uses the player's current values so every stat label is recoloured and its
                    // tooltip rebuilt against the new foreground.
                    Player p = gameInstance.PlayerManager.Player;
                    UpdateStatDisplay(p.Strength, p.BaseStrength, p.RaceStrength, p.AppliedStrength, "Strength", lblStr);
                    UpdateStatDisplay(p.Dexterity, p.BaseDexterity, p.RaceDexterity, p.AppliedDexterity, "Dexterity", lblDex);
                    UpdateStatDisplay(p.Intellegence, p.BaseIntellegence, p.RaceIntellegence, p.AppliedIntellegence, "Intellegence", lblInt);
                    UpdateStatDisplay(p.Wisdom, p.BaseWisdom, p.RaceWisdom, p.AppliedWisdom, "Wisdom", lblWis);
                    UpdateStatDisplay(p.Constitution, p.BaseConstitution, p.RaceConstitution, p.AppliedConstitution, "Constitution", lblCon);
                    UpdateStatDisplay(p.Charisma, p.BaseCharisma, p.RaceCharisma, p.AppliedCharisma, "Charisma", lblCha);
                    UpdateStatDisplay(p.Power, p.BasePower, p.RacePower, p.AppliedPower, "Power", lblPow);
                    break;
            }
            // Equipment rows are owner-drawn with theme colours, so every theme change repaints
            // them.
            lbEquipment.Invalidate();
        }

        private void Settings_SettingsChanged(object sender, SettingChangedEventArgs e)
        {
            // Only changes from the character theme page are handled. Other senders are ignored.
            if (sender == gsCharacterPanelTheme)
            {
                switch (e.SettingName)
                {
                    // A change to any stat colour setting recolours every stat label from the
                    // current player data.
                    case nameof(gsCharacterPanelTheme.StatBonus):
                    case nameof(gsCharacterPanelTheme.StatPenalty):
                    case nameof(gsCharacterPanelTheme.StatBoth):
                        Player p = gameInstance.PlayerManager.Player;
                        UpdateStatDisplay(p.Strength, p.BaseStrength, p.RaceStrength, p.AppliedStrength, "Strength", lblStr);
                        UpdateStatDisplay(p.Dexterity, p.BaseDexterity, p.RaceDexterity, p.AppliedDexterity, "Dexterity", lblDex);
                        UpdateStatDisplay(p.Intellegence, p.BaseIntellegence, p.RaceIntellegence, p.AppliedIntellegence, "Intellegence", lblInt);
                        UpdateStatDisplay(p.Wisdom, p.BaseWisdom, p.RaceWisdom, p.AppliedWisdom, "Wisdom", lblWis);
                        UpdateStatDisplay(p.Constitution, p.BaseConstitution, p.RaceConstitution, p.AppliedConstitution, "Constitution", lblCon);
                        UpdateStatDisplay(p.Charisma, p.BaseCharisma, p.RaceCharisma, p.AppliedCharisma, "Charisma", lblCha);
                        UpdateStatDisplay(p.Power, p.BasePower, p.RacePower, p.AppliedPower, "Power", lblPow);
                        break;
                }
            }
        }
        
        /// <summary>
        /// Restores each section's height and visibility from the "row" entry, or applies the
        /// defaults when that entry cannot be loaded. The base class loads its own data first.
        /// </summary>
        protected override void LoadCustomLayout(CustomLayoutData layoutData)
        {
            base.LoadCustomLayout(layoutData);
            // Saved layout is eight ints as four (height, shown) pairs in the order Resistances,
            // Spell Stats, Equipment, Other Stats. This order must match SaveCustomLayout exactly,
            // or heights and visibility land on the wrong rows.
            if (layoutData.Load("row", 8, out int[] rheights))
            {
                // A running index walks the eight values in pairs. Each post-increment moves from
                // a height to its shown flag and on to the next section.
                short i = 0;

                this.tlpRowCollapser.SetHeight(this.rowResistances, rheights[i++]);
                // Any nonzero flag shows the section. Only an exact 0 hides it.
                if (rheights[i++] == 0)
                {
                    this.tlpRowCollapser.HideRow(this.rowResistances);
                }
                else
                {
                    this.tlpRowCollapser.ShowRow(this.rowResistances);
                }

                this.tlpRowCollapser.SetHeight(this.rowSpellStats, rheights[i++]);
                if (rheights[i++] == 0)
                {
                    this.tlpRowCollapser.HideRow(this.rowSpellStats);
                }
                else
                {
                    this.tlpRowCollapser.ShowRow(this.rowSpellStats);
                }

                this.tlpRowCollapser.SetHeight(this.rowEquipment, rheights[i++]);
                if (rheights[i++] == 0)
                {
                    this.tlpRowCollapser.HideRow(this.rowEquipment);
                }
                else
                {
                    this.tlpRowCollapser.ShowRow(this.rowEquipment);
                }

                this.tlpRowCollapser.SetHeight(this.rowOtherStats, rheights[i++]);
                if (rheights[i++] == 0)
                {
                    this.tlpRowCollapser.HideRow(this.rowOtherStats);
                }
                else
                {
                    this.tlpRowCollapser.ShowRow(this.rowOtherStats);
                }
            }
            else
            {
                // Default layout: Resistances and Equipment shown, Spell Stats and Other Stats
                // hidden, with heights reset.
                this.tlpRowCollapser.ShowRow(this.rowResistances);
                this.tlpRowCollapser.HideRow(this.rowSpellStats);
                this.tlpRowCollapser.ShowRow(this.rowEquipment);
                this.tlpRowCollapser.HideRow(this.rowOtherStats);

                this.tlpRowCollapser.ResetHeights();
            }
        }

        /// <summary>
        /// Writes the eight values that LoadCustomLayout expects, after the base class saves its
        /// own data.
        /// </summary>
        protected override void SaveCustomLayout(CustomLayoutData layoutData)
        {
            base.SaveCustomLayout(layoutData);

            // Each section saves its height followed by 1 if shown or 0 if hidden.
            // LoadCustomLayout reads the values back in the same order and treats 0 as hidden.
            layoutData.Save("row", 8, new int[]
            {
                (int)this.tlpRowCollapser.GetHeight(this.rowResistances), !this.tlpRowCollapser.IsHidden(this.rowResistances) ? 1 : 0,
                (int)this.tlpRowCollapser.GetHeight(this.rowSpellStats), !this.tlpRowCollapser.IsHidden(this.rowSpellStats) ? 1 : 0,
                (int)this.tlpRowCollapser.GetHeight(this.rowEquipment), !this.tlpRowCollapser.IsHidden(this.rowEquipment) ? 1 : 0,
                (int)this.tlpRowCollapser.GetHeight(this.rowOtherStats), !this.tlpRowCollapser.IsHidden(this.rowOtherStats) ? 1 : 0
            });
        }

        /// <summary>
        /// Same default visibility and heights as the LoadCustomLayout fallback.
        /// </summary>
        protected override void ResetCustomLayout()
        {
            base.ResetCustomLayout();

            this.tlpRowCollapser.ShowRow(this.rowResistances);
            this.tlpRowCollapser.HideRow(this.rowSpellStats);
            this.tlpRowCollapser.ShowRow(this.rowEquipment);
            this.tlpRowCollapser.HideRow(this.rowOtherStats);

            this.tlpRowCollapser.ResetHeights();
        }
        /// <summary>
        /// Pairs with AfterLoadLayout, which ends each of these update brackets.
        /// </summary>
        public override void BeforeLoadLayout()
        {
            // Suspends redrawing of all four lists while the layout is applied, so the row changes
            // paint once at the end.
            base.BeforeLoadLayout();
            this.lvResistances.BeginUpdate();
            this.lvSpellStats.BeginUpdate();
            this.lbEquipment.BeginUpdate();
            this.lvOtherStats.BeginUpdate();
        }
        /// <summary>
        /// Ends the four update brackets opened in BeforeLoadLayout, in the same order.
        /// </summary>
        public override void AfterLoadLayout()
        {
            base.AfterLoadLayout();
            this.lvResistances.EndUpdate();
            this.lvSpellStats.EndUpdate();
            this.lbEquipment.EndUpdate();
            this.lvOtherStats.EndUpdate();
        }

        /// <summary>
        /// Drag starts on mouse down, so a plain click on the icon also begins a drag operation.
        /// </summary>
        private void lblSaveEquipment_MouseDown(object sender, MouseEventArgs e)
        {
            if (lbEquipment.Items.Count == 0)
            {
                return;
            }

            // Builds three quick-key commands from the equipped items, each item's command joined
            // by ";". For example, two items give "apply -a sword;apply -a shield". Nothing is
            // dragged when the list is empty.
            IEnumerable<Item> Items = lbEquipment.Items.Cast<uint>().Select(x => gameInstance.ItemManager.GetItemByTag(x));
            // Each menu item carries a Text, a Title and a Command. The Command only changes its
            // apply flag: "-a", "-u" or none for toggling.
            var items = new List<QuickKeyParams>()
            {
                new QuickKeyParamMenuItem() {Text = "Apply Equipment Set (Apply, no toggle)", Title = "Apply Equipment", Command = String.Join(";", Items.Select(x => "apply -a " + x.Name)) },
                new QuickKeyParamMenuItem() {Text = "Unapply Equipment (Unapply, no toggle)", Title = "Unapply Equipment", Command = String.Join(";", Items.Select(x => "apply -u " + x.Name)) },
                new QuickKeyParamMenuItem() {Text = "Toggle Equipment (Apply/Unapply Toggle)", Title = "Toggle Equipment", Command = String.Join(";", Items.Select(x => "apply " + x.Name)) },
            };

            (sender as Control).DoDragDrop(items.ToArray(), DragDropEffects.Link);
        }

        /// <summary>
        /// Disposing the container also disposes both tooltips and the row size menu it owns,
        /// before the base class disposes the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control and wires the events. tlpStats is a 4-column, 18-row grid of bars
        /// and labels. tlpInfo alternates header panels in rows 0, 2, 4 and 6 with lists in rows 1,
        /// 3, 5 and 7, the arrangement the header click handlers rely on. Load, Shown, SizeChanged,
        /// DrawItem, header, rotate, toolbar and menu handlers are all attached here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lvResistances = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.tlpStats = new System.Windows.Forms.TableLayoutPanel();
            this.lblDPS = new System.Windows.Forms.Label();
            this.lblDescDamagePerSec = new System.Windows.Forms.Label();
            this.llGolem = new Crossfire.Utility.Controls.InvertedBarLabel();
            this.lblDescGolem = new System.Windows.Forms.Label();
            this.lblRangeType = new System.Windows.Forms.Label();
            this.lblCharFlags = new System.Windows.Forms.Label();
            this.lblWeapSpeed = new System.Windows.Forms.Label();
            this.lblWeapClass = new System.Windows.Forms.Label();
            this.lblDamage = new System.Windows.Forms.Label();
            this.lblArmourClass = new System.Windows.Forms.Label();
            this.lblDescWeapSpeed = new System.Windows.Forms.Label();
            this.lblDescWeapClass = new System.Windows.Forms.Label();
            this.lblDescDamage = new System.Windows.Forms.Label();
            this.lblDescArmourClass = new System.Windows.Forms.Label();
            this.lblCha = new System.Windows.Forms.Label();
            this.lblPow = new System.Windows.Forms.Label();
            this.lblInt = new System.Windows.Forms.Label();
            this.lblStr = new System.Windows.Forms.Label();
            this.lblDex = new System.Windows.Forms.Label();
            this.lblWis = new System.Windows.Forms.Label();
            this.lblCon = new System.Windows.Forms.Label();
            this.lblGod = new System.Windows.Forms.Label();
            this.lblSpeed = new System.Windows.Forms.Label();
            this.lblDescSpeed = new System.Windows.Forms.Label();
            this.lblDescPow = new System.Windows.Forms.Label();
            this.lblDescGod = new System.Windows.Forms.Label();
            this.lblDescWis = new System.Windows.Forms.Label();
            this.lblDescDex = new System.Windows.Forms.Label();
            this.lblDescInt = new System.Windows.Forms.Label();
            this.lblDescCon = new System.Windows.Forms.Label();
            this.lblDescCha = new System.Windows.Forms.Label();
            this.lblDescStr = new System.Windows.Forms.Label();
            this.lblLevel = new System.Windows.Forms.Label();
            this.lblDescLevel = new System.Windows.Forms.Label();
            this.llHealth = new Crossfire.Utility.Controls.InvertedBarLabel();
            this.llMana = new Crossfire.Utility.Controls.InvertedBarLabel();
            this.llGrace = new Crossfire.Utility.Controls.InvertedBarLabel();
            this.llFood = new Crossfire.Utility.Controls.InvertedBarLabel();
            this.llExp = new Crossfire.Utility.Controls.InvertedBarLabel();
            this.lblDescHealth = new System.Windows.Forms.Label();
            this.lblDescMana = new System.Windows.Forms.Label();
            this.lblDescGrace = new System.Windows.Forms.Label();
            this.lblDescFood = new System.Windows.Forms.Label();
            this.lblDescExp = new System.Windows.Forms.Label();
            this.lblPlayerTitle = new System.Windows.Forms.Label();
            this.pbPlayer = new System.Windows.Forms.PictureBox();
            this.panelRange = new System.Windows.Forms.Panel();
            this.lblRange = new System.Windows.Forms.Label();
            this.lblRotateForward = new System.Windows.Forms.Label();
            this.lblRotateBackward = new System.Windows.Forms.Label();
            this.lvSpellStats = new System.Windows.Forms.ListView();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.lvOtherStats = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.lbEquipment = new System.Windows.Forms.ListBox();
            this.panelHeaderResistances = new System.Windows.Forms.Panel();
            this.lblHeaderResistances = new System.Windows.Forms.Label();
            this.lblHeaderResistancesExpand = new System.Windows.Forms.Label();
            this.panelHeaderSpellStats = new System.Windows.Forms.Panel();
            this.lblHeaderSpellStats = new System.Windows.Forms.Label();
            this.lblHeaderSpellStatsExpand = new System.Windows.Forms.Label();
            this.panelHeaderOtherStats = new System.Windows.Forms.Panel();
            this.lblHeaderOtherStats = new System.Windows.Forms.Label();
            this.lblHeaderOtherStatsExpand = new System.Windows.Forms.Label();
            this.panelHeaderEquipment = new System.Windows.Forms.Panel();
            this.lblHeaderEquipment = new System.Windows.Forms.Label();
            this.lblSaveEquipment = new System.Windows.Forms.Label();
            this.lblHeaderEquipmentExpand = new System.Windows.Forms.Label();
            this.toolTipStats = new System.Windows.Forms.ToolTip(this.components);
            this.toolTipStatic = new System.Windows.Forms.ToolTip(this.components);
            this.tsPanels = new TheBlackRoom.WinForms.Controls.ExtendedToolStrip();
            this.tsbToggleResistances = new System.Windows.Forms.ToolStripButton();
            this.tsbToggleSpellStats = new System.Windows.Forms.ToolStripButton();
            this.tsbToggleEquipment = new System.Windows.Forms.ToolStripButton();
            this.tsbToggleOtherStats = new System.Windows.Forms.ToolStripButton();
            this.tlpInfo = new System.Windows.Forms.TableLayoutPanel();
            this.cmsRowOptions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiPercent10 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPercent25 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPercent50 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPercent75 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPercent100 = new System.Windows.Forms.ToolStripMenuItem();
            this.gwContent.SuspendLayout();
            this.tlpStats.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPlayer)).BeginInit();
            this.panelRange.SuspendLayout();
            this.panelHeaderResistances.SuspendLayout();
            this.panelHeaderSpellStats.SuspendLayout();
            this.panelHeaderOtherStats.SuspendLayout();
            this.panelHeaderEquipment.SuspendLayout();
            this.tsPanels.SuspendLayout();
            this.tlpInfo.SuspendLayout();
            this.cmsRowOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // gwContent
            // 
            this.gwContent.Controls.Add(this.tlpInfo);
            this.gwContent.Controls.Add(this.tlpStats);
            this.gwContent.Location = new System.Drawing.Point(0, 50);
            this.gwContent.Size = new System.Drawing.Size(258, 658);
            // 
            // lvResistances
            // 
            this.lvResistances.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvResistances.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvResistances.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvResistances.FullRowSelect = true;
            this.lvResistances.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvResistances.Location = new System.Drawing.Point(0, 20);
            this.lvResistances.Margin = new System.Windows.Forms.Padding(0);
            this.lvResistances.MultiSelect = false;
            this.lvResistances.Name = "lvResistances";
            this.lvResistances.Size = new System.Drawing.Size(258, 75);
            this.lvResistances.TabIndex = 4;
            this.lvResistances.UseCompatibleStateImageBehavior = false;
            this.lvResistances.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Stat";
            this.columnHeader1.Width = 93;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 120;
            // 
            // tlpStats
            // 
            this.tlpStats.BackColor = System.Drawing.Color.White;
            this.tlpStats.ColumnCount = 4;
            this.tlpStats.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpStats.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tlpStats.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpStats.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tlpStats.Controls.Add(this.lblDPS, 3, 14);
            this.tlpStats.Controls.Add(this.lblDescDamagePerSec, 1, 14);
            this.tlpStats.Controls.Add(this.llGolem, 1, 11);
            this.tlpStats.Controls.Add(this.lblDescGolem, 0, 11);
            this.tlpStats.Controls.Add(this.lblRangeType, 0, 16);
            this.tlpStats.Controls.Add(this.lblCharFlags, 1, 1);
            this.tlpStats.Controls.Add(this.lblWeapSpeed, 1, 14);
            this.tlpStats.Controls.Add(this.lblWeapClass, 1, 13);
            this.tlpStats.Controls.Add(this.lblDamage, 3, 13);
            this.tlpStats.Controls.Add(this.lblArmourClass, 1, 15);
            this.tlpStats.Controls.Add(this.lblDescWeapSpeed, 0, 14);
            this.tlpStats.Controls.Add(this.lblDescWeapClass, 0, 13);
            this.tlpStats.Controls.Add(this.lblDescDamage, 2, 13);
            this.tlpStats.Controls.Add(this.lblDescArmourClass, 0, 15);
            this.tlpStats.Controls.Add(this.lblCha, 3, 10);
            this.tlpStats.Controls.Add(this.lblPow, 3, 11);
            this.tlpStats.Controls.Add(this.lblInt, 3, 7);
            this.tlpStats.Controls.Add(this.lblStr, 3, 5);
            this.tlpStats.Controls.Add(this.lblDex, 3, 6);
            this.tlpStats.Controls.Add(this.lblWis, 3, 8);
            this.tlpStats.Controls.Add(this.lblCon, 3, 9);
            this.tlpStats.Controls.Add(this.lblGod, 1, 10);
            this.tlpStats.Controls.Add(this.lblSpeed, 1, 9);
            this.tlpStats.Controls.Add(this.lblDescSpeed, 0, 9);
            this.tlpStats.Controls.Add(this.lblDescPow, 2, 11);
            this.tlpStats.Controls.Add(this.lblDescGod, 0, 10);
            this.tlpStats.Controls.Add(this.lblDescWis, 2, 8);
            this.tlpStats.Controls.Add(this.lblDescDex, 2, 6);
            this.tlpStats.Controls.Add(this.lblDescInt, 2, 7);
            this.tlpStats.Controls.Add(this.lblDescCon, 2, 9);
            this.tlpStats.Controls.Add(this.lblDescCha, 2, 10);
            this.tlpStats.Controls.Add(this.lblDescStr, 2, 5);
            this.tlpStats.Controls.Add(this.lblLevel, 1, 2);
            this.tlpStats.Controls.Add(this.lblDescLevel, 0, 2);
            this.tlpStats.Controls.Add(this.llHealth, 1, 5);
            this.tlpStats.Controls.Add(this.llMana, 1, 6);
            this.tlpStats.Controls.Add(this.llGrace, 1, 7);
            this.tlpStats.Controls.Add(this.llFood, 1, 8);
            this.tlpStats.Controls.Add(this.llExp, 1, 3);
            this.tlpStats.Controls.Add(this.lblDescHealth, 0, 5);
            this.tlpStats.Controls.Add(this.lblDescMana, 0, 6);
            this.tlpStats.Controls.Add(this.lblDescGrace, 0, 7);
            this.tlpStats.Controls.Add(this.lblDescFood, 0, 8);
            this.tlpStats.Controls.Add(this.lblDescExp, 0, 3);
            this.tlpStats.Controls.Add(this.lblPlayerTitle, 1, 0);
            this.tlpStats.Controls.Add(this.pbPlayer, 0, 0);
            this.tlpStats.Controls.Add(this.panelRange, 1, 16);
            this.tlpStats.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpStats.Location = new System.Drawing.Point(0, 0);
            this.tlpStats.Name = "tlpStats";
            this.tlpStats.RowCount = 18;
            this.tlpStats.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.41654F));
            this.tlpStats.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 8.868962F));
            this.tlpStats.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.568047F));
            this.tlpStats.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.568047F));
            this.tlpStats.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 2.072313F));
            this.tlpStats.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.568046F));
            this.tlpStats.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.568798F));
            this.tlpStats.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.570827F));
            this.tlpStats.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.570827F));
            this.tlpStats.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.570827F));
            this.tlpStats.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.570827F));
            this.tlpStats.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.570827F));
            this.tlpStats.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 2.072313F));
            this.tlpStats.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.569076F));
            this.tlpStats.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.569217F));
            this.tlpStats.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.571087F));
            this.tlpStats.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7.733425F));
            this.tlpStats.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpStats.Size = new System.Drawing.Size(258, 277);
            this.tlpStats.TabIndex = 5;
            // 
            // lblDPS
            // 
            this.lblDPS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDPS.Location = new System.Drawing.Point(208, 218);
            this.lblDPS.Name = "lblDPS";
            this.lblDPS.Size = new System.Drawing.Size(47, 15);
            this.lblDPS.TabIndex = 50;
            this.lblDPS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDescDamagePerSec
            // 
            this.lblDescDamagePerSec.AutoSize = true;
            this.lblDescDamagePerSec.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescDamagePerSec.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescDamagePerSec.Location = new System.Drawing.Point(143, 218);
            this.lblDescDamagePerSec.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDescDamagePerSec.Name = "lblDescDamagePerSec";
            this.lblDescDamagePerSec.Size = new System.Drawing.Size(60, 15);
            this.lblDescDamagePerSec.TabIndex = 49;
            this.lblDescDamagePerSec.Text = "DPS";
            this.lblDescDamagePerSec.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTipStatic.SetToolTip(this.lblDescDamagePerSec, "Damage Per Second");
            // 
            // llGolem
            // 
            this.llGolem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.llGolem.DrawBorder = true;
            this.llGolem.Location = new System.Drawing.Point(64, 183);
            this.llGolem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.llGolem.Name = "llGolem";
            this.llGolem.Size = new System.Drawing.Size(77, 14);
            this.llGolem.TabIndex = 48;
            this.llGolem.Text = "lightstackLabel3";
            this.llGolem.Visible = false;
            // 
            // lblDescGolem
            // 
            this.lblDescGolem.AutoSize = true;
            this.lblDescGolem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescGolem.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescGolem.Location = new System.Drawing.Point(2, 183);
            this.lblDescGolem.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDescGolem.Name = "lblDescGolem";
            this.lblDescGolem.Size = new System.Drawing.Size(60, 15);
            this.lblDescGolem.TabIndex = 47;
            this.lblDescGolem.Text = "Golem";
            this.lblDescGolem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTipStatic.SetToolTip(this.lblDescGolem, "Golem");
            this.lblDescGolem.Visible = false;
            // 
            // lblRangeType
            // 
            this.lblRangeType.AutoSize = true;
            this.lblRangeType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblRangeType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRangeType.Location = new System.Drawing.Point(2, 248);
            this.lblRangeType.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblRangeType.Name = "lblRangeType";
            this.lblRangeType.Size = new System.Drawing.Size(60, 21);
            this.lblRangeType.TabIndex = 46;
            this.lblRangeType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTipStatic.SetToolTip(this.lblRangeType, "Range Type");
            // 
            // lblCharFlags
            // 
            this.tlpStats.SetColumnSpan(this.lblCharFlags, 3);
            this.lblCharFlags.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCharFlags.Location = new System.Drawing.Point(67, 34);
            this.lblCharFlags.Name = "lblCharFlags";
            this.lblCharFlags.Size = new System.Drawing.Size(188, 24);
            this.lblCharFlags.TabIndex = 45;
            this.lblCharFlags.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblWeapSpeed
            // 
            this.lblWeapSpeed.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblWeapSpeed.Location = new System.Drawing.Point(67, 218);
            this.lblWeapSpeed.Name = "lblWeapSpeed";
            this.lblWeapSpeed.Size = new System.Drawing.Size(71, 15);
            this.lblWeapSpeed.TabIndex = 44;
            this.lblWeapSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblWeapClass
            // 
            this.lblWeapClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblWeapClass.Location = new System.Drawing.Point(67, 203);
            this.lblWeapClass.Name = "lblWeapClass";
            this.lblWeapClass.Size = new System.Drawing.Size(71, 15);
            this.lblWeapClass.TabIndex = 43;
            this.lblWeapClass.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDamage
            // 
            this.lblDamage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDamage.Location = new System.Drawing.Point(208, 203);
            this.lblDamage.Name = "lblDamage";
            this.lblDamage.Size = new System.Drawing.Size(47, 15);
            this.lblDamage.TabIndex = 42;
            this.lblDamage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblArmourClass
            // 
            this.lblArmourClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblArmourClass.Location = new System.Drawing.Point(67, 233);
            this.lblArmourClass.Name = "lblArmourClass";
            this.lblArmourClass.Size = new System.Drawing.Size(71, 15);
            this.lblArmourClass.TabIndex = 41;
            this.lblArmourClass.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDescWeapSpeed
            // 
            this.lblDescWeapSpeed.AutoSize = true;
            this.lblDescWeapSpeed.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescWeapSpeed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescWeapSpeed.Location = new System.Drawing.Point(2, 218);
            this.lblDescWeapSpeed.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDescWeapSpeed.Name = "lblDescWeapSpeed";
            this.lblDescWeapSpeed.Size = new System.Drawing.Size(60, 15);
            this.lblDescWeapSpeed.TabIndex = 40;
            this.lblDescWeapSpeed.Text = "W.Spd";
            this.lblDescWeapSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTipStatic.SetToolTip(this.lblDescWeapSpeed, "Weapon Speed\r\nHigher values indicate faster attacks");
            // 
            // lblDescWeapClass
            // 
            this.lblDescWeapClass.AutoSize = true;
            this.lblDescWeapClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescWeapClass.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescWeapClass.Location = new System.Drawing.Point(2, 203);
            this.lblDescWeapClass.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDescWeapClass.Name = "lblDescWeapClass";
            this.lblDescWeapClass.Size = new System.Drawing.Size(60, 15);
            this.lblDescWeapClass.TabIndex = 39;
            this.lblDescWeapClass.Text = "W.C.";
            this.lblDescWeapClass.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTipStatic.SetToolTip(this.lblDescWeapClass, "Weapon Class\r\nLower values indicate a more potent, skilled attack");
            // 
            // lblDescDamage
            // 
            this.lblDescDamage.AutoSize = true;
            this.lblDescDamage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescDamage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescDamage.Location = new System.Drawing.Point(143, 203);
            this.lblDescDamage.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDescDamage.Name = "lblDescDamage";
            this.lblDescDamage.Size = new System.Drawing.Size(60, 15);
            this.lblDescDamage.TabIndex = 38;
            this.lblDescDamage.Text = "Dmg";
            this.lblDescDamage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTipStatic.SetToolTip(this.lblDescDamage, "Damage");
            // 
            // lblDescArmourClass
            // 
            this.lblDescArmourClass.AutoSize = true;
            this.lblDescArmourClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescArmourClass.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescArmourClass.Location = new System.Drawing.Point(2, 233);
            this.lblDescArmourClass.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDescArmourClass.Name = "lblDescArmourClass";
            this.lblDescArmourClass.Size = new System.Drawing.Size(60, 15);
            this.lblDescArmourClass.TabIndex = 37;
            this.lblDescArmourClass.Text = "A.C.";
            this.lblDescArmourClass.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTipStatic.SetToolTip(this.lblDescArmourClass, "Armour Class\r\nLower values are better");
            // 
            // lblCha
            // 
            this.lblCha.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCha.Location = new System.Drawing.Point(208, 168);
            this.lblCha.Name = "lblCha";
            this.lblCha.Size = new System.Drawing.Size(47, 15);
            this.lblCha.TabIndex = 35;
            this.lblCha.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPow
            // 
            this.lblPow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblPow.Location = new System.Drawing.Point(208, 183);
            this.lblPow.Name = "lblPow";
            this.lblPow.Size = new System.Drawing.Size(47, 15);
            this.lblPow.TabIndex = 34;
            this.lblPow.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInt
            // 
            this.lblInt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblInt.Location = new System.Drawing.Point(208, 123);
            this.lblInt.Name = "lblInt";
            this.lblInt.Size = new System.Drawing.Size(47, 15);
            this.lblInt.TabIndex = 32;
            this.lblInt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblStr
            // 
            this.lblStr.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblStr.Location = new System.Drawing.Point(208, 93);
            this.lblStr.Name = "lblStr";
            this.lblStr.Size = new System.Drawing.Size(47, 15);
            this.lblStr.TabIndex = 31;
            this.lblStr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDex
            // 
            this.lblDex.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDex.Location = new System.Drawing.Point(208, 108);
            this.lblDex.Name = "lblDex";
            this.lblDex.Size = new System.Drawing.Size(47, 15);
            this.lblDex.TabIndex = 30;
            this.lblDex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblWis
            // 
            this.lblWis.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblWis.Location = new System.Drawing.Point(208, 138);
            this.lblWis.Name = "lblWis";
            this.lblWis.Size = new System.Drawing.Size(47, 15);
            this.lblWis.TabIndex = 29;
            this.lblWis.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCon
            // 
            this.lblCon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCon.Location = new System.Drawing.Point(208, 153);
            this.lblCon.Name = "lblCon";
            this.lblCon.Size = new System.Drawing.Size(47, 15);
            this.lblCon.TabIndex = 28;
            this.lblCon.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblGod
            // 
            this.lblGod.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblGod.Location = new System.Drawing.Point(67, 168);
            this.lblGod.Name = "lblGod";
            this.lblGod.Size = new System.Drawing.Size(71, 15);
            this.lblGod.TabIndex = 27;
            this.lblGod.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSpeed
            // 
            this.lblSpeed.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSpeed.Location = new System.Drawing.Point(67, 153);
            this.lblSpeed.Name = "lblSpeed";
            this.lblSpeed.Size = new System.Drawing.Size(71, 15);
            this.lblSpeed.TabIndex = 26;
            this.lblSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDescSpeed
            // 
            this.lblDescSpeed.AutoSize = true;
            this.lblDescSpeed.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescSpeed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescSpeed.Location = new System.Drawing.Point(2, 153);
            this.lblDescSpeed.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDescSpeed.Name = "lblDescSpeed";
            this.lblDescSpeed.Size = new System.Drawing.Size(60, 15);
            this.lblDescSpeed.TabIndex = 25;
            this.lblDescSpeed.Text = "Speed";
            this.lblDescSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTipStatic.SetToolTip(this.lblDescSpeed, "Speed\r\nHigher values indicate a faster move rate");
            // 
            // lblDescPow
            // 
            this.lblDescPow.AutoSize = true;
            this.lblDescPow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescPow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescPow.Location = new System.Drawing.Point(143, 183);
            this.lblDescPow.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDescPow.Name = "lblDescPow";
            this.lblDescPow.Size = new System.Drawing.Size(60, 15);
            this.lblDescPow.TabIndex = 24;
            this.lblDescPow.Text = "Pow";
            this.lblDescPow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTipStatic.SetToolTip(this.lblDescPow, "Power");
            // 
            // lblDescGod
            // 
            this.lblDescGod.AutoSize = true;
            this.lblDescGod.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescGod.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescGod.Location = new System.Drawing.Point(2, 168);
            this.lblDescGod.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDescGod.Name = "lblDescGod";
            this.lblDescGod.Size = new System.Drawing.Size(60, 15);
            this.lblDescGod.TabIndex = 23;
            this.lblDescGod.Text = "God";
            this.lblDescGod.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTipStatic.SetToolTip(this.lblDescGod, "God Name");
            // 
            // lblDescWis
            // 
            this.lblDescWis.AutoSize = true;
            this.lblDescWis.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescWis.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescWis.Location = new System.Drawing.Point(143, 138);
            this.lblDescWis.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDescWis.Name = "lblDescWis";
            this.lblDescWis.Size = new System.Drawing.Size(60, 15);
            this.lblDescWis.TabIndex = 22;
            this.lblDescWis.Text = "Wis";
            this.lblDescWis.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTipStatic.SetToolTip(this.lblDescWis, "Wisdom");
            // 
            // lblDescDex
            // 
            this.lblDescDex.AutoSize = true;
            this.lblDescDex.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescDex.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescDex.Location = new System.Drawing.Point(143, 108);
            this.lblDescDex.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDescDex.Name = "lblDescDex";
            this.lblDescDex.Size = new System.Drawing.Size(60, 15);
            this.lblDescDex.TabIndex = 21;
            this.lblDescDex.Text = "Dex";
            this.lblDescDex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTipStatic.SetToolTip(this.lblDescDex, "Dexterity");
            // 
            // lblDescInt
            // 
            this.lblDescInt.AutoSize = true;
            this.lblDescInt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescInt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescInt.Location = new System.Drawing.Point(143, 123);
            this.lblDescInt.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDescInt.Name = "lblDescInt";
            this.lblDescInt.Size = new System.Drawing.Size(60, 15);
            this.lblDescInt.TabIndex = 20;
            this.lblDescInt.Text = "Int";
            this.lblDescInt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTipStatic.SetToolTip(this.lblDescInt, "Intellegence");
            // 
            // lblDescCon
            // 
            this.lblDescCon.AutoSize = true;
            this.lblDescCon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescCon.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescCon.Location = new System.Drawing.Point(143, 153);
            this.lblDescCon.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDescCon.Name = "lblDescCon";
            this.lblDescCon.Size = new System.Drawing.Size(60, 15);
            this.lblDescCon.TabIndex = 19;
            this.lblDescCon.Text = "Con";
            this.lblDescCon.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTipStatic.SetToolTip(this.lblDescCon, "Constitution");
            // 
            // lblDescCha
            // 
            this.lblDescCha.AutoSize = true;
            this.lblDescCha.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescCha.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescCha.Location = new System.Drawing.Point(143, 168);
            this.lblDescCha.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDescCha.Name = "lblDescCha";
            this.lblDescCha.Size = new System.Drawing.Size(60, 15);
            this.lblDescCha.TabIndex = 18;
            this.lblDescCha.Text = "Cha";
            this.lblDescCha.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTipStatic.SetToolTip(this.lblDescCha, "Charisma");
            // 
            // lblDescStr
            // 
            this.lblDescStr.AutoSize = true;
            this.lblDescStr.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescStr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescStr.Location = new System.Drawing.Point(143, 93);
            this.lblDescStr.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDescStr.Name = "lblDescStr";
            this.lblDescStr.Size = new System.Drawing.Size(60, 15);
            this.lblDescStr.TabIndex = 17;
            this.lblDescStr.Text = "Str";
            this.lblDescStr.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTipStatic.SetToolTip(this.lblDescStr, "Strength");
            // 
            // lblLevel
            // 
            this.tlpStats.SetColumnSpan(this.lblLevel, 3);
            this.lblLevel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblLevel.Location = new System.Drawing.Point(67, 58);
            this.lblLevel.Name = "lblLevel";
            this.lblLevel.Size = new System.Drawing.Size(188, 15);
            this.lblLevel.TabIndex = 15;
            this.lblLevel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDescLevel
            // 
            this.lblDescLevel.AutoSize = true;
            this.lblDescLevel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescLevel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescLevel.Location = new System.Drawing.Point(2, 58);
            this.lblDescLevel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDescLevel.Name = "lblDescLevel";
            this.lblDescLevel.Size = new System.Drawing.Size(60, 15);
            this.lblDescLevel.TabIndex = 12;
            this.lblDescLevel.Text = "Level";
            this.lblDescLevel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTipStatic.SetToolTip(this.lblDescLevel, "Level");
            // 
            // llHealth
            // 
            this.llHealth.Dock = System.Windows.Forms.DockStyle.Fill;
            this.llHealth.DrawBorder = true;
            this.llHealth.Location = new System.Drawing.Point(64, 93);
            this.llHealth.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.llHealth.Name = "llHealth";
            this.llHealth.Size = new System.Drawing.Size(77, 14);
            this.llHealth.TabIndex = 0;
            this.llHealth.Text = "llHealth";
            // 
            // llMana
            // 
            this.llMana.Dock = System.Windows.Forms.DockStyle.Fill;
            this.llMana.DrawBorder = true;
            this.llMana.Location = new System.Drawing.Point(64, 108);
            this.llMana.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.llMana.Name = "llMana";
            this.llMana.Size = new System.Drawing.Size(77, 14);
            this.llMana.TabIndex = 3;
            this.llMana.Text = "lightstackLabel4";
            // 
            // llGrace
            // 
            this.llGrace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.llGrace.DrawBorder = true;
            this.llGrace.Location = new System.Drawing.Point(64, 123);
            this.llGrace.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.llGrace.Name = "llGrace";
            this.llGrace.Size = new System.Drawing.Size(77, 14);
            this.llGrace.TabIndex = 2;
            this.llGrace.Text = "lightstackLabel3";
            // 
            // llFood
            // 
            this.llFood.Dock = System.Windows.Forms.DockStyle.Fill;
            this.llFood.DrawBorder = true;
            this.llFood.Location = new System.Drawing.Point(64, 138);
            this.llFood.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.llFood.MaxValue = 999F;
            this.llFood.Name = "llFood";
            this.llFood.Size = new System.Drawing.Size(77, 14);
            this.llFood.TabIndex = 1;
            this.llFood.Text = "lightstackLabel2";
            // 
            // llExp
            // 
            this.tlpStats.SetColumnSpan(this.llExp, 3);
            this.llExp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.llExp.DrawBorder = true;
            this.llExp.LabelFormat = "{0:n0} / {1:n0}";
            this.llExp.Location = new System.Drawing.Point(64, 73);
            this.llExp.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this.llExp.Name = "llExp";
            this.llExp.Size = new System.Drawing.Size(193, 15);
            this.llExp.TabIndex = 4;
            this.llExp.Text = "invertedBarLabel1";
            // 
            // lblDescHealth
            // 
            this.lblDescHealth.AutoSize = true;
            this.lblDescHealth.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescHealth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescHealth.Location = new System.Drawing.Point(2, 93);
            this.lblDescHealth.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDescHealth.Name = "lblDescHealth";
            this.lblDescHealth.Size = new System.Drawing.Size(60, 15);
            this.lblDescHealth.TabIndex = 5;
            this.lblDescHealth.Text = "Health";
            this.lblDescHealth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTipStatic.SetToolTip(this.lblDescHealth, "HP (Hit Points)");
            // 
            // lblDescMana
            // 
            this.lblDescMana.AutoSize = true;
            this.lblDescMana.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescMana.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescMana.Location = new System.Drawing.Point(2, 108);
            this.lblDescMana.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDescMana.Name = "lblDescMana";
            this.lblDescMana.Size = new System.Drawing.Size(60, 15);
            this.lblDescMana.TabIndex = 6;
            this.lblDescMana.Text = "Mana";
            this.lblDescMana.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTipStatic.SetToolTip(this.lblDescMana, "SP (Spell Points)");
            // 
            // lblDescGrace
            // 
            this.lblDescGrace.AutoSize = true;
            this.lblDescGrace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescGrace.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescGrace.Location = new System.Drawing.Point(2, 123);
            this.lblDescGrace.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDescGrace.Name = "lblDescGrace";
            this.lblDescGrace.Size = new System.Drawing.Size(60, 15);
            this.lblDescGrace.TabIndex = 7;
            this.lblDescGrace.Text = "Grace";
            this.lblDescGrace.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTipStatic.SetToolTip(this.lblDescGrace, "Grace");
            // 
            // lblDescFood
            // 
            this.lblDescFood.AutoSize = true;
            this.lblDescFood.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescFood.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescFood.Location = new System.Drawing.Point(2, 138);
            this.lblDescFood.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDescFood.Name = "lblDescFood";
            this.lblDescFood.Size = new System.Drawing.Size(60, 15);
            this.lblDescFood.TabIndex = 8;
            this.lblDescFood.Text = "Hunger";
            this.lblDescFood.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTipStatic.SetToolTip(this.lblDescFood, "Food");
            // 
            // lblDescExp
            // 
            this.lblDescExp.AutoSize = true;
            this.lblDescExp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescExp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescExp.Location = new System.Drawing.Point(2, 73);
            this.lblDescExp.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDescExp.Name = "lblDescExp";
            this.lblDescExp.Size = new System.Drawing.Size(60, 15);
            this.lblDescExp.TabIndex = 9;
            this.lblDescExp.Text = "XP";
            this.lblDescExp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTipStatic.SetToolTip(this.lblDescExp, "Experience Points");
            // 
            // lblPlayerTitle
            // 
            this.lblPlayerTitle.AutoSize = true;
            this.tlpStats.SetColumnSpan(this.lblPlayerTitle, 3);
            this.lblPlayerTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblPlayerTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPlayerTitle.Location = new System.Drawing.Point(67, 0);
            this.lblPlayerTitle.Name = "lblPlayerTitle";
            this.lblPlayerTitle.Size = new System.Drawing.Size(188, 34);
            this.lblPlayerTitle.TabIndex = 10;
            this.lblPlayerTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbPlayer
            // 
            this.pbPlayer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbPlayer.Location = new System.Drawing.Point(1, 1);
            this.pbPlayer.Margin = new System.Windows.Forms.Padding(1);
            this.pbPlayer.Name = "pbPlayer";
            this.tlpStats.SetRowSpan(this.pbPlayer, 2);
            this.pbPlayer.Size = new System.Drawing.Size(62, 56);
            this.pbPlayer.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbPlayer.TabIndex = 11;
            this.pbPlayer.TabStop = false;
            // 
            // panelRange
            // 
            this.tlpStats.SetColumnSpan(this.panelRange, 3);
            this.panelRange.Controls.Add(this.lblRange);
            this.panelRange.Controls.Add(this.lblRotateForward);
            this.panelRange.Controls.Add(this.lblRotateBackward);
            this.panelRange.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRange.Location = new System.Drawing.Point(64, 248);
            this.panelRange.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.panelRange.Name = "panelRange";
            this.panelRange.Size = new System.Drawing.Size(194, 20);
            this.panelRange.TabIndex = 16;
            // 
            // lblRange
            // 
            this.lblRange.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblRange.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblRange.Location = new System.Drawing.Point(16, 0);
            this.lblRange.Name = "lblRange";
            this.lblRange.Size = new System.Drawing.Size(162, 20);
            this.lblRange.TabIndex = 14;
            this.lblRange.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblRange.UseMnemonic = false;
            // 
            // lblRotateForward
            // 
            this.lblRotateForward.BackColor = System.Drawing.SystemColors.Control;
            this.lblRotateForward.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblRotateForward.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblRotateForward.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRotateForward.Image = global::Crossfire.Properties.Resources.ExpandRight_16x;
            this.lblRotateForward.Location = new System.Drawing.Point(178, 0);
            this.lblRotateForward.Name = "lblRotateForward";
            this.lblRotateForward.Size = new System.Drawing.Size(16, 20);
            this.lblRotateForward.TabIndex = 16;
            this.lblRotateForward.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblRotateForward.Click += new System.EventHandler(this.btnRotateForward_Click);
            this.lblRotateForward.DoubleClick += new System.EventHandler(this.btnRotateForward_Click);
            // 
            // lblRotateBackward
            // 
            this.lblRotateBackward.BackColor = System.Drawing.SystemColors.Control;
            this.lblRotateBackward.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblRotateBackward.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblRotateBackward.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRotateBackward.Image = global::Crossfire.Properties.Resources.CollapseLeft_16x;
            this.lblRotateBackward.Location = new System.Drawing.Point(0, 0);
            this.lblRotateBackward.Name = "lblRotateBackward";
            this.lblRotateBackward.Size = new System.Drawing.Size(16, 20);
            this.lblRotateBackward.TabIndex = 15;
            this.lblRotateBackward.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblRotateBackward.Click += new System.EventHandler(this.btnRotateBackward_Click);
            this.lblRotateBackward.DoubleClick += new System.EventHandler(this.btnRotateBackward_Click);
            // 
            // lvSpellStats
            // 
            this.lvSpellStats.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvSpellStats.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5,
            this.columnHeader6});
            this.lvSpellStats.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvSpellStats.FullRowSelect = true;
            this.lvSpellStats.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvSpellStats.Location = new System.Drawing.Point(0, 115);
            this.lvSpellStats.Margin = new System.Windows.Forms.Padding(0);
            this.lvSpellStats.MultiSelect = false;
            this.lvSpellStats.Name = "lvSpellStats";
            this.lvSpellStats.Size = new System.Drawing.Size(258, 75);
            this.lvSpellStats.TabIndex = 53;
            this.lvSpellStats.UseCompatibleStateImageBehavior = false;
            this.lvSpellStats.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Stat";
            this.columnHeader5.Width = 93;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Value";
            this.columnHeader6.Width = 120;
            // 
            // lvOtherStats
            // 
            this.lvOtherStats.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvOtherStats.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4});
            this.lvOtherStats.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvOtherStats.FullRowSelect = true;
            this.lvOtherStats.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvOtherStats.Location = new System.Drawing.Point(0, 305);
            this.lvOtherStats.Margin = new System.Windows.Forms.Padding(0);
            this.lvOtherStats.MultiSelect = false;
            this.lvOtherStats.Name = "lvOtherStats";
            this.lvOtherStats.Size = new System.Drawing.Size(258, 75);
            this.lvOtherStats.TabIndex = 52;
            this.lvOtherStats.UseCompatibleStateImageBehavior = false;
            this.lvOtherStats.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Stat";
            this.columnHeader3.Width = 93;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Value";
            this.columnHeader4.Width = 120;
            // 
            // lbEquipment
            // 
            this.lbEquipment.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbEquipment.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbEquipment.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbEquipment.FormattingEnabled = true;
            this.lbEquipment.ItemHeight = 16;
            this.lbEquipment.Location = new System.Drawing.Point(0, 210);
            this.lbEquipment.Margin = new System.Windows.Forms.Padding(0);
            this.lbEquipment.Name = "lbEquipment";
            this.lbEquipment.Size = new System.Drawing.Size(258, 75);
            this.lbEquipment.TabIndex = 6;
            this.lbEquipment.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbEquipment_DrawItem);
            // 
            // panelHeaderResistances
            // 
            this.panelHeaderResistances.Controls.Add(this.lblHeaderResistances);
            this.panelHeaderResistances.Controls.Add(this.lblHeaderResistancesExpand);
            this.panelHeaderResistances.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelHeaderResistances.Location = new System.Drawing.Point(0, 0);
            this.panelHeaderResistances.Margin = new System.Windows.Forms.Padding(0);
            this.panelHeaderResistances.Name = "panelHeaderResistances";
            this.panelHeaderResistances.Size = new System.Drawing.Size(258, 20);
            this.panelHeaderResistances.TabIndex = 54;
            // 
            // lblHeaderResistances
            // 
            this.lblHeaderResistances.BackColor = System.Drawing.Color.White;
            this.lblHeaderResistances.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblHeaderResistances.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHeaderResistances.Image = global::Crossfire.Properties.Resources.ExpandDown_16x;
            this.lblHeaderResistances.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblHeaderResistances.Location = new System.Drawing.Point(0, 0);
            this.lblHeaderResistances.Margin = new System.Windows.Forms.Padding(0);
            this.lblHeaderResistances.Name = "lblHeaderResistances";
            this.lblHeaderResistances.Size = new System.Drawing.Size(233, 20);
            this.lblHeaderResistances.TabIndex = 49;
            this.lblHeaderResistances.Text = "Resistances";
            this.lblHeaderResistances.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblHeaderResistances.Click += new System.EventHandler(this.lblHeaderToggle_Click);
            // 
            // lblHeaderResistancesExpand
            // 
            this.lblHeaderResistancesExpand.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblHeaderResistancesExpand.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblHeaderResistancesExpand.Image = global::Crossfire.Properties.Resources.Ellipsis_16x;
            this.lblHeaderResistancesExpand.Location = new System.Drawing.Point(233, 0);
            this.lblHeaderResistancesExpand.Name = "lblHeaderResistancesExpand";
            this.lblHeaderResistancesExpand.Size = new System.Drawing.Size(25, 20);
            this.lblHeaderResistancesExpand.TabIndex = 51;
            this.toolTipStatic.SetToolTip(this.lblHeaderResistancesExpand, "Change Size");
            this.lblHeaderResistancesExpand.Click += new System.EventHandler(this.lblHeaderExpand_Click);
            // 
            // panelHeaderSpellStats
            // 
            this.panelHeaderSpellStats.Controls.Add(this.lblHeaderSpellStats);
            this.panelHeaderSpellStats.Controls.Add(this.lblHeaderSpellStatsExpand);
            this.panelHeaderSpellStats.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelHeaderSpellStats.Location = new System.Drawing.Point(0, 95);
            this.panelHeaderSpellStats.Margin = new System.Windows.Forms.Padding(0);
            this.panelHeaderSpellStats.Name = "panelHeaderSpellStats";
            this.panelHeaderSpellStats.Size = new System.Drawing.Size(258, 20);
            this.panelHeaderSpellStats.TabIndex = 55;
            // 
            // lblHeaderSpellStats
            // 
            this.lblHeaderSpellStats.BackColor = System.Drawing.Color.White;
            this.lblHeaderSpellStats.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblHeaderSpellStats.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHeaderSpellStats.Image = global::Crossfire.Properties.Resources.ExpandDown_16x;
            this.lblHeaderSpellStats.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblHeaderSpellStats.Location = new System.Drawing.Point(0, 0);
            this.lblHeaderSpellStats.Margin = new System.Windows.Forms.Padding(0);
            this.lblHeaderSpellStats.Name = "lblHeaderSpellStats";
            this.lblHeaderSpellStats.Size = new System.Drawing.Size(233, 20);
            this.lblHeaderSpellStats.TabIndex = 50;
            this.lblHeaderSpellStats.Text = "Spell Stats";
            this.lblHeaderSpellStats.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblHeaderSpellStats.Click += new System.EventHandler(this.lblHeaderToggle_Click);
            // 
            // lblHeaderSpellStatsExpand
            // 
            this.lblHeaderSpellStatsExpand.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblHeaderSpellStatsExpand.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblHeaderSpellStatsExpand.Image = global::Crossfire.Properties.Resources.Ellipsis_16x;
            this.lblHeaderSpellStatsExpand.Location = new System.Drawing.Point(233, 0);
            this.lblHeaderSpellStatsExpand.Name = "lblHeaderSpellStatsExpand";
            this.lblHeaderSpellStatsExpand.Size = new System.Drawing.Size(25, 20);
            this.lblHeaderSpellStatsExpand.TabIndex = 52;
            this.toolTipStatic.SetToolTip(this.lblHeaderSpellStatsExpand, "Change Size");
            this.lblHeaderSpellStatsExpand.Click += new System.EventHandler(this.lblHeaderExpand_Click);
            // 
            // panelHeaderOtherStats
            // 
            this.panelHeaderOtherStats.Controls.Add(this.lblHeaderOtherStats);
            this.panelHeaderOtherStats.Controls.Add(this.lblHeaderOtherStatsExpand);
            this.panelHeaderOtherStats.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelHeaderOtherStats.Location = new System.Drawing.Point(0, 285);
            this.panelHeaderOtherStats.Margin = new System.Windows.Forms.Padding(0);
            this.panelHeaderOtherStats.Name = "panelHeaderOtherStats";
            this.panelHeaderOtherStats.Size = new System.Drawing.Size(258, 20);
            this.panelHeaderOtherStats.TabIndex = 56;
            // 
            // lblHeaderOtherStats
            // 
            this.lblHeaderOtherStats.BackColor = System.Drawing.Color.White;
            this.lblHeaderOtherStats.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblHeaderOtherStats.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHeaderOtherStats.Image = global::Crossfire.Properties.Resources.ExpandDown_16x;
            this.lblHeaderOtherStats.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblHeaderOtherStats.Location = new System.Drawing.Point(0, 0);
            this.lblHeaderOtherStats.Margin = new System.Windows.Forms.Padding(0);
            this.lblHeaderOtherStats.Name = "lblHeaderOtherStats";
            this.lblHeaderOtherStats.Size = new System.Drawing.Size(233, 20);
            this.lblHeaderOtherStats.TabIndex = 51;
            this.lblHeaderOtherStats.Text = "Other Stats";
            this.lblHeaderOtherStats.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblHeaderOtherStats.Click += new System.EventHandler(this.lblHeaderToggle_Click);
            // 
            // lblHeaderOtherStatsExpand
            // 
            this.lblHeaderOtherStatsExpand.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblHeaderOtherStatsExpand.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblHeaderOtherStatsExpand.Image = global::Crossfire.Properties.Resources.Ellipsis_16x;
            this.lblHeaderOtherStatsExpand.Location = new System.Drawing.Point(233, 0);
            this.lblHeaderOtherStatsExpand.Name = "lblHeaderOtherStatsExpand";
            this.lblHeaderOtherStatsExpand.Size = new System.Drawing.Size(25, 20);
            this.lblHeaderOtherStatsExpand.TabIndex = 53;
            this.toolTipStatic.SetToolTip(this.lblHeaderOtherStatsExpand, "Change Size");
            this.lblHeaderOtherStatsExpand.Click += new System.EventHandler(this.lblHeaderExpand_Click);
            // 
            // panelHeaderEquipment
            // 
            this.panelHeaderEquipment.Controls.Add(this.lblHeaderEquipment);
            this.panelHeaderEquipment.Controls.Add(this.lblSaveEquipment);
            this.panelHeaderEquipment.Controls.Add(this.lblHeaderEquipmentExpand);
            this.panelHeaderEquipment.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelHeaderEquipment.Location = new System.Drawing.Point(0, 190);
            this.panelHeaderEquipment.Margin = new System.Windows.Forms.Padding(0);
            this.panelHeaderEquipment.Name = "panelHeaderEquipment";
            this.panelHeaderEquipment.Size = new System.Drawing.Size(258, 20);
            this.panelHeaderEquipment.TabIndex = 57;
            // 
            // lblHeaderEquipment
            // 
            this.lblHeaderEquipment.BackColor = System.Drawing.Color.White;
            this.lblHeaderEquipment.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblHeaderEquipment.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHeaderEquipment.Image = global::Crossfire.Properties.Resources.ExpandDown_16x;
            this.lblHeaderEquipment.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblHeaderEquipment.Location = new System.Drawing.Point(0, 0);
            this.lblHeaderEquipment.Margin = new System.Windows.Forms.Padding(0);
            this.lblHeaderEquipment.Name = "lblHeaderEquipment";
            this.lblHeaderEquipment.Size = new System.Drawing.Size(208, 20);
            this.lblHeaderEquipment.TabIndex = 7;
            this.lblHeaderEquipment.Text = "Equipped (Applied) Items";
            this.lblHeaderEquipment.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblHeaderEquipment.Click += new System.EventHandler(this.lblHeaderToggle_Click);
            // 
            // lblSaveEquipment
            // 
            this.lblSaveEquipment.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSaveEquipment.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblSaveEquipment.Image = global::Crossfire.Properties.Resources.ListMembers;
            this.lblSaveEquipment.Location = new System.Drawing.Point(208, 0);
            this.lblSaveEquipment.Name = "lblSaveEquipment";
            this.lblSaveEquipment.Size = new System.Drawing.Size(25, 20);
            this.lblSaveEquipment.TabIndex = 53;
            this.toolTipStatic.SetToolTip(this.lblSaveEquipment, "Save Equipment Set by dragging this icon to a Quick Key");
            this.lblSaveEquipment.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblSaveEquipment_MouseDown);
            // 
            // lblHeaderEquipmentExpand
            // 
            this.lblHeaderEquipmentExpand.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblHeaderEquipmentExpand.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblHeaderEquipmentExpand.Image = global::Crossfire.Properties.Resources.Ellipsis_16x;
            this.lblHeaderEquipmentExpand.Location = new System.Drawing.Point(233, 0);
            this.lblHeaderEquipmentExpand.Name = "lblHeaderEquipmentExpand";
            this.lblHeaderEquipmentExpand.Size = new System.Drawing.Size(25, 20);
            this.lblHeaderEquipmentExpand.TabIndex = 52;
            this.toolTipStatic.SetToolTip(this.lblHeaderEquipmentExpand, "Change Size");
            this.lblHeaderEquipmentExpand.Click += new System.EventHandler(this.lblHeaderExpand_Click);
            // 
            // toolTipStats
            // 
            this.toolTipStats.AutoPopDelay = 15000;
            this.toolTipStats.InitialDelay = 100;
            this.toolTipStats.ReshowDelay = 0;
            // 
            // toolTipStatic
            // 
            this.toolTipStatic.AutoPopDelay = 15000;
            this.toolTipStatic.InitialDelay = 100;
            this.toolTipStatic.ReshowDelay = 0;
            // 
            // tsPanels
            // 
            this.tsPanels.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsPanels.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbToggleResistances,
            this.tsbToggleSpellStats,
            this.tsbToggleEquipment,
            this.tsbToggleOtherStats});
            this.tsPanels.Location = new System.Drawing.Point(0, 25);
            this.tsPanels.Name = "tsPanels";
            this.tsPanels.Padding = new System.Windows.Forms.Padding(1);
            this.tsPanels.Size = new System.Drawing.Size(258, 25);
            this.tsPanels.TabIndex = 34;
            this.tsPanels.Text = "tsZoom";
            // 
            // tsbToggleResistances
            // 
            this.tsbToggleResistances.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbToggleResistances.Image = global::Crossfire.Properties.Resources.Shield_16x;
            this.tsbToggleResistances.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbToggleResistances.Name = "tsbToggleResistances";
            this.tsbToggleResistances.Size = new System.Drawing.Size(23, 20);
            this.tsbToggleResistances.Text = "Resistances";
            this.tsbToggleResistances.ToolTipText = "Toggle Resistances Panel";
            this.tsbToggleResistances.Click += new System.EventHandler(this.tsbToggleResistances_Click);
            // 
            // tsbToggleSpellStats
            // 
            this.tsbToggleSpellStats.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbToggleSpellStats.Image = global::Crossfire.Properties.Resources.Event_turquoise_16x;
            this.tsbToggleSpellStats.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbToggleSpellStats.Name = "tsbToggleSpellStats";
            this.tsbToggleSpellStats.Size = new System.Drawing.Size(23, 20);
            this.tsbToggleSpellStats.Text = "Spell Stats";
            this.tsbToggleSpellStats.ToolTipText = "Toggle Spell Stats Panel";
            this.tsbToggleSpellStats.Click += new System.EventHandler(this.tsbToggleSpellStats_Click);
            // 
            // tsbToggleEquipment
            // 
            this.tsbToggleEquipment.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbToggleEquipment.Image = global::Crossfire.Properties.Resources.Delegate_16x;
            this.tsbToggleEquipment.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbToggleEquipment.Name = "tsbToggleEquipment";
            this.tsbToggleEquipment.Size = new System.Drawing.Size(23, 20);
            this.tsbToggleEquipment.Text = "Equipment";
            this.tsbToggleEquipment.ToolTipText = "Toggle Equipment Panel";
            this.tsbToggleEquipment.Click += new System.EventHandler(this.tsbToggleEquipment_Click);
            // 
            // tsbToggleOtherStats
            // 
            this.tsbToggleOtherStats.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbToggleOtherStats.Image = global::Crossfire.Properties.Resources.Animation_16x;
            this.tsbToggleOtherStats.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbToggleOtherStats.Name = "tsbToggleOtherStats";
            this.tsbToggleOtherStats.Size = new System.Drawing.Size(23, 20);
            this.tsbToggleOtherStats.Text = "Misc Stats";
            this.tsbToggleOtherStats.ToolTipText = "Toggle Other Stats Panel";
            this.tsbToggleOtherStats.Click += new System.EventHandler(this.tsbToggleOtherStats_Click);
            // 
            // tlpInfo
            // 
            this.tlpInfo.ColumnCount = 1;
            this.tlpInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpInfo.Controls.Add(this.lvResistances, 0, 1);
            this.tlpInfo.Controls.Add(this.lvSpellStats, 0, 3);
            this.tlpInfo.Controls.Add(this.lbEquipment, 0, 5);
            this.tlpInfo.Controls.Add(this.lvOtherStats, 0, 7);
            this.tlpInfo.Controls.Add(this.panelHeaderResistances, 0, 0);
            this.tlpInfo.Controls.Add(this.panelHeaderSpellStats, 0, 2);
            this.tlpInfo.Controls.Add(this.panelHeaderOtherStats, 0, 6);
            this.tlpInfo.Controls.Add(this.panelHeaderEquipment, 0, 4);
            this.tlpInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpInfo.Location = new System.Drawing.Point(0, 277);
            this.tlpInfo.Name = "tlpInfo";
            this.tlpInfo.RowCount = 9;
            this.tlpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpInfo.Size = new System.Drawing.Size(258, 381);
            this.tlpInfo.TabIndex = 6;
            // 
            // cmsRowOptions
            // 
            this.cmsRowOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiPercent10,
            this.tsmiPercent25,
            this.tsmiPercent50,
            this.tsmiPercent75,
            this.tsmiPercent100});
            this.cmsRowOptions.Name = "cmsRowOptions";
            this.cmsRowOptions.ShowImageMargin = false;
            this.cmsRowOptions.Size = new System.Drawing.Size(78, 114);
            this.cmsRowOptions.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.cmsRowOptions_ItemClicked);
            // 
            // tsmiPercent10
            // 
            this.tsmiPercent10.Name = "tsmiPercent10";
            this.tsmiPercent10.Size = new System.Drawing.Size(77, 22);
            this.tsmiPercent10.Tag = "10";
            this.tsmiPercent10.Text = "10%";
            // 
            // tsmiPercent25
            // 
            this.tsmiPercent25.Name = "tsmiPercent25";
            this.tsmiPercent25.Size = new System.Drawing.Size(77, 22);
            this.tsmiPercent25.Tag = "25";
            this.tsmiPercent25.Text = "25%";
            // 
            // tsmiPercent50
            // 
            this.tsmiPercent50.Name = "tsmiPercent50";
            this.tsmiPercent50.Size = new System.Drawing.Size(77, 22);
            this.tsmiPercent50.Tag = "50";
            this.tsmiPercent50.Text = "50%";
            // 
            // tsmiPercent75
            // 
            this.tsmiPercent75.Name = "tsmiPercent75";
            this.tsmiPercent75.Size = new System.Drawing.Size(77, 22);
            this.tsmiPercent75.Tag = "75";
            this.tsmiPercent75.Text = "75%";
            // 
            // tsmiPercent100
            // 
            this.tsmiPercent100.Name = "tsmiPercent100";
            this.tsmiPercent100.Size = new System.Drawing.Size(77, 22);
            this.tsmiPercent100.Tag = "100";
            this.tsmiPercent100.Text = "100%";
            // 
            // GamePanelCharacter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(258, 708);
            this.Controls.Add(this.tsPanels);
            this.HideOnClose = true;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "GamePanelCharacter";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockLeft;
            this.Text = "Character";
            this.Load += new System.EventHandler(this.GamePanelCharacter_Load);
            this.Shown += new System.EventHandler(this.GamePanelCharacter_Shown);
            this.SizeChanged += new System.EventHandler(this.GamePanelCharacter_SizeChanged);
            this.Controls.SetChildIndex(this.tsPanels, 0);
            this.Controls.SetChildIndex(this.gwContent, 0);
            this.gwContent.ResumeLayout(false);
            this.tlpStats.ResumeLayout(false);
            this.tlpStats.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPlayer)).EndInit();
            this.panelRange.ResumeLayout(false);
            this.panelHeaderResistances.ResumeLayout(false);
            this.panelHeaderSpellStats.ResumeLayout(false);
            this.panelHeaderOtherStats.ResumeLayout(false);
            this.panelHeaderEquipment.ResumeLayout(false);
            this.tsPanels.ResumeLayout(false);
            this.tsPanels.PerformLayout();
            this.tlpInfo.ResumeLayout(false);
            this.cmsRowOptions.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Declaration order defines the lvOtherStats group indices, as added in
        /// GamePanelCharacter_Load. Description attributes supply the group header text.
        /// </summary>
        private enum StatTypes
        {
            /// <summary>
            /// Character, Golem, Equipment, Resistances, Stats and Spell carry no Description
            /// attribute.
            /// </summary>
            Character,
            Golem,
            Equipment,
            Resistances,
            Stats,
            Spell,
            /// <summary>
            /// RaceStats maps the R-prefixed stats. Its group header matches the "Maximum" line of
            /// the stat tooltips.
            /// </summary>
            [Description("Maximum Stats")]
            RaceStats,
            [Description("Base Stats")]
            BaseStats,
            [Description("Stats from Applied Items")]
            AppliedStats,
            /// <summary>
            /// Catch-all returned by GetStatType for any stat it does not list. It is also the last
            /// group added in GamePanelCharacter_Load.
            /// </summary>
            Unknown
        }
    }
}
