using Common.WinForms.ActionMenuHelper;
using TheBlackRoom.WinForms.Controls;

namespace Crossfire.GamePanels.CommandPanel
{
    partial class GamePanelCommand
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private TreeViewActionMenuHelper _treeViewActionHelper = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tvCommands = new TheBlackRoom.WinForms.Controls.ExtendedTreeView();
            this.gwContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // gwContent
            // 
            this.gwContent.Controls.Add(this.tvCommands);
            this.gwContent.Size = new System.Drawing.Size(247, 357);
            // 
            // tvCommands
            // 
            this.tvCommands.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvCommands.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            this.tvCommands.ItemHeight = 40;
            this.tvCommands.Location = new System.Drawing.Point(0, 0);
            this.tvCommands.Name = "tvCommands";
            this.tvCommands.ShowLines = false;
            this.tvCommands.ShowNodeToolTips = true;
            this.tvCommands.ShowPlusMinus = false;
            this.tvCommands.ShowRootLines = false;
            this.tvCommands.Size = new System.Drawing.Size(247, 357);
            this.tvCommands.TabIndex = 31;
            this.tvCommands.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.tvCommands_DrawNode);
            this.tvCommands.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tvCommands_ItemDrag);
            // 
            // GamePanelCommand
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(247, 357);
            this.HideOnClose = true;
            this.InitialState = Crossfire.GamePanels.GamePanelBase.InitialStates.Visible;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "GamePanelCommand";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Float;
            this.Text = "Commands";
            this.gwContent.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ExtendedTreeView tvCommands;
    }
}
