// Replacement for the author's helper library (TheBlackRoom.*): called members only.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TheBlackRoom.WinForms.Helpers.ListViewHelpers.ListViewOwnerDraw
{
    /// <summary>
    /// Turns on owner draw for a ListView and raises one event per view for each item (each
    /// sub-item in details view). A handler draws with the event's helpers, or sets DrawDefault
    /// to let the ListView draw the item itself. Column headers are always drawn by the ListView.
    /// </summary>
    public class ListViewOwnerDrawHelper
    {
        private readonly ListView listView;

        public event EventHandler<ListViewOwnerDrawItemEventArgs> OwnerDrawItemList;
        public event EventHandler<ListViewOwnerDrawItemEventArgs> OwnerDrawItemLargeIcon;
        public event EventHandler<ListViewOwnerDrawItemEventArgs> OwnerDrawItemSmallIcon;
        public event EventHandler<ListViewOwnerDrawItemDetailsEventArgs> OwnerDrawItemDetails;
        public event EventHandler<ListViewOwnerDrawItemTileEventArgs> OwnerDrawItemTile;
        public event EventHandler<ListViewOwnerDrawSelectedItemDetailsFullRowBackgroundEventArgs> OwnerDrawSelectedItemDetailsFullRowBackground;

        public ListViewOwnerDrawHelper(ListView listView)
        {
            this.listView = listView;
            listView.OwnerDraw = true;
            listView.DrawColumnHeader += (s, e) => e.DrawDefault = true;
            listView.DrawItem += ListView_DrawItem;
            listView.DrawSubItem += ListView_DrawSubItem;
        }

        private void ListView_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            switch (listView.View)
            {
                case View.Details:
                    if (IsFullRowSelected(e.Item))
                    {
                        var args = new ListViewOwnerDrawSelectedItemDetailsFullRowBackgroundEventArgs(e);
                        OwnerDrawSelectedItemDetailsFullRowBackground?.Invoke(this, args);
                        if (args.DrawDefault)
                            e.DrawBackground();
                    }
                    break;
                case View.Tile:
                    Raise(OwnerDrawItemTile, new ListViewOwnerDrawItemTileEventArgs(listView, e), e);
                    break;
                case View.List:
                    Raise(OwnerDrawItemList, new ListViewOwnerDrawItemEventArgs(listView, e), e);
                    break;
                case View.LargeIcon:
                    Raise(OwnerDrawItemLargeIcon, new ListViewOwnerDrawItemEventArgs(listView, e), e);
                    break;
                case View.SmallIcon:
                    Raise(OwnerDrawItemSmallIcon, new ListViewOwnerDrawItemEventArgs(listView, e), e);
                    break;
            }
        }

        private void Raise<T>(EventHandler<T> handler, T args, DrawListViewItemEventArgs e) where T : ListViewOwnerDrawItemEventArgs
        {
            if (handler == null)
                args.DrawDefault = true;
            else
                handler(this, args);

            e.DrawDefault = args.DrawDefault;
        }

        private void ListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            var args = new ListViewOwnerDrawItemDetailsEventArgs(listView, e, !IsFullRowSelected(e.Item));
            if (OwnerDrawItemDetails == null)
                args.DrawDefault = true;
            else
                OwnerDrawItemDetails(this, args);

            e.DrawDefault = args.DrawDefault;
        }

        private bool IsFullRowSelected(ListViewItem item)
        {
            return listView.FullRowSelect && item.Selected && OwnerDrawSelectedItemDetailsFullRowBackground != null;
        }
    }

    /// <summary>
    /// An item of the list, large icon or small icon view.
    /// </summary>
    public class ListViewOwnerDrawItemEventArgs : EventArgs
    {
        protected readonly ListView listView;
        protected Rectangle textBounds;

        public ListViewOwnerDrawItemEventArgs(ListView listView, DrawListViewItemEventArgs e)
        {
            this.listView = listView;
            EventArgs = e;
            textBounds = e.Bounds;
        }

        public bool DrawDefault { get; set; }
        public DrawListViewItemEventArgs EventArgs { get; }

        protected ImageList Images => listView.View == View.LargeIcon || listView.View == View.Tile ? listView.LargeImageList : listView.SmallImageList;

        /// <summary>
        /// Draws the item's image, above the text in the large icon view and left of it
        /// otherwise; the text is then drawn in the space left over.
        /// </summary>
        public void DrawImage()
        {
            var images = Images;
            if (images == null)
                return;

            var bounds = EventArgs.Bounds;
            var image = ListViewOwnerDrawPainter.GetImage(images, EventArgs.Item);
            var size = images.ImageSize;
            if (listView.View == View.LargeIcon)
            {
                var imageBounds = new Rectangle(bounds.X + (bounds.Width - size.Width) / 2, bounds.Y + 2, size.Width, size.Height);
                if (image != null)
                    EventArgs.Graphics.DrawImage(image, imageBounds);
                textBounds = Rectangle.FromLTRB(bounds.Left, imageBounds.Bottom + 2, bounds.Right, bounds.Bottom);
            }
            else
            {
                var imageBounds = new Rectangle(bounds.X + 2, bounds.Y + (bounds.Height - size.Height) / 2, size.Width, size.Height);
                if (image != null)
                    EventArgs.Graphics.DrawImage(image, imageBounds);
                textBounds = Rectangle.FromLTRB(imageBounds.Right + 2, bounds.Top, bounds.Right, bounds.Bottom);
            }
        }

        public void DrawText(Color foreColor)
        {
            var flags = listView.View == View.LargeIcon
                ? TextFormatFlags.HorizontalCenter | TextFormatFlags.Top | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis
                : TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;

            ListViewOwnerDrawPainter.DrawText(EventArgs.Graphics, EventArgs.Item.Text, EventArgs.Item.Font, textBounds, foreColor, flags);
        }
    }

    /// <summary>
    /// An item of the tile view: the item's text, then its sub-items on lines below.
    /// </summary>
    public class ListViewOwnerDrawItemTileEventArgs : ListViewOwnerDrawItemEventArgs
    {
        public ListViewOwnerDrawItemTileEventArgs(ListView listView, DrawListViewItemEventArgs e) : base(listView, e)
        {
        }

        /// <summary>
        /// Puts the column header's text before each sub-item ("Header: value").
        /// </summary>
        public bool TilesIncludeColumnHeaders { get; set; }

        public void DrawText(Color foreColor, Color secondaryForeColor)
        {
            var item = EventArgs.Item;
            var lineHeight = item.Font.Height;
            var lines = item.SubItems.Cast<ListViewItem.ListViewSubItem>()
                .Select((subItem, index) => index == 0 || !TilesIncludeColumnHeaders || index >= listView.Columns.Count
                    ? subItem.Text
                    : listView.Columns[index].Text + ": " + subItem.Text)
                .ToList();

            var top = textBounds.Top + Math.Max(0, (textBounds.Height - lines.Count * lineHeight) / 2);
            for (int i = 0; i < lines.Count && top + lineHeight <= textBounds.Bottom; i++, top += lineHeight)
            {
                ListViewOwnerDrawPainter.DrawText(EventArgs.Graphics, lines[i], item.Font,
                    new Rectangle(textBounds.Left, top, textBounds.Width, lineHeight),
                    i == 0 ? foreColor : secondaryForeColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
            }
        }
    }

    /// <summary>
    /// A sub-item (cell) of the details view. The item's image goes in the first column.
    /// </summary>
    public class ListViewOwnerDrawItemDetailsEventArgs : EventArgs
    {
        private readonly ListView listView;
        private Rectangle textBounds;

        public ListViewOwnerDrawItemDetailsEventArgs(ListView listView, DrawListViewSubItemEventArgs e, bool canDrawBackgroundAndFocusRectangle)
        {
            this.listView = listView;
            SubItemEventArgs = e;
            CanDrawBackgroundAndFocusRectangle = canDrawBackgroundAndFocusRectangle;
            textBounds = e.Bounds;
        }

        public bool DrawDefault { get; set; }
        public DrawListViewSubItemEventArgs SubItemEventArgs { get; }

        /// <summary>
        /// False when the row's selected background was already drawn across the full row.
        /// </summary>
        public bool CanDrawBackgroundAndFocusRectangle { get; }

        public void DrawImage()
        {
            var images = listView.SmallImageList;
            if (SubItemEventArgs.ColumnIndex != 0 || images == null)
                return;

            var bounds = SubItemEventArgs.Bounds;
            var size = images.ImageSize;
            var imageBounds = new Rectangle(bounds.X + 2, bounds.Y + (bounds.Height - size.Height) / 2, size.Width, size.Height);
            var image = ListViewOwnerDrawPainter.GetImage(images, SubItemEventArgs.Item);
            if (image != null)
                SubItemEventArgs.Graphics.DrawImage(image, imageBounds);

            textBounds = Rectangle.FromLTRB(imageBounds.Right + 2, bounds.Top, bounds.Right, bounds.Bottom);
        }

        public void DrawText(Color foreColor)
        {
            var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;
            switch (SubItemEventArgs.Header?.TextAlign ?? HorizontalAlignment.Left)
            {
                case HorizontalAlignment.Center:
                    flags |= TextFormatFlags.HorizontalCenter;
                    break;
                case HorizontalAlignment.Right:
                    flags |= TextFormatFlags.Right;
                    break;
            }

            var subItem = SubItemEventArgs.SubItem;
            var font = SubItemEventArgs.Item.UseItemStyleForSubItems ? SubItemEventArgs.Item.Font : subItem.Font;
            ListViewOwnerDrawPainter.DrawText(SubItemEventArgs.Graphics, subItem.Text, font, textBounds, foreColor, flags);
        }
    }

    /// <summary>
    /// The row of a selected item in details view with FullRowSelect, before its sub-items.
    /// </summary>
    public class ListViewOwnerDrawSelectedItemDetailsFullRowBackgroundEventArgs : EventArgs
    {
        public ListViewOwnerDrawSelectedItemDetailsFullRowBackgroundEventArgs(DrawListViewItemEventArgs e)
        {
            EventArgs = e;
        }

        public bool DrawDefault { get; set; }
        public DrawListViewItemEventArgs EventArgs { get; }
    }

    static class ListViewOwnerDrawPainter
    {
        internal static Image GetImage(ImageList images, ListViewItem item)
        {
            if (images == null)
                return null;

            int index = item.ImageIndex >= 0 ? item.ImageIndex : images.Images.IndexOfKey(item.ImageKey);
            return index >= 0 && index < images.Images.Count ? images.Images[index] : null;
        }

        internal static void DrawText(Graphics graphics, string text, Font font, Rectangle bounds, Color foreColor, TextFormatFlags flags)
        {
            TextRenderer.DrawText(graphics, text, font, bounds, foreColor, flags | TextFormatFlags.NoPrefix);
        }
    }
}
