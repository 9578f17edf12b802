/*
 * Shows a scaled mini map of the live game map, plus a list of maps saved from earlier locations
 * that can be viewed instead of it. Game-instance events (map updates, faceset setup, image info)
 * set tile sizes and invalidate only the parts of the map control that changed. The paint handler
 * draws whichever map the list selects through a shared MapObjectDrawer, then outlines the player
 * cell or the viewport with a dashed pen that a 250 ms timer animates. List index 0 always holds
 * an entry with no Map that stands for the live map. Before each map clear, that entry keeps a
 * snapshot of the old map and a new blank entry is pushed in front of it. Saved entries can be
 * renamed, deleted, merged into the live map, or saved to and loaded from XML files.
 */
using System.Collections.Generic;

namespace Crossfire.GamePanels.MiniMapPanel
{
    using Common.Drawing;
    using Common.Settings;
    using Common.WinForms;
    using Common.WinForms.ActionMenuHelper;
    using Crossfire.GameSettings;
    using Crossfire.MapObjectUtility;
    using Crossfire.Utility;
    using Crossfire.Utility.Controls;
    using Crossfire.Utility.Forms;
    using CrossfireCore.ServerConfig.NewClient;
    using Managers = CrossfireCore.Managers;
    using System;
    using System.ComponentModel.Composition;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Diagnostics;
    using System.Windows.Forms;
    using TheBlackRoom.System.Extensions;
    using TheBlackRoom.WinForms.Extensions;

    [Export(typeof(GamePanelBase))]
    public partial class GamePanelMiniMap : GamePanel
    {
        #region Fields

        /// <summary>
        /// Action menu for the map control; its selection callbacks always report the control
        /// itself as selected, so its actions are never disabled for lack of a selection.
        /// </summary>
        private GenericActionMenuHelper<SelectableControl, object> _controlActionHelper;
        /// <summary>
        /// Action menu for the saved-map list; the actions added in SetupActions are given
        /// MiniMapEntry items from this list.
        /// </summary>
        private ListBoxActionMenuHelper<MiniMapEntry> _listBoxActionHelper;

        /// <summary>
        /// Shared by painting, GetMapDrawInfo and every partial invalidation, so they all agree on
        /// tile geometry. Single tile sizes come from the server faceset and minimum tile sizes
        /// from settings; fog of war is drawn, darkness is not, and the fast interpolation,
        /// smoothing and compositing modes suit frequent small repaints.
        /// </summary>
        private MapObjectDrawer _MapDrawer = new MapObjectDrawer
        {
            DrawFogOfWar = true,
            FogOfWarColourMatrix = null,
            DrawDarkness = false,
            GraphicsInterpolationMode = InterpolationMode.NearestNeighbor,
            GraphicsSmoothingMode = SmoothingMode.HighSpeed,
            GraphicsCompositingQuality = CompositingQuality.HighSpeed,
            ScaleToFit = true,
        };

        /// <summary>
        /// Set when a settings manager is added and cleared when it is removed; the paint, timer
        /// and map-update handlers read it without a null check, so they rely on one having been
        /// added.
        /// </summary>
        private GameSettingsMiniMapDisplay gsMiniMapDisplay;

        /// <summary>
        /// Faceset number announced by the server whose geometry was not yet known; -1 means
        /// nothing is pending. InfoManager_InfoAvailable applies it once image info arrives.
        /// </summary>
        private int _currentFaceset = -1;

        /// <summary>
        /// Outline pen for the player cell and viewport; the paint handler sets its width and dash
        /// pattern, and the timer shifts its dash offset so the dashes appear to move.
        /// </summary>
        private Pen _playerPen;
        private bool _playerBlink;

        #endregion

        /// <summary>
        /// InitializeComponent must run first, because the action helpers and event handlers below
        /// use mapControl1, lbSavedMaps and tsMiniMap.
        /// </summary>
        public GamePanelMiniMap()
        {
            InitializeComponent();

            // Subscribing here lets the panel attach to and detach from game instances and
            // settings managers whenever they are set or replaced.
            GameInstanceChanged += GamePanel_GameInstanceChanged;
            SettingsManagerChanged += GamePanel_SettingsManagerChanged;

            // Both helpers wrap existing controls, so they are built after the designer code has
            // created those controls.
            _controlActionHelper = new GenericActionMenuHelper<SelectableControl, object>(mapControl1);
            _controlActionHelper.GetIsItemSelected += (s, e) => { e.IsItemSelected = true; };
            _controlActionHelper.GetSelectedItem += (s, e) => { e.SelectedItem = mapControl1; };

            _listBoxActionHelper = new ListBoxActionMenuHelper<MiniMapEntry>(lbSavedMaps);
            SetupActions();

            // Initialize the primary tool strip
            RegisterToolbar(tsMiniMap, true, "MiniMapToolbar");

            // Initialize graphics resources
            _playerPen = new Pen(Brushes.Purple) { Alignment = PenAlignment.Inset, };
        }

        #region Game Panel Properties
        /// <summary>
        /// Image shown for this panel in the tool menu.
        /// </summary>
        public override Image ToolMenuImage => Properties.Resources.AnalyzeTrace_16x;

        public override ToolStripItemDisplayStyle ToolBarDisplayStyle => ToolStripItemDisplayStyle.Image;
        #endregion

        #region Game Panel Overrides

        /// <summary>
        /// A new array is built on each read, so it always holds the page currently assigned to
        /// gsMiniMapDisplay.
        /// </summary>
        protected override IEnumerable<SettingsPage> SettingsPages => new SettingsPage[] { gsMiniMapDisplay };
        protected override ToolbarSettingsPage CustomToolbarSettingsPage => new MiniMapToolbarSettingsPage();

        /// <summary>
        /// The map control and saved-map list take the theme colours and font on top of whatever
        /// the base panel already themes.
        /// </summary>
        protected override IEnumerable<Control> ApplyThemeBackgroundColour => base.ApplyThemeBackgroundColour.Concat(mapControl1, lbSavedMaps);
        protected override IEnumerable<Control> ApplyThemeForegroundColour => base.ApplyThemeForegroundColour.Concat(mapControl1, lbSavedMaps);
        protected override IEnumerable<Control> ApplyThemeFont => base.ApplyThemeFont.Concat(mapControl1, lbSavedMaps);
        /// <summary>
        /// The panel toolbar and both action menus are themed alongside the base tool strips.
        /// </summary>
        protected override IEnumerable<ToolStrip> ApplyThemeToolStrip => base.ApplyThemeToolStrip
            .Concat(this.tsMiniMap, _controlActionHelper.ActionMenu, _listBoxActionHelper.ActionMenu);
        #endregion

        #region Minimap Rectangles
        /// <summary>
        /// Return Minimap Display Rectangle (map control circa) deflated to account for borders.
        /// </summary>
        protected Rectangle MiniMapDisplayBounds
        {
            // Drawing, cell rectangles and invalidation all go through this, so they share the
            // same inset area.
            get
            {
                Rectangle region = mapControl1.DisplayRectangle;

                // A negative inflate shrinks each side; for example a 414x361 display rectangle at
                // 0,0 becomes 3,3 with size 408x355.
                region.Inflate(-MapControlOffset, -MapControlOffset);
                return region;
            }
        }

        /// <summary>
        /// Pixels kept free on every side of the map control for its border.
        /// </summary>
        private const int MapControlOffset = 3;

        /// <summary>
        /// Gets the map region and alignment that are drawn from a given map.
        /// This replicates the logic used from the main map panel for tile size.
        /// </summary>
        /// <param name="map">Map to probe.</param>
        /// <param name="region">Region drawn.</param>
        /// <param name="alignment">Cell alignment.</param>
        /// <param name="regionIsFullMap">Was a full map drawn.</param>
        protected void GetMapDrawInfo(Managers.MapManagement.MapObject map, out Rectangle region, out ContentAlignment alignment, out bool regionIsFullMap)
        {
            // Defaults returned for a null or empty map: empty region, centred alignment, not
            // full.
            region = Rectangle.Empty;
            alignment = ContentAlignment.MiddleCenter;
            regionIsFullMap = false;

            if (map == null || map.IsEmpty)
            {
                return;
            }

            // Start by assuming the whole known map is drawn; the steps below narrow it only when
            // it cannot fit.
            region = MapObjectDrawer.GetMapRegion(map);
            regionIsFullMap = true;

            Rectangle viewPortRegion = MapObjectDrawer.GetMapViewportRegion(map);
            // Growing the viewport by one cell on each side means a map only one cell bigger than
            // the viewport still counts as fully visible.
            viewPortRegion.Inflate(1, 1); // Account for bubbles
            if (viewPortRegion.Contains(region))
            {
                return;
            }

            Rectangle mapBounds;

            // Asks the drawer which tile size fits the whole region in the display; if it cannot
            // work that out, the full region is returned as is.
            if (!_MapDrawer.GetDrawBounds(MiniMapDisplayBounds, map, region, alignment, out int TileWidth, out int TileHeight, out mapBounds))
            {
                return;
            }

            // Landing exactly on the minimum tile size means the whole map did not fit at any
            // larger size, so only a window around the player is drawn.
            if (TileWidth == _MapDrawer.MinimumTileWidth && TileHeight == _MapDrawer.MinimumTileHeight)
            {
                // The region is moved by the player's distance from the map centre, so the window
                // follows the player rather than the centre.
                region.Offset((map.PlayerX - map.CenterX), (map.PlayerY - map.CenterY));
                regionIsFullMap = false;

                // Clamp full map draw

                Rectangle displayMapRegion = MiniMapDisplayBounds;
                // Only the part of the display the map actually covers decides how many tiles fit.
                displayMapRegion.Intersect(mapBounds);

                // Whole tiles only: for a 408x355 area and 8x8 minimum tiles this gives 51 by 44
                // tiles (355 / 8 truncates to 44).
                int drawnMapWidth = displayMapRegion.Width / TileWidth;
                int drawnMapHeight = displayMapRegion.Height / TileHeight;

                // Window centred on the player; with 51x44 tiles it starts 25 cells left of and 22
                // cells above the player.
                Rectangle drawnMapRegion = new Rectangle(map.PlayerX - drawnMapWidth / 2, map.PlayerY - drawnMapHeight / 2,
                    drawnMapWidth, drawnMapHeight);

                // The result never extends past the shifted map region, even if the window is
                // larger.
                region.Intersect(drawnMapRegion);
            }
        }
        #endregion

        #region Engine Connection
        /// <summary>
        /// Handlers are attached to an instance when it is added and detached with the same set
        /// when it is removed, so a replaced instance stops driving this panel.
        /// </summary>
        private void GamePanel_GameInstanceChanged(object sender, InstanceChangedEventArgs<GameInstance> e)
        {
            switch (e.Type)
            {
                case ChangeTypes.Adding:
                    e.Instance.MapManager.BeforeMapClear += MapManager_BeforeMapClear;
                    e.Instance.MapManager.DataChanged += MapManager_DataChanged;
                    e.Instance.MapManager.MapUpdated += MapManager_MapUpdated;
                    e.Instance.ServerToClient.Setup += ServerToClient_Setup;
                    e.Instance.InfoManager.InfoAvailable += InfoManager_InfoAvailable;


                    // Ensures index 0, the live-map entry, exists and is selected before any map
                    // data is shown.
                    if (lbSavedMaps.Items.Count == 0)
                    {
                        AddCurrentMap();
                        lbSavedMaps.SelectedIndex = 0;
                    }
                    break;

                case ChangeTypes.Removing:
                    e.Instance.MapManager.BeforeMapClear -= MapManager_BeforeMapClear;
                    e.Instance.MapManager.DataChanged -= MapManager_DataChanged;
                    e.Instance.MapManager.MapUpdated -= MapManager_MapUpdated;
                    e.Instance.ServerToClient.Setup -= ServerToClient_Setup;
                    e.Instance.InfoManager.InfoAvailable -= InfoManager_InfoAvailable;
                    break;
            }
        }

        /// <summary>
        /// Only Update, a change to a tile stack, triggers a repaint here, and it repaints the
        /// whole control; Add, Remove and Replace are ignored by this handler.
        /// </summary>
        private void MapManager_DataChanged(object sender, Managers.DataUpdatedEventArgs<Managers.MapManagement.MapObject> e)
        {
            switch(e.Modification)
            {
                // Damage or Update MapTile
                case Managers.DataModificationTypes.Remove:
                case Managers.DataModificationTypes.Add:
                case Managers.DataModificationTypes.Replace:
                    break;

                // Update Tile Stack
                case Managers.DataModificationTypes.Update:
                    mapControl1.Invalidate();
                    break;
            }
        }

        /// <summary>
        /// Works out the smallest area to repaint for each kind of map change, from cheapest to
        /// broadest: hidden panels and tick-only updates do nothing, size changes repaint
        /// everything, scrolls and changes inside the viewport repaint selected rectangles, and
        /// anything else repaints everything.
        /// </summary>
        private void MapManager_MapUpdated(object sender, Managers.MapManagement.MapUpdatedEventArgs e)
        {
            if (IsHidden)
            {
                return;
            }

            if (e.TickChanged)
            {
                return;
            }

            // A new map size changes the tile size and alignment, so no partial rectangle would be
            // right.
            if (e.MapSizeChanged)
            {
                mapControl1.Invalidate();
                return;
            }

            // A scroll with no changed cells needs only the old highlight repainted; subtracting
            // MapScrollX and MapScrollY gives the highlight's position before the scroll, for
            // example PlayerX 50, viewport width 11 and scroll 1 give a left edge of 50 - 5 - 1 =
            // 44.
            if (e.MapScrolled)
            {
                GetMapDrawInfo(e.Data, out Rectangle region, out ContentAlignment alignment, out bool regionIsFullMap);

                if (!e.GetCellLocationBoundingBox(out int MinX, out int MinY, out int MaxX, out int MaxY))
                {
                    // Viewport highlighting wins over player highlighting, matching the order used
                    // by the timer; with neither enabled nothing is repainted.
                    if (gsMiniMapDisplay.HighlightViewport)
                    {
                        Rectangle viewportBox = _MapDrawer.GetCellRect(
                            MiniMapDisplayBounds, e.Data, region, alignment,
                            e.Data.PlayerX - e.Data.ViewportWidth / 2 - e.MapScrollX,
                            e.Data.PlayerY - e.Data.ViewportHeight / 2 - e.MapScrollY,
                            e.Data.ViewportWidth, e.Data.ViewportHeight);

                        mapControl1.Invalidate(viewportBox);
                        return;
                    }
                    else if (gsMiniMapDisplay.HighlightPlayer)
                    {
                        Rectangle playerBox = _MapDrawer.GetCellRect(
                            MiniMapDisplayBounds, e.Data, region, alignment,
                            e.Data.PlayerX - e.MapScrollX,
                            e.Data.PlayerY - e.MapScrollY, 1, 1);
                        mapControl1.Invalidate(playerBox);
                        return;
                    }
                }
                else
                {
                    // When the whole map is drawn, cells keep fixed screen positions, so only the
                    // changed cells and the old highlight need repainting.
                    if (regionIsFullMap)
                    {
                        Rectangle cellRect = _MapDrawer.GetCellRect(MiniMapDisplayBounds, e.Data, region, alignment, MinX, MinY, MaxX - MinX + 1, MaxY - MinY + 1);

                        if (gsMiniMapDisplay.HighlightViewport)
                        {
                            Rectangle viewportBox = _MapDrawer.GetCellRect(
                                MiniMapDisplayBounds, e.Data, region, alignment,
                                e.Data.PlayerX - e.Data.ViewportWidth / 2 - e.MapScrollX,
                                e.Data.PlayerY - e.Data.ViewportHeight / 2 - e.MapScrollY,
                                e.Data.ViewportWidth, e.Data.ViewportHeight);
                            cellRect = Rectangle.Union(cellRect, viewportBox);
                        }
                        else if (gsMiniMapDisplay.HighlightPlayer)
                        {
                            Rectangle playerBox = _MapDrawer.GetCellRect(
                                MiniMapDisplayBounds, e.Data, region, alignment,
                                e.Data.PlayerX - e.MapScrollX,
                                e.Data.PlayerY - e.MapScrollY, 1, 1);
                            cellRect = Rectangle.Union(cellRect, playerBox);
                        }
                        mapControl1.Invalidate(cellRect);
                        return;
                    }

                    // When only a window around the player is drawn, a scroll moves every cell on
                    // screen, so the whole control is repainted.
                    mapControl1.Invalidate();
                    return;
                }
                return;
            }

            // Changes limited to the viewport repaint just their bounding box, or the whole
            // viewport when no box is reported.
            if (e.InsideViewportChanged && !e.OutsideViewportChanged)
            {
                GetMapDrawInfo(e.Data, out Rectangle region, out ContentAlignment alignment, out bool regionIsFullMap);

                if (e.GetCellLocationBoundingBox(out int MinX, out int MinY, out int MaxX, out int MaxY))
                {
                    // Draw Inner Bounding Box Cells
                    Rectangle cellRect = _MapDrawer.GetCellRect(MiniMapDisplayBounds, e.Data, region, alignment, MinX, MinY,
                        MaxX - MinX + 1, MaxY - MinY + 1);

                    mapControl1.Invalidate(cellRect);
                }
                else
                {
                    Rectangle viewportBox = _MapDrawer.GetViewportCellRect(MiniMapDisplayBounds, e.Data, region, alignment);
                    mapControl1.Invalidate(viewportBox);
                }
                return;
            }

            mapControl1.Invalidate();
        }

        /// <summary>
        /// Binding keeps the toggle button's Checked state and the ShowSavedMaps setting in step;
        /// it is unbound before the page reference is dropped.
        /// </summary>
        private void GamePanel_SettingsManagerChanged(object sender, InstanceChangedEventArgs<SettingsManager> e)
        {
            switch (e.Type)
            {
                case ChangeTypes.Adding:
                    gsMiniMapDisplay = e.Instance.RequestSettingsPage<GameSettingsMiniMapDisplay>("minimapdisplay");
                    gsMiniMapDisplay.SettingChanged += Settings_SettingsChanged;

                    gsMiniMapDisplay.BindSetting(tsbToggleMapList, nameof(ToolStripButton.Checked), nameof(GameSettingsMiniMapDisplay.ShowSavedMaps));
                    break;

                case ChangeTypes.Removing:
                    gsMiniMapDisplay.UnbindSetting(tsbToggleMapList, nameof(ToolStripButton.Checked), nameof(GameSettingsMiniMapDisplay.ShowSavedMaps));

                    gsMiniMapDisplay.SettingChanged -= Settings_SettingsChanged;
                    gsMiniMapDisplay = null;
                    break;
            }
        }
        private void Settings_SettingsChanged(object sender, SettingChangedEventArgs e)
        {
            // Only settings from this panel's own mini map page are handled here.
            if (sender == gsMiniMapDisplay)
            {
                switch (e.SettingName)
                {
                    case nameof(GameSettingsMiniMapDisplay.HighlightPlayer):
                    case nameof(GameSettingsMiniMapDisplay.HighlightViewport):
                        mapControl1.Invalidate();
                        break;

                    case nameof(GameSettingsMiniMapDisplay.MinimumTileSize):
                        // New minimum tile sizes change how GetMapDrawInfo picks between the full
                        // map and a player window, so the whole control is repainted.
                        _MapDrawer.MinimumTileWidth = gsMiniMapDisplay.MinimumTileSize.Width;
                        _MapDrawer.MinimumTileHeight = gsMiniMapDisplay.MinimumTileSize.Height;
                        mapControl1.Invalidate();
                        break;

                    case nameof(GameSettingsMiniMapDisplay.SavedMapCount):
                        // Removes from the end while the index exceeds SavedMapCount, never
                        // touching index 0; with a count of 5 and items 0 to 8, items 8, 7 and 6
                        // go, leaving the live entry plus five saved maps.
                        for (int i = lbSavedMaps.Items.Count - 1; i > gsMiniMapDisplay.SavedMapCount && i > 0; i--)
                        {
                            lbSavedMaps.Items.RemoveAt(i);
                        }
                        break;

                    case nameof(GameSettingsMiniMapDisplay.ShowSavedMaps):
                        // Hiding the list gives its width to the docked map control, so the map is
                        // redrawn at the new size.
                        lbSavedMaps.Visible = gsMiniMapDisplay.ShowSavedMaps;
                        mapControl1.Invalidate();
                        break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Every clear repaints the map; a player clear also drops all saved maps but keeps the
        /// live-map entry.
        /// </summary>
        protected override void ClearGamePanel(ClearTypeFlags ClearTypes)
        {
            mapControl1.Invalidate();
            if (ClearTypes.HasFlag(ClearTypeFlags.Player))
            {
                ClearSavedMaps();
            }
        }

        #region Map Drawing
        private void InfoManager_InfoAvailable(object sender, Managers.InfoManagement.InfoManager.InfoAvailableEventArgs e)
        {
            if (e.InfoType != "image_info")
            {
                return;
            }

            // Applies the faceset remembered by ServerToClient_Setup once image info arrives; if
            // its geometry is still unknown, the faceset stays pending for a later event.
            if (_currentFaceset != -1 && gameInstance.InfoManager.ImageInfo.GetFaceSetGeometry(_currentFaceset, out int TileWidth, out int TileHeight))
            {
                // We now have our faceset!
                _MapDrawer.SingleTileWidth = TileWidth;
                _MapDrawer.SingleTileHeight = TileHeight;

                mapControl1.Invalidate();
                _currentFaceset = -1;
            }
        }

        private void ServerToClient_Setup(object sender, CrossfireCore.ServerInterface.MessageHandler.SetupEventArgs e)
        {
            // A non-numeric faceset value is ignored. When image info is already present and knows
            // the faceset, its tile size is applied at once; otherwise the number is stored for
            // InfoManager_InfoAvailable.
            if (e.SetupCommand == "faceset")
            {
                // Note: We don't actually need sizes here anymore, but it's best
                // to know about invalid sizes
                if (!int.TryParse(e.SetupValue, out int faceset))
                {
                    return;
                }

                // If we already have the info manager, then everything is okay
                // otherwise, we wait for an InfoAvailable event (probably image_info)
                if (gameInstance?.InfoManager?.ImageInfo != null &&
                    gameInstance.InfoManager.ImageInfo.GetFaceSetGeometry(faceset, out int TileWidth, out int TileHeight))
                {
                    _MapDrawer.SingleTileWidth = TileWidth;
                    _MapDrawer.SingleTileHeight = TileHeight;

                    mapControl1.Invalidate();

                    return;
                }

                _currentFaceset = faceset;
            }
        }

        /// <summary>
        /// Runs every 250 ms. The pen's dash offset moves one unit per tick and wraps back by 100
        /// so it stays small; this animation state is advanced even while the panel is hidden.
        /// </summary>
        private void timerUpdateDisplay_Tick(object sender, EventArgs e)
        {
            _playerPen.DashOffset += 1f;

            if (_playerPen.DashOffset > 100f)
            {
                _playerPen.DashOffset = _playerPen.DashOffset - 100f;
            }

            _playerBlink = !_playerBlink;

            if (IsHidden)
            {
                return;
            }

            Managers.MapManagement.MapObject map = GetActiveMap();

            // We don't draw saved maps
            if (map != gameInstance.MapManager.MapObject)
            {
                return;
            }

            // Only the highlight area is invalidated, so the animation does not redraw the whole
            // map; when both highlights are enabled only the viewport area is refreshed.
            if (gsMiniMapDisplay.HighlightViewport)
            {
                GetMapDrawInfo(map, out Rectangle drawRegion, out ContentAlignment alignment, out bool isFull);
                Rectangle viewPortRect = _MapDrawer.GetViewportCellRect(MiniMapDisplayBounds, map, drawRegion, alignment);
                mapControl1.Invalidate(viewPortRect);

                return;
            }

            if (gsMiniMapDisplay.HighlightPlayer)
            {
                GetMapDrawInfo(map, out Rectangle drawRegion, out ContentAlignment alignment, out bool isFull);
                Rectangle playerRect = _MapDrawer.GetPlayerCellRect(MiniMapDisplayBounds, map, drawRegion, alignment);
                mapControl1.Invalidate(playerRect);
            }
        }

        private void GamePanelMap_SizeChanged(object sender, EventArgs e)
        {
            mapControl1.Invalidate();
        }

        /// <summary>
        /// Index 0 holds an entry with no Map, so selecting it, or selecting nothing, resolves to
        /// the live map from the map manager.
        /// </summary>
        private Managers.MapManagement.MapObject GetActiveMap()
        {
            Managers.MapManagement.MapObject activeMap = null;

            // First entry is current map, index is the same
            if (lbSavedMaps.SelectedIndex != -1)
            {
                MiniMapEntry miniMapEntry = lbSavedMaps.SelectedItem as MiniMapEntry;
                if (miniMapEntry != null)
                {
                    activeMap = miniMapEntry.Map;
                }
            }

            if (activeMap == null)
            {
                activeMap = gameInstance.MapManager.MapObject;
            }
            return activeMap;
        }

        /// <summary>
        /// Draws the active map into the inset display area, then overlays the enabled highlights
        /// with the animated pen.
        /// </summary>
        private void mapControl_Paint(object sender, PaintEventArgs e)
        {
            Managers.MapManagement.MapObject map = GetActiveMap();
            if (map == null || map.IsEmpty)
            {
                return;
            }

            // The same bounds and draw info are used as by the invalidation code, so repainted
            // rectangles line up with what is drawn.
            Rectangle region = MiniMapDisplayBounds;

            GetMapDrawInfo(map, out Rectangle drawRegion, out ContentAlignment alignment, out bool isFull);

            // Draw returns the screen rectangle the map covers; the callback passed to it repaints
            // the whole control whenever the drawer invokes it.
            Rectangle mapBoundingRect = _MapDrawer.Draw(e.Graphics, e.ClipRectangle, region, gameInstance.FaceManager,
                gameInstance?.MapManager?.AnimationManager, map, drawRegion, alignment,
                i => mapControl1.Invalidate());

            // Draw Player Indicator
            // draw rectangle around player if it is in viewport

            Rectangle playerRect = _MapDrawer.GetPlayerCellRect(region, map, drawRegion, alignment);

            // Blink player rectangle dashes
            int lineWidth = playerRect.Width / (_MapDrawer.SingleTileWidth / 4);
            // Pen width grows with the on-screen cell size relative to a full tile and is clamped
            // to 2 to 6 pixels; for example a 16-pixel cell with 32-pixel tiles gives 16 / 8 = 2,
            // and a 64-pixel cell gives 8, clamped to 6.
            lineWidth = Math.Min(Math.Max(2, lineWidth), 6);

            _playerPen.Width = lineWidth;
            // Dashes and gaps are as long as the line is wide, so the animated pattern keeps its
            // proportions at every scale.
            _playerPen.DashPattern = new float[] { lineWidth, lineWidth };

            if (gsMiniMapDisplay.HighlightViewport)
            {
                Rectangle viewportRect = _MapDrawer.GetViewportCellRect(region, map, drawRegion, alignment);
                // Clipped to the drawn map so the viewport outline never extends past the map's
                // edge.
                viewportRect.Intersect(mapBoundingRect);
                e.Graphics.DrawRectangle(_playerPen, viewportRect);
            }

            if (gsMiniMapDisplay.HighlightPlayer)
            {
                e.Graphics.DrawRectangle(_playerPen, playerRect);
            }
        }
        #endregion

        #region Saving/Merging Maps
        /// <summary>
        /// Runs before the live map is cleared, for example on a location change. The old map is
        /// snapshotted into entry 0 and a fresh live-map entry is pushed in front, so the old map
        /// becomes the first saved entry.
        /// </summary>
        private void MapManager_BeforeMapClear(object sender, EventArgs e)
        {
            // Save maps if this isn't a new location (there is really no point in saving an empty map)
            Managers.MapManagement.MapObject map = gameInstance.MapManager.MapObject;
            // An empty map has nothing worth saving, so the list is left as it is.
            if (map.IsEmpty)
            {
                return;
            }

            // List changes are marshalled to the UI thread because this event can be raised from
            // elsewhere.
            lbSavedMaps.UIThread(delegate
            {
                if (lbSavedMaps.Items.Count == 0)
                {
                    AddCurrentMap();
                    lbSavedMaps.SelectedIndex = 0;
                }

                // Save the current map to the second list position for merge
                MiniMapEntry miniMapEntry = lbSavedMaps.Items[0] as MiniMapEntry;
                if (!miniMapEntry.ModifiedName)
                {
                    // An entry the user never renamed gets a month-day and 24-hour time stamp as
                    // its name; because any Name assignment sets ModifiedName, the stamped entry
                    // then counts as named too.
                    miniMapEntry.Name = DateTime.Now.ToString("MM-dd H-mm-ss");
                }
                // Stores the snapshot returned by SaveMap, so the entry keeps the old map after
                // the live map is cleared.
                miniMapEntry.Map = map.SaveMap();

                // Push current_map to top of list
                AddCurrentMap();
                lbSavedMaps.SelectedIndex = 0;

                // Invalidate display after assigning new location map
                mapControl1.Invalidate();

                // Trim saved map list to number in settings
                for (int i = lbSavedMaps.Items.Count - 1; i > gsMiniMapDisplay.SavedMapCount && i > 0; i--)
                {
                    lbSavedMaps.Items.RemoveAt(i);
                }
            });
        }

        /// <summary>
        /// Finds where a saved map overlaps the live map and merges it in. Returns false for a null
        /// entry, a missing map, no overlap found, or a failed merge; on success the entry is
        /// removed from the list.
        /// </summary>
        private bool MergeMapToCurrentMap(MiniMapEntry entry)
        {
            if (entry == null || entry.Map == null)
            {
                return false;
            }

            Managers.MapManagement.MapObject baseMap = gameInstance.MapManager.MapObject;

            if(!MapObjectMerger.CompareMaps(baseMap, entry.Map, out int offsetX, out int offsetY))
            {
                return false;
            }

            // The offset from CompareMaps is adjusted by the difference between the two maps' MinX
            // and MinY before merging.
            if (!MapObjectMerger.MergeMap(baseMap, entry.Map,
                offsetX - entry.Map.MinX + baseMap.MinX,
                offsetY - entry.Map.MinY + baseMap.MinY))
            {
                return false;
            }

            gameInstance.MessageManager.AddClientMessage(String.Format("Recalled saved map {0}", entry.Name), MsgSubTypeClient.Info);

            // Assumes index 0 is always current map, take the saved map's name if the current map was not renamed
            MiniMapEntry currentMapEntry = lbSavedMaps.Items[0] as MiniMapEntry;
            // The live entry takes the saved map's name only if the live entry was never renamed
            // and the saved one was.
            if (!currentMapEntry.ModifiedName && entry.ModifiedName)
            {
                currentMapEntry.Name = entry.Name;
            }

            // Remove merged entry
            lbSavedMaps.UIThread(delegate { lbSavedMaps.Items.Remove(entry); });
            return true;
        }

        /// <summary>
        /// A new entry starts named "Current Map" with no Map, which is how index 0 stands for the
        /// live map.
        /// </summary>
        private void AddCurrentMap()
        {
            lbSavedMaps.UIThread(delegate { lbSavedMaps.Items.Insert(0, new MiniMapEntry()); });
        }

        private void ClearSavedMaps()
        {
            // Removes from the end down to index 1 so the live-map entry survives; BeginUpdate and
            // EndUpdate hold back repaints until all removals are done.
            lbSavedMaps.UIThread(delegate
            {
                lbSavedMaps.BeginUpdate();
                for (int i = lbSavedMaps.Items.Count - 1; i > 0; i--)
                {
                    lbSavedMaps.Items.RemoveAt(i);
                }
                lbSavedMaps.EndUpdate();
            });
        }


        private void lbMaps_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the selection changes which map GetActiveMap returns, so the map is
            // redrawn.
            mapControl1?.Invalidate();
        }

        private void lbSavedMaps_DrawItem(object sender, DrawItemEventArgs e)
        {
            // This happens on list box cleared.
            if (e.Index == -1)
            {
                return;
            }

            ListBox lb = sender as ListBox;
            if (lb == null)
            {
                return;
            }

            MiniMapEntry entry = lb.Items[e.Index] as MiniMapEntry;
            if (entry == null)
            {
                return;
            }

            // The live-map entry has no Map, so its line describes the live map.
            Managers.MapManagement.MapObject map = entry.Map ?? gameInstance.MapManager.MapObject;

            // Default DrawItem draws to entire rectangle, but we need to slice off the bottom for map dimensions
            Rectangle textTopRect = e.Bounds.SliceTopPercent(0.6f, out Rectangle textBottomRect);

            string mapName = entry.Name ?? "";
            string mapDimensions = $"{map.Width}x{map.Height}";

            // Background Draw
            GameSettingsThemeWindowHelper.DrawThemedBackground(gsThemeWindow, lb, e);
            Color foreColour = GameSettingsThemeWindowHelper.GetThemedForegroundColour(gsThemeWindow, lb, e);

            // Item Draw - Warning: Only the top rect is automatically clipped
            using (StringFormat sfText = new StringFormat
                {
                    Alignment = StringAlignment.Near,
                    LineAlignment = StringAlignment.Center
                })
            {
                // The name goes in the top slice; the dimensions line is drawn only for saved
                // entries, at index 1 and above.
                e.DrawString(mapName, clipRectangle: textTopRect, foreColour: foreColour, stringFormat: sfText);

                // No map dimensions for the current location
                if(e.Index > 0)
                {
                    e.DrawString(mapDimensions, clipRectangle: textBottomRect, foreColour: gsThemeWindow.SecondaryForegroundColour, stringFormat: sfText);
                }
            }
        }

        #endregion

        /// <summary>
        /// Builds the saved-map list's action menu. Rename (F2) trims the new name and ignores
        /// blank or unchanged input; Merge and Delete refuse the live-map entry at index 0; Clear
        /// keeps the live entry.
        /// </summary>
        private void SetupActions()
        {
            _listBoxActionHelper.AddAction("Rename Map", Properties.Resources.Rename_16x, (map) =>
            {
                string newName = FormPromptString.PromptString(this, "Rename Map", map.Name);

                if (string.IsNullOrWhiteSpace(newName))
                {
                    return;
                }

                if (newName == map.Name)
                {
                    return;
                }

                // Setting Name marks the entry as renamed, which affects timestamping in
                // MapManager_BeforeMapClear and name transfer when merging.
                map.Name = newName.Trim();
                lbSavedMaps.Invalidate();
            },
            ActionShortcuts.F2);

            _listBoxActionHelper.AddSeparator();

            _listBoxActionHelper.AddAction("Merge Map (SLOW)", Properties.Resources.Merge_16x, (map) =>
            {
                if (lbSavedMaps.SelectedIndex == 0)
                {
                    MessageBox.Show(this, "Unable to merge current map", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The merge works on the list's current selection rather than the lambda's
                // argument.
                MiniMapEntry mapEntry = lbSavedMaps.Items[lbSavedMaps.SelectedIndex] as MiniMapEntry;
                if (mapEntry != null && !MergeMapToCurrentMap(mapEntry))
                {
                    MessageBox.Show(this, $"Unable to merge {mapEntry.Name} into current map", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            },
            ActionShortcuts.None);

            _listBoxActionHelper.AddSeparator();

            _listBoxActionHelper.AddAction("Delete Map", Properties.Resources.Cancel_16x, (map) =>
            {
                if (lbSavedMaps.SelectedIndex == 0)
                {
                    MessageBox.Show(this, "Unable to delete current map", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                lbSavedMaps.Items.RemoveAt(lbSavedMaps.SelectedIndex);
            });

            _listBoxActionHelper.AddAction("Clear All Saved Maps", Properties.Resources.DeleteAllRows_16x, (map) =>
            {
                ClearSavedMaps();
            });
        }

        #region Toolbar
        private void tsbClearSavedMaps_Click(object sender, EventArgs e)
        {
            ClearSavedMaps();
        }

        /// <summary>
        /// Same rules as the Rename action: no selection shows an error, and blank or unchanged
        /// input is ignored. The unchanged check compares the untrimmed text before it is trimmed.
        /// </summary>
        private void tsbRenameMap_Click(object sender, EventArgs e)
        {
            MiniMapEntry miniMapEntry;
            if (lbSavedMaps.SelectedIndex == -1 || (miniMapEntry = lbSavedMaps.SelectedItem as MiniMapEntry) == null)
            {
                MessageBox.Show(this, "No map selected", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            string newName = FormPromptString.PromptString(this, "Rename Map", miniMapEntry.Name);

            if (string.IsNullOrWhiteSpace(newName))
            {
                return;
            }

            if (newName == miniMapEntry.Name)
            {
                return;
            }

            miniMapEntry.Name = newName.Trim();
            lbSavedMaps.Invalidate();
        }

        /// <summary>
        /// Loads one or more map files saved as XML. Each file is inserted at index 1 just below
        /// the live entry, so the last file loaded ends up first among saved maps; the list is
        /// trimmed to the saved-map count after each file.
        /// </summary>
        private void tsbLoadMap_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog
            {
                Filter = "maps (*.cfmap)|*.cfmap",
                Multiselect = true,
            })
            {
                if (ofd.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                foreach (string fileName in ofd.FileNames)
                {
                    try
                    {
                        MiniMapEntry miniMapEntry = new MiniMapEntry
                        {
                            Name = System.IO.Path.GetFileNameWithoutExtension(fileName),
                            Map = Common.Utility.XmlHelper.XmlToObject<Managers.MapManagement.MapObject>(fileName)
                        };

                        // Make sure current map is always first entry
                        if (lbSavedMaps.Items.Count == 0)
                        {
                            AddCurrentMap();
                        }

                        // With only the live entry present, adding at the end is the same position
                        // as inserting at index 1.
                        if (lbSavedMaps.Items.Count == 1)
                        {
                            lbSavedMaps.Items.Add(miniMapEntry);
                        }
                        else
                        {
                            lbSavedMaps.Items.Insert(1, miniMapEntry);
                        }
                        lbSavedMaps.SelectedIndex = 1;

                        mapControl1.Invalidate();

                        // Trim saved map list to number in settings
                        for (int i = lbSavedMaps.Items.Count - 1; i > gsMiniMapDisplay.SavedMapCount && i > 0; i--)
                        {
                            lbSavedMaps.Items.RemoveAt(i);
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine(ex.Message);
                        MessageBox.Show(this, "Failed to load map", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        private void tsbSaveMap_Click(object sender, EventArgs e)
        {
            MiniMapEntry miniMapEntry;
            if (lbSavedMaps.SelectedIndex == -1 || (miniMapEntry = lbSavedMaps.SelectedItem as MiniMapEntry) == null)
            {
                MessageBox.Show(this, "No map selected", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Saving the live entry (index 0) writes the live map, because that entry has no Map
            // of its own.
            Managers.MapManagement.MapObject map = miniMapEntry.Map ?? gameInstance.MapManager.MapObject;

            using (SaveFileDialog sfd = new SaveFileDialog
            {
                Filter = "maps (*.cfmap)|*.cfmap",
                FileName = $"{miniMapEntry.Name}.cfmap"
            })
            {
                if (sfd.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                try
                {
                    // Read-write failures are shown to the user and the dialog's result is
                    // discarded.
                    Common.Utility.XmlHelper.ObjectToXml(map, sfd.FileName);
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex.Message);
                    MessageBox.Show(this, "Failed to save map", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }


        private void tsbDeleteMap_Click(object sender, EventArgs e)
        {
            // No selection and the live entry are both refused with the same message.
            if (lbSavedMaps.SelectedIndex == -1 || lbSavedMaps.SelectedIndex == 0)
            {
                MessageBox.Show(this, "Unable to delete current map", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            lbSavedMaps.Items.RemoveAt(lbSavedMaps.SelectedIndex);
        }

        private void tsbMerge_Click(object sender, EventArgs e)
        {
            // Only saved entries, at index 1 and above, can be merged into the live map.
            if (lbSavedMaps.SelectedIndex == -1 || lbSavedMaps.SelectedIndex == 0)
            {
                MessageBox.Show(this, "Unable to merge current map", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            MiniMapEntry mapEntry = lbSavedMaps.Items[lbSavedMaps.SelectedIndex] as MiniMapEntry;
            if (mapEntry != null && !MergeMapToCurrentMap(mapEntry))
            {
                MessageBox.Show(this, $"Unable to merge {mapEntry.Name} into current map", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// One list row: a display name and, for saved entries, a map snapshot; a null Map marks
        /// the live-map entry.
        /// </summary>
        private class MiniMapEntry
        {
            /// <summary>
            /// The default name is set on the field so it does not count as a user rename.
            /// </summary>
            private string _Name = "Current Map";

            public string Name
            {
                get => _Name;
                set
                {
                    _Name = value;
                    // Any assignment, including the automatic timestamp, marks the name as
                    // modified.
                    ModifiedName = true;
                }
            }
            public bool ModifiedName { get; private set; } = false;
            public Managers.MapManagement.MapObject Map { get; set; }
            /// <summary>
            /// The list box uses this text for each item; painting is done by lbSavedMaps_DrawItem.
            /// </summary>
            public override string ToString() { return Name; }
        }

        #endregion
    }
}
