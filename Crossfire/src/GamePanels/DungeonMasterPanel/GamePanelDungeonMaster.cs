namespace Crossfire.GamePanels.DungeonMasterPanel
{
	/// <summary>
	/// A <see cref="GamePanel"/> that shows the dungeon master information.
	/// </summary>
	[System.ComponentModel.Composition.Export(typeof(GamePanelBase))]
	public class GamePanelDungeonMaster : GamePanel
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GamePanelDungeonMaster"/> class.
		/// </summary>
		public GamePanelDungeonMaster()
		{
			// The panel has no parameterless-constructor work beyond the designer setup, because
			// it is found and built through its MEF export as a GamePanelBase.
			InitializeComponent();
		}

		/// <inheritdoc/>
		public override System.Drawing.Image ToolMenuImage => Crossfire.Properties.Resources.Login_16x;

		/// <inheritdoc/>
		public override System.Windows.Forms.ToolStripItemDisplayStyle ToolBarDisplayStyle => System.Windows.Forms.ToolStripItemDisplayStyle.None;

		/// <inheritdoc/>
		public override CrossfireClientCore.GamePanels.GamePanelTypeFlags GamePanelType => CrossfireClientCore.GamePanels.GamePanelTypeFlags.DungeonMaster;

		/// <inheritdoc/>
		protected override void Dispose(bool disposing)
		{
			// The check is needed because this InitializeComponent creates no container, so
			// components can be null when the panel is disposed.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// The base class must run last on every path, so the docking content it owns is
			// released even when there is nothing local to dispose.
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			SuspendLayout();
			// 
			// gwContent
			// 
			gwContent.Size = new System.Drawing.Size(394, 102);
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(394, 127);
			HideOnClose = true;
			InitialState = InitialStates.Visible;
			Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			Name = "GamePanelDungeonMaster";
			ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Float;
			Text = "Dungeon Master";
			ResumeLayout(false);
			PerformLayout();

		}

		#endregion
	}
}
