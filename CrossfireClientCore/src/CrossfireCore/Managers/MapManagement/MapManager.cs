/*
 * Builds the map from handler events. BeginMap2 starts an update that saves the cell bounds and
 * syncs the viewport size from MapSizeManager. Each clear, darkness, face and animation event has
 * its viewport position turned into world coordinates by GetCell, which also widens the update's
 * box. EndMap2 raises MapUpdated once and drops the update. A scroll inside a map2 is folded into
 * that update, while one outside it raises its own event; newmap and disconnect swap in a fresh
 * MapObject, and a tick raises a separate MapUpdated that carries no cell changes.
 */
using CrossfireCore.Managers.AnimationManagement;
using CrossfireCore.Managers.MapSizeManagement;
using CrossfireCore.ServerInterface;
using System;

namespace CrossfireCore.Managers.MapManagement
{
    public class MapUpdatedEventArgs : EventArgs
    {
        public MapObject Data { get; set; }
        public Boolean TickChanged { get; set; }
        public Boolean MapSizeChanged { get; set; }
        public Boolean MapScrolled { get; set; }
        public Int32 MapScrollX { get; set; }
        public Int32 MapScrollY { get; set; }
        public Boolean InsideViewportChanged { get; set; }
        public Boolean OutsideViewportChanged { get; set; }

        /// <summary>
        /// The (MinX, MinY, Width, Height) saved at the start of the update; RaiseUpdate compares
        /// it with the bounds at the end.
        /// </summary>
        internal (Int32, Int32, Int32, Int32) Bounds;
        private Boolean _CellsChanged;
        private Int32 _MinX, _MinY, _MaxX, _MaxY;

        /// <summary>
        /// The first call sets the box to that cell and later calls only widen it: cells (5,3) then
        /// (2,7) give X from 2 to 5 and Y from 3 to 7.
        /// </summary>
        internal void AddCell(Int32 worldX, Int32 worldY)
        {
            _MinX = _CellsChanged ? Math.Min(_MinX, worldX) : worldX;
            _MinY = _CellsChanged ? Math.Min(_MinY, worldY) : worldY;
            _MaxX = _CellsChanged ? Math.Max(_MaxX, worldX) : worldX;
            _MaxY = _CellsChanged ? Math.Max(_MaxY, worldY) : worldY;
            _CellsChanged = true;
        }

        /// <summary>
        /// The world box around the changed cells; false when no cell changed.
        /// </summary>
        public Boolean GetCellLocationBoundingBox(out Int32 MinX, out Int32 MinY, out Int32 MaxX, out Int32 MaxY)
        {
            MinX = _MinX;
            MinY = _MinY;
            MaxX = _MaxX;
            MaxY = _MaxY;
            return _CellsChanged;
        }
    }

    /// <summary>
    /// Builds the map from map2, map_scroll and newmap. Cells are kept in world coordinates: the
    /// player stands at the middle of the viewport and a scroll moves the player, not the cells.
    /// </summary>
    public class MapManager : DataManager<MapObject>
    {
        public MapManager(SocketConnection Connection, MessageBuilder Builder, MessageHandler Handler,
            MapSizeManager MapSizeManager, AnimationDataManager AnimationManager)
            : base(Connection, Builder, Handler)
        {
            _MapSizeManager = MapSizeManager;
            this.AnimationManager = AnimationManager;

            Handler.NewMap += (s, e) => NewMap();
            Handler.BeginMap2 += (s, e) => _Update = CreateUpdate();
            // A clear only hides an existing cell and never makes one, so an unknown space stays
            // empty.
            Handler.MapClear += (s, e) => GetCell(e, true);
            // GetCell makes a blank cell when the space is new or fogged, so darkness on a
            // returning cell starts from empty layers.
            Handler.MapDarkness += (s, e) => GetCell(e).Darkness = e.Darkness;
            Handler.MapFace += Handler_MapFace;
            Handler.MapAnimation += Handler_MapAnimation;
            Handler.MapScroll += Handler_MapScroll;
            // Nulling the update makes a later scroll outside a map2 raise its own event instead
            // of joining a finished update.
            Handler.EndMap2 += (s, e) => { RaiseUpdate(_Update); _Update = null; };
            Handler.Tick += (s, e) => MapUpdated?.Invoke(this, new MapUpdatedEventArgs() { Data = MapObject, TickChanged = true });
        }

        public event EventHandler BeforeMapClear;
        public event EventHandler<MapUpdatedEventArgs> MapUpdated;

        /// <summary>
        /// NewMap replaces the whole object, so a listener holding the old instance must read it
        /// again after a Replace event.
        /// </summary>
        public MapObject MapObject { get; private set; } = new MapObject();
        public AnimationDataManager AnimationManager { get; }

        private readonly MapSizeManager _MapSizeManager;
        /// <summary>
        /// Non-null only between BeginMap2 and EndMap2; GetCell and Handler_MapScroll add to it.
        /// </summary>
        private MapUpdatedEventArgs _Update;

        protected override void ClearData()
        {
            NewMap();
        }

        private void NewMap()
        {
            // Raised while the old map is still in place, so listeners can read or copy it, for
            // example with SaveMap, before it is replaced.
            BeforeMapClear?.Invoke(this, EventArgs.Empty);
            MapObject = new MapObject();
            OnDataChanged(DataModificationTypes.Replace, MapObject);
        }

        /// <summary>
        /// The viewport size is read from MapSizeManager only here, so a new mapsize takes effect
        /// at the next map2 or standalone scroll.
        /// </summary>
        private MapUpdatedEventArgs CreateUpdate()
        {
            var update = new MapUpdatedEventArgs() { Data = MapObject, Bounds = MapBounds };

            if (MapObject.ViewportWidth != _MapSizeManager.CurrentMapWidth || MapObject.ViewportHeight != _MapSizeManager.CurrentMapHeight)
            {
                MapObject.ViewportWidth = _MapSizeManager.CurrentMapWidth;
                MapObject.ViewportHeight = _MapSizeManager.CurrentMapHeight;
                update.MapSizeChanged = true;
            }
            return update;
        }

        private (Int32, Int32, Int32, Int32) MapBounds => (MapObject.MinX, MapObject.MinY, MapObject.Width, MapObject.Height);

        /// <summary>
        /// A map that grew is reported as a size change, as every cell then moves on a drawn map.
        /// </summary>
        private void RaiseUpdate(MapUpdatedEventArgs update)
        {
            // A size change is also reported when the cell store's bounds differ from the ones
            // saved in CreateUpdate, even if the viewport kept its size.
            update.MapSizeChanged |= update.Bounds != MapBounds;
            MapUpdated?.Invoke(this, update);
        }

        /// <summary>
        /// The cell at a viewport position, made when missing. A cell coming back into view from
        /// the fog drops what was remembered of it. A clear only hides what is there.
        /// </summary>
        private MapCell GetCell(MessageHandler.MapLocationEventArgs e, Boolean clear = false)
        {
            var map = MapObject;
            // Integer halving: with the player at world (0,0) and a view 11 wide, viewport x 0
            // maps to world x -5 and viewport x 5 to the player's own column.
            var worldX = map.PlayerX - map.ViewportWidth / 2 + e.X;
            var worldY = map.PlayerY - map.ViewportHeight / 2 + e.Y;

            var cell = map.GetCell(worldX, worldY);
            // With clear set, the result may be null; only the MapClear handler passes clear, and
            // it ignores the return.
            if (clear)
            {
                if (cell != null)
                    cell.Visible = false;
            }
            else if (cell == null || !cell.Visible)
            {
                // A fresh cell replaces a fogged one, so its old layers and darkness are dropped
                // and it is visible again.
                cell = new MapCell() { WorldX = worldX, WorldY = worldY };
                map.SetCell(cell);
            }

            if (_Update != null)
            {
                _Update.AddCell(worldX, worldY);
                // Positions outside the viewport rectangle still update their cells but set the
                // outside flag instead of the inside one.
                if (e.X >= 0 && e.Y >= 0 && e.X < map.ViewportWidth && e.Y < map.ViewportHeight)
                    _Update.InsideViewportChanged = true;
                else
                    _Update.OutsideViewportChanged = true;
            }
            return cell;
        }

        private void Handler_MapFace(Object sender, MessageHandler.MapFaceEventArgs e)
        {
            // e.Layer must be below MapCell.MaxLayers, the length of Layers.
            var layer = GetCell(e).Layers[e.Layer];
            layer.Face = e.Face;
            // Resetting the animation fields turns a layer that was animated into a still face.
            layer.IsAnimation = false;
            layer.AnimationSpeed = 0;
            layer.SmoothLevel = e.Smooth;
        }

        private void Handler_MapAnimation(Object sender, MessageHandler.MapAnimationEventArgs e)
        {
            var layer = GetCell(e).Layers[e.Layer];
            // The animation id is kept in Face, and IsAnimation tells the two apart.
            layer.Face = e.Animation;
            layer.IsAnimation = true;
            layer.AnimationType = e.AnimationType;
            layer.AnimationSpeed = e.AnimationSpeed;
            layer.SmoothLevel = e.Smooth;
        }

        /// <summary>
        /// Moves the player; the cells that leave the view stay as fog of war.
        /// </summary>
        private void Handler_MapScroll(Object sender, MessageHandler.MapScrollEventArgs e)
        {
            var map = MapObject;
            var update = _Update ?? CreateUpdate();
            // Left and top are the world origin of the view before the player moves.
            var left = map.PlayerX - map.ViewportWidth / 2;
            var top = map.PlayerY - map.ViewportHeight / 2;

            map.PlayerX += e.ScrollX;
            map.PlayerY += e.ScrollY;

            for (var x = left; x < left + map.ViewportWidth; x++)
            {
                for (var y = top; y < top + map.ViewportHeight; y++)
                {
                    var cell = map.GetCell(x, y);
                    // A cell is hidden when it lies outside the old view shifted by the scroll:
                    // with left at -5, width 11 and ScrollX +1, the new view spans -4 to 6, so
                    // column -5 becomes fog.
                    if (cell != null && (x < left + e.ScrollX || y < top + e.ScrollY || x >= left + e.ScrollX + map.ViewportWidth || y >= top + e.ScrollY + map.ViewportHeight))
                    {
                        cell.Visible = false;
                    }
                }
            }

            update.MapScrolled = true;
            // The sums let several scrolls inside one map2 add up; +1 then +1 give a MapScrollX of
            // 2.
            update.MapScrollX += e.ScrollX;
            update.MapScrollY += e.ScrollY;

            // Outside a map2, the scroll is raised at once with its own update.
            if (_Update == null)
            {
                RaiseUpdate(update);
            }
        }
    }
}
