/*
 * Draws a WinForms ListView with the colours of a GameSettingsThemeWindow by handling the
 * owner-draw events of a ListViewOwnerDrawHelper for every view mode. Each handler falls back to
 * default drawing while no theme is set. Otherwise it paints the background through
 * GameSettingsThemeWindowHelper, then the image, then the text in the themed foreground colour, so
 * the text lands on top. List, LargeIcon and SmallIcon share one handler, while Details and Tile
 * need their own. Assigning Theme invalidates the list so the new colours appear at once.
 */
using System.Windows.Forms;
using System.Drawing;
using TheBlackRoom.WinForms.Helpers.ListViewHelpers.ListViewOwnerDraw;

namespace Crossfire.GameSettings
{
    public class GameSettingsThemeListViewThemeHelper
    {
        /// <summary>
        /// Kept so the handlers can pass the control to the theme helper and so the Theme setter
        /// can invalidate it.
        /// </summary>
        private ListView listView;
        private ListViewOwnerDrawHelper listViewDrawHelper;

        public GameSettingsThemeListViewThemeHelper(ListView listView)
        {
            this.listView = listView;

            // List, LargeIcon and SmallIcon share one handler; Details, Tile and the full-row
            // selection background get their own.
            this.listViewDrawHelper = new ListViewOwnerDrawHelper(listView);
            this.listViewDrawHelper.OwnerDrawItemList += ListViewDrawHelper_OwnerDrawItem;
            this.listViewDrawHelper.OwnerDrawItemLargeIcon += ListViewDrawHelper_OwnerDrawItem;
            this.listViewDrawHelper.OwnerDrawItemSmallIcon += ListViewDrawHelper_OwnerDrawItem;
            this.listViewDrawHelper.OwnerDrawItemDetails += ListViewDrawHelper_OwnerDrawItemDetails;
            this.listViewDrawHelper.OwnerDrawItemTile += ListViewDrawHelper_OwnerDrawItemTile;
            this.listViewDrawHelper.OwnerDrawSelectedItemDetailsFullRowBackground += ListViewDrawHelper_OwnerDrawSelectedItemDetailsFullRowBackground;
        }

        /// <summary>
        /// A null theme makes every handler set DrawDefault, leaving drawing to the control.
        /// </summary>
        private GameSettingsThemeWindow _theme = null;
        public GameSettingsThemeWindow Theme 
        { 
            get => this._theme; 
            set
            {
                this._theme = value;
                // Forces a repaint, so items already on screen pick up the new theme without
                // waiting for another redraw.
                listView.Invalidate();     
            } 
        }
        /// <summary>
        /// Paints only the background behind a selected row in Details view; there is no image or
        /// text to draw here.
        /// </summary>
        private void ListViewDrawHelper_OwnerDrawSelectedItemDetailsFullRowBackground(object sender, ListViewOwnerDrawSelectedItemDetailsFullRowBackgroundEventArgs e)
        {
            if (this.Theme is null)
            {
                e.DrawDefault = true;
                return;
            }

            GameSettingsThemeWindowHelper.DrawThemedBackground(this.Theme, listView, e.EventArgs);
        }
        private void ListViewDrawHelper_OwnerDrawItemTile(object sender, ListViewOwnerDrawItemTileEventArgs e)
        {
            if (this.Theme is null)
            {
                e.DrawDefault = true;
                return;
            }

            Color ForegroundColour = GameSettingsThemeWindowHelper.GetThemedForegroundColour(this.Theme, this.listView, e.EventArgs);

            GameSettingsThemeWindowHelper.DrawThemedBackground(this.Theme, this.listView, e.EventArgs);
            e.DrawImage();
            // Set before DrawText, so it is already in effect when the tile text is drawn in the
            // primary and secondary colours.
            e.TilesIncludeColumnHeaders = true;
            e.DrawText(ForegroundColour, this.Theme.SecondaryForegroundColour);
        }
        private void ListViewDrawHelper_OwnerDrawItemDetails(object sender, ListViewOwnerDrawItemDetailsEventArgs e)
        {
            if (this.Theme is null)
            {
                e.DrawDefault = true;
                return;
            }

            Color ForegroundColour = GameSettingsThemeWindowHelper.GetThemedForegroundColour(this.Theme, listView, e.SubItemEventArgs);
            // Only the background depends on this flag; the image and text below are drawn on
            // every call, using the sub-item arguments because Details view draws each sub-item
            // separately.
            if (e.CanDrawBackgroundAndFocusRectangle)
                GameSettingsThemeWindowHelper.DrawThemedBackground(this.Theme, listView, e.SubItemEventArgs);
            e.DrawImage();
            e.DrawText(ForegroundColour);
        }
        private void ListViewDrawHelper_OwnerDrawItem(object sender, ListViewOwnerDrawItemEventArgs e)
        {
            if (this.Theme is null)
            {
                e.DrawDefault = true;
                return;
            }

            Color ForegroundColour = GameSettingsThemeWindowHelper.GetThemedForegroundColour(this.Theme, this.listView, e.EventArgs);

            GameSettingsThemeWindowHelper.DrawThemedBackground(this.Theme, this.listView, e.EventArgs);
            e.DrawImage();
            e.DrawText(ForegroundColour);
        }
    }
}
