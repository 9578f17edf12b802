/*
 * Provides a dockable notes panel, together with its settings page and toolbar settings page, that
 * keeps free-text notes in a file for each character. When the player's name changes, the panel
 * saves and clears the current notes and then loads the new character's file. The "note" local
 * command appends text to the notes, and may auto-save them. Zoom is kept in sync both ways: the
 * toolbar buttons change the ZoomFactor setting, which is applied to the text box, and user zoom
 * in the text box raises ContentsResized, which writes the value back to the setting. Most
 * handlers read gsNotesDisplay, which is only set once a settings manager has been added.
 */
using Common.Settings;
using Common.WinForms;
using Crossfire.Managers;
using Crossfire.Properties;
using static Crossfire.UserData;
using CrossfireCore.Managers;
using CrossfireCore.Managers.PlayerManagement;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TheBlackRoom.System.Extensions;
using TheBlackRoom.WinForms.Extensions;
using TheBlackRoom.WinForms.Helpers.RichTextBoxHelpers;
using WeifenLuo.WinFormsUI.Docking;
using CrossfireCore.ServerConfig.NewClient;

namespace Crossfire.GamePanels.NotesPanel
{
	[DefaultProperty(nameof(AutoSaveNotes))]
	public class GameSettingsNotesDisplay : SettingsPage
	{
		public override string SettingsDefaultGroupName { get { return "Notes Panel"; } }
		public override string SettingsDefaultDisplayName { get { return "General"; } }

		private RichTextBoxMouseWheelScrollAmounts _MouseWheelScrollAmount = RichTextBoxMouseWheelScrollAmounts.SystemInformation;
		[TypeConverter(typeof(EnumDescriptionConverter))]
		[DefaultValue(RichTextBoxMouseWheelScrollAmounts.SystemInformation)]
		[SortedCategory("Mouse Behaviour")]
		[DisplayName("Mouse Wheel Scroll")]
		[Description("Amount to scroll the messages when using the mouse scroll wheel")]
		public RichTextBoxMouseWheelScrollAmounts MouseWheelScrollAmount
		{
			get { return _MouseWheelScrollAmount; }
			set { UpdateSetting(ref _MouseWheelScrollAmount, value); }
		}

		private bool _MouseWheelZoom = false;
		[DefaultValue(false)]
		[SortedCategory("Mouse Behaviour")]
		[DisplayName("Mouse Wheel Zoom")]
		[Description("Allow holding Control and moving Mouse Wheel to change the font zoom")]
		public bool MouseWheelZoom
		{
			get { return _MouseWheelZoom; }
			set { UpdateSetting(ref _MouseWheelZoom, value); }
		}


		private bool _AutoSaveNotes = true;
		[DefaultValue(true)]
		[SortedCategory("Behaviour", 1)]
		[DisplayName("Auto Save Notes")]
		[Description("Automatically save notes")]
		public bool AutoSaveNotes
		{
			get { return _AutoSaveNotes; }
			set { UpdateSetting(ref _AutoSaveNotes, value); }
		}

		/// <summary>
		/// Persisted zoom of the notes text box; the toolbar buttons move it in steps of ZoomStep
		/// between MinZoom and MaxZoom.
		/// </summary>
		private float _ZoomFactor = 1.0F;
		[DefaultValue(1.0F)]
		[SortedCategory("Display", 2)]
		[DisplayName("Zoom Factor")]
		[Description("Zoom level of notes panel")]
		public float ZoomFactor
		{
			get { return _ZoomFactor; }
			set { UpdateSetting(ref _ZoomFactor, value); }
		}
	}

	public class NotesToolbarSettingsPage : ToolbarSettingsPage
	{
		private ToolbarDisplayStyles _NotesToolbar = ToolbarDisplayStyles.Image;
		[TypeConverter(typeof(EnumDescriptionConverter))]
		[DefaultValue(ToolbarDisplayStyles.Image)]
		[SortedCategory(CategoryGamePanelName, CategoryGamePanel)]
		[DisplayName("Notes Toolbar")]
		[Description("Display style of Notes toolbar buttons")]
		public ToolbarDisplayStyles NotesToolbar
		{
			get { return _NotesToolbar; }
			set { UpdateSetting(ref _NotesToolbar, value); }
		}
	}

	[Export(typeof(GamePanelBase))]
	public partial class GamePanelNotes : GamePanel
	{
		private GameSettingsNotesDisplay gsNotesDisplay = null;

		private string _filename;
		private const string LocalCommand_AddNote = "note";

		/// <summary>
		/// The bounds are tested before a step is applied, so a factor of 1.9 (reachable by wheel
		/// zoom) steps up to 2.1.
		/// </summary>
		private const float MinZoom = 0.6F;
		private const float MaxZoom = 2.0F;
		private const float ZoomStep = 0.2F;

		/// <summary>
		/// Stays false until the first ZoomFactor setting change has been applied, so
		/// ContentsResized events from the text box's own initial sizing are not written back into
		/// the setting.
		/// </summary>
		private bool _SetInitialZoom = false;
		/// <summary>
		/// True only while Settings_SettingsChanged assigns the text box zoom, so the
		/// ContentsResized event that the assignment raises does not echo the value back.
		/// </summary>
		private bool _SettingZoomViaProperty = false;

		/// <summary>
		/// gsNotesDisplay stays null here until GamePanel_SettingsManagerChanged receives an Adding
		/// change.
		/// </summary>
		public GamePanelNotes()
		{
			InitializeComponent();

			base.GameInstanceChanged += GamePanel_GameInstanceChanged;
			base.SettingsManagerChanged += GamePanel_SettingsManagerChanged;

			this.rtbNotes.MouseWheel += rtbNotes_MouseWheel;

			base.RegisterToolbar(this.tsNotes, true, nameof(NotesToolbarSettingsPage.NotesToolbar));
		}

		/// <summary>
		/// Adding subscribes to player data and registers the "note" command; Removing undoes both,
		/// so a panel is tied to one game instance at a time.
		/// </summary>
		private void GamePanel_GameInstanceChanged(object sender, InstanceChangedEventArgs<GameInstance> e)
		{
			switch (e.Type)
			{
				case ChangeTypes.Adding:
					e.Instance.PlayerManager.DataChanged += PlayerManager_DataChanged;
					e.Instance.UserCommandManager.RegisterLocalCommand(LocalCommand_AddNote, LocalCommandHandler, "Appends a note to the note panel");
					break;

				case ChangeTypes.Removing:
					e.Instance.PlayerManager.DataChanged -= PlayerManager_DataChanged;
					e.Instance.UserCommandManager.UnregisterLocalCommand(LocalCommand_AddNote);
					break;
			}
		}

		public override Image ToolMenuImage
		{
			get
			{
				return Resources.Note_16x;
			}
		}

		public override ToolStripItemDisplayStyle ToolBarDisplayStyle
		{
			get
			{
				return ToolStripItemDisplayStyle.Image;
			}
		}

		protected override IEnumerable<SettingsPage> SettingsPages
		{
			get
			{
				// The array holds null until a settings manager has been added.
				return new[] {
					gsNotesDisplay,
				};
			}
		}

		protected override ToolbarSettingsPage CustomToolbarSettingsPage
		{
			// A fresh page is built on each access.
			get { return new NotesToolbarSettingsPage(); }
		}

		public override IEnumerable<Control> DefaultKeyboardHandling
		{
			get
			{
				return new[] { this.rtbNotes };
			}
		}

		#region Event Handling

		/// <summary>
		/// A manual save keeps the text in the box.
		/// </summary>
		private void saveToolStripButton_Click(object sender, EventArgs e)
		{
			SaveNotes(false);
		}

		/// <summary>
		/// Scroll amount and Control-wheel zoom come from the current settings, read at each wheel
		/// event.
		/// </summary>
		private void rtbNotes_MouseWheel(object sender, MouseEventArgs e)
		{
			RichTextBoxMouseWheelScrollHelper.RichTextBoxMouseWheelScroller(sender, e, gsNotesDisplay.MouseWheelScrollAmount, gsNotesDisplay.MouseWheelZoom);
		}

		#endregion

		#region PlayerManager Event Handling

		/// <summary>
		/// Reacts only to updates that change Player.Name. The old character's notes are saved and
		/// the box cleared first, so one character's text is not written into another's file.
		/// </summary>
		private void PlayerManager_DataChanged(object sender, DataUpdatedEventArgs<Player> e)
		{
			if ((e.Modification == DataModificationTypes.Update) && e.WasUpdated(nameof(Player.Name)))
			{
				SaveNotes(true);

				// With a blank name the filename stays null, so later saves and loads do nothing
				// until a name arrives.
				this._filename = null;

				if (!String.IsNullOrWhiteSpace(e.Data.Name))
				{
					this._filename = gameInstance.GetUserDataFileName(Scopes.Character, "notes");
					LoadNotes();
				}
			}
		}
		#endregion

		#region Notes File Handling

		/// <summary>
		/// When there is no file yet, the box keeps whatever it already holds; the caret is placed
		/// at the end so new typing continues the notes.
		/// </summary>
		private void LoadNotes()
		{
			if (!String.IsNullOrWhiteSpace(this._filename) && File.Exists(this._filename))
			{
				rtbNotes.UIThread(delegate
				{
					try
					{
						this.rtbNotes.Text = File.ReadAllText(this._filename);
						this.rtbNotes.SelectionStart = this.rtbNotes.Text.Length;
					}
					catch
					{
						MessageBox.Show(this, "Failed to load notes", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				});
			}
		}

		/// <summary>
		/// Does nothing without a filename. Empty text deletes the file rather than writing an
		/// empty one. The box is cleared only after a successful write, so a failed save keeps the
		/// text on screen. The work runs through UIThread because callers such as player data
		/// events may not be on the UI thread.
		/// </summary>
		private void SaveNotes(bool clearAfterSave)
		{
			if (!String.IsNullOrWhiteSpace(this._filename))
			{
				rtbNotes.UIThread(delegate
				{
					if (String.IsNullOrEmpty(this.rtbNotes.Text))
					{
						try { if (File.Exists(this._filename)) File.Delete(this._filename); }
						catch { MessageBox.Show(this, "Failed to remove notes", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error); }
					}
					else
					{
						try
						{
							File.WriteAllText(this._filename, this.rtbNotes.Text);

							if (clearAfterSave) this.rtbNotes.Clear();
						}
						catch
						{
							MessageBox.Show(this, "Failed to save notes", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				});
			}
		}

		#endregion

		private void GamePanel_SettingsManagerChanged(object sender, InstanceChangedEventArgs<SettingsManager> e)
		{
			switch (e.Type)
			{
				case ChangeTypes.Adding:
					gsNotesDisplay = e.Instance.RequestSettingsPage<GameSettingsNotesDisplay>("notesdisplay");
					gsNotesDisplay.SettingChanged += Settings_SettingsChanged;
					break;

				case ChangeTypes.Removing:
					gsNotesDisplay.SettingChanged -= Settings_SettingsChanged;
					gsNotesDisplay = null;
					break;
			}
		}

		/// <summary>
		/// Appends the parameters as a new line, with no leading newline when the box is empty,
		/// e.g. "note buy rope" adds "buy rope". Blank parameters produce a usage error message
		/// instead.
		/// </summary>
		private void LocalCommandHandler(string Command, string CommandParameters)
		{
			if (Command == LocalCommand_AddNote)
			{
				if (!String.IsNullOrWhiteSpace(CommandParameters))
				{
					this.rtbNotes.UIThread(delegate
					{
						if (!String.IsNullOrEmpty(this.rtbNotes.Text)) this.rtbNotes.AppendText(Environment.NewLine);

						this.rtbNotes.AppendText(CommandParameters);

						// Reads gsNotesDisplay, so a settings manager must already be added when
						// the command runs.
						if (gsNotesDisplay.AutoSaveNotes) SaveNotes(false);
					});
				}
				else
				{
					gameInstance.MessageManager.AddClientMessage("Usage: note <data to add to note>", MsgSubTypeClient.Error);
				}
			}
		}

		/// <summary>
		/// Each theme list adds the notes controls to those of the base panel.
		/// </summary>
		protected override IEnumerable<Control> ApplyThemeBackgroundColour
		{
			get { return base.ApplyThemeBackgroundColour.Concat(this.rtbNotes); }
		}

		protected override IEnumerable<Control> ApplyThemeForegroundColour
		{
			get { return base.ApplyThemeForegroundColour.Concat(this.rtbNotes); }
		}

		protected override IEnumerable<Control> ApplyThemeFont
		{
			get { return base.ApplyThemeFont.Concat(this.rtbNotes); }
		}

		protected override IEnumerable<ToolStrip> ApplyThemeToolStrip
		{
			get { return base.ApplyThemeToolStrip.Concat(this.tsNotes); }
		}

		/// <summary>
		/// Applies a changed ZoomFactor to the text box, with _SettingZoomViaProperty raised for
		/// the assignment, and then enables write-back of later user zoom changes.
		/// </summary>
		private void Settings_SettingsChanged(object sender, SettingChangedEventArgs e)
		{
			if ((sender == gsNotesDisplay) && (e.SettingName == nameof(gsNotesDisplay.ZoomFactor)))
			{
				_SettingZoomViaProperty = true;
				rtbNotes.ZoomFactor = gsNotesDisplay.ZoomFactor;
				_SettingZoomViaProperty = false;

				_SetInitialZoom = true;
			}
		}

		private void rtbNotes_ContentsResized(object sender, ContentsResizedEventArgs e)
		{
			//Due to there being the initial resize reset
			//Need to only report zoom change events after this has been done
			//Also need to track if set via property

			if (_SetInitialZoom == false) return;
			if (_SettingZoomViaProperty) return;

			// Writing only on a difference stops a setting change and a resize event from
			// triggering each other repeatedly.
			if (gsNotesDisplay.ZoomFactor != rtbNotes.ZoomFactor)
			{
				gsNotesDisplay.ZoomFactor = rtbNotes.ZoomFactor;
			}
		}

		private void tsbZoomIn_Click(object sender, EventArgs e)
		{
			if (gsNotesDisplay.ZoomFactor < MaxZoom)
			{
				// Rounding to one decimal removes float drift from adding 0.2F, e.g. 1.0 + 0.2
				// gives 1.2 rather than a value just off it; the setting change then zooms the box
				// through Settings_SettingsChanged.
				gsNotesDisplay.ZoomFactor = (float)Math.Round((gsNotesDisplay.ZoomFactor + ZoomStep), 1);
			}
		}

		private void tsbZoomOut_Click(object sender, EventArgs e)
		{
			if (gsNotesDisplay.ZoomFactor > MinZoom)
			{
				// Mirrors zoom in, e.g. 1.0 steps down to 0.8 and stops once the factor is at or
				// below 0.6.
				gsNotesDisplay.ZoomFactor = (float)Math.Round((gsNotesDisplay.ZoomFactor - ZoomStep), 1);
			}
		}
	}
}
