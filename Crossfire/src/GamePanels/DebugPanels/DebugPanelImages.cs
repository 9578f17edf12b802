/*
 * A debug panel that lists each image the server sends, one row per message, as a face number
 * beside the image itself. Once a game instance is attached, every Image2 message appends a tuple
 * of the face number and the face manager's image for it, and a change to the Connecting status
 * empties the list. List changes go through UIThread calls. The list box is owner-drawn, so the
 * DrawItem handler lays out every row: the image scaled into a box on the left, and the number and
 * pixel size centred in the remaining width.
 */
using System;
using System.Windows.Forms;
using CrossfireCore.ServerInterface;
using CrossfireClientCore.GamePanels;
using System.ComponentModel.Composition;

using System.Drawing;
using Common.Drawing;
using TheBlackRoom.WinForms.Extensions;



namespace Crossfire.GamePanels.DebugPanels
{
    [Export(typeof(GamePanelBase))]
    public partial class DebugPanelImages : GamePanelBase
    {
        public DebugPanelImages()
        {
            this.InitializeComponent();

            // Subscribing here lets the panel react to every instance attached after construction;
            // the handler is what connects the list to server and connection events.
            this.GameInstanceChanged += GamePanel_GameInstanceChanged;
        }

        public override GamePanelTypeFlags GamePanelType => GamePanelTypeFlags.Debug;

        public override ToolStripItemDisplayStyle ToolBarDisplayStyle => ToolStripItemDisplayStyle.None;

        private void GamePanel_GameInstanceChanged(object sender, InstanceChangedEventArgs<GameInstance> e)
        {
            // Handlers are attached on Adding and removed on Removing, so each instance is
            // subscribed at most once and the old connection stops feeding the list.
            switch (e.Type)
            {
                case ChangeTypes.Adding:
                    e.Instance.ServerToClient.Image2 += ServerToClient_Image2;
                    e.Instance.Connection.OnStatusChanged += Connection_OnStatusChanged;
                    break;
                case ChangeTypes.Removing:
                    e.Instance.ServerToClient.Image2 -= ServerToClient_Image2;
                    e.Instance.Connection.OnStatusChanged -= Connection_OnStatusChanged;
                    break;
            }
        }

        /// <summary>
        /// Only the Connecting status clears the list, so rows from an earlier session are dropped
        /// before the new session's images arrive. Other status values leave it unchanged.
        /// </summary>
        private void Connection_OnStatusChanged(object sender, ConnectionStatusEventArgs e)
        {
            if (e.Status == ConnectionStatuses.Connecting)
                this.lbImages.UIThread(()=>this.lbImages.Items.Clear());
        }

        /// <summary>
        /// Each message adds a row, with no duplicate check, so a face sent twice is listed twice.
        /// The image is fetched from the face manager when the message arrives. DrawItem casts
        /// items back to Tuple&lt;uint, Image&gt;, so the added tuple must keep that shape.
        /// </summary>
        private void ServerToClient_Image2(object sender, MessageHandler.Image2EventArgs e)
        {
            this.lbImages.UIThread(()=>this.lbImages.Items.Add(Tuple.Create(e.ImageFace, this.gameInstance.FaceManager.GetFace(e.ImageFace))));
        }

        private void listBox1_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The list can ask for a draw with index -1, for example when it has no items, and
            // there is no tuple to paint then.
            if (e.Index == -1) return;

            var imageTuple = (sender as ListBox).Items[e.Index] as Tuple<uint, System.Drawing.Image>;

            // The image area is twice the row height wide. With ItemHeight 60 and a 225-pixel-wide
            // list that gives a 120x60 image box, leaving 105 pixels for the text.
            int imageMaxWidth = e.Bounds.Height * 2;
            var imageBounds = new Rectangle(e.Bounds.X, e.Bounds.Y, imageMaxWidth, e.Bounds.Height);
            var textBounds = new Rectangle(e.Bounds.X + imageBounds.Width, e.Bounds.Y, e.Bounds.Width - imageBounds.Width, e.Bounds.Height);

            // The image's own size is scaled into the image box and aligned to its middle-left, so
            // the drawn image always stays inside the left area.
            var position = new Rectangle(Point.Empty, imageTuple.Item2.Size).ScaleAspect(imageBounds).AlignInside(imageBounds, ContentAlignment.MiddleLeft);

            e.DrawBackground();
            e.Graphics.DrawImage(imageTuple.Item2, position);

            var format = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };

            // Size.ToString gives text such as "{Width=32, Height=32}", so a row reads like "123
            // {Width=32, Height=32}".
            string text = $"{imageTuple.Item1} {imageTuple.Item2.Size}";

            // Selected rows use the system highlight text brush. Other rows build a brush from the
            // item's fore colour and dispose it after drawing.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                e.Graphics.DrawString(text, e.Font, SystemBrushes.HighlightText, textBounds, format);
            else using (var brush = new SolidBrush(e.ForeColor))
                    e.Graphics.DrawString(text, e.Font, brush, textBounds, format);

            // The focus rectangle is drawn last so that it sits on top of the image and text.
            e.DrawFocusRectangle();
        }
    }
}
