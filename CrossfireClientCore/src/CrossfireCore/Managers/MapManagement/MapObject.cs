using Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace CrossfireCore.Managers.MapManagement
{
    /// <summary>
    /// One layer of a cell: a face, or an animation id when IsAnimation is set.
    /// </summary>
    public class MapLayer
    {
        public Int32 Face { get; set; }
        public Boolean IsAnimation { get; set; }
        public Int32 AnimationType { get; set; }
        public Byte AnimationSpeed { get; set; }
        public Byte SmoothLevel { get; set; }

        internal MapLayer Clone() => (MapLayer)MemberwiseClone();
    }

    /// <summary>
    /// A map space in world coordinates. A cell no longer in view keeps its layers with Visible
    /// cleared (fog of war).
    /// </summary>
    public class MapCell
    {
        public const Int32 MaxLayers = 10;

        public Int32 WorldX { get; set; }
        public Int32 WorldY { get; set; }
        public Boolean Visible { get; set; } = true;
        public Byte Darkness { get; set; }
        public MapLayer[] Layers { get; set; } = Enumerable.Range(0, MaxLayers).Select(x => new MapLayer()).ToArray();

        public MapCell SaveCell()
        {
            var cell = (MapCell)MemberwiseClone();
            cell.Layers = Layers.Select(x => x.Clone()).ToArray();
            return cell;
        }
    }

    /// <summary>
    /// The map seen so far, in world coordinates that start with the player at 0,0 and move with
    /// each scroll. It round-trips through XmlSerializer.
    /// </summary>
    public class MapObject
    {
        private readonly Expanding2DArray<MapCell> _Cells = new Expanding2DArray<MapCell>(32, 32);

        public Int32 PlayerX { get; set; }
        public Int32 PlayerY { get; set; }
        public Int32 ViewportWidth { get; set; }
        public Int32 ViewportHeight { get; set; }

        [XmlIgnore]
        public IEnumerable<MapCell> Cells => _Cells.Where(x => x != null);

        [XmlArray("Cells")]
        public MapCell[] CellArray
        {
            get => Cells.ToArray();
            set
            {
                _Cells.Reset();
                foreach (var cell in value)
                {
                    SetCell(cell);
                }
            }
        }

        public Boolean IsEmpty => _Cells.IsEmpty;
        public Int32 Width => _Cells.Width;
        public Int32 Height => _Cells.Height;
        public Int32 MinX => _Cells.MinimumX;
        public Int32 MinY => _Cells.MinimumY;
        public Int32 MaxX => _Cells.MaximumX;
        public Int32 MaxY => _Cells.MaximumY;
        public Int32 CenterX => MinX + Width / 2;
        public Int32 CenterY => MinY + Height / 2;

        public MapCell GetCell(Int32 worldX, Int32 worldY)
        {
            return _Cells.TryGetElement(worldX, worldY, out var cell) ? cell : null;
        }

        public void SetCell(MapCell cell)
        {
            _Cells.SetElement(cell.WorldX, cell.WorldY, cell);
        }

        public MapObject SaveMap()
        {
            return new MapObject()
            {
                PlayerX = PlayerX,
                PlayerY = PlayerY,
                ViewportWidth = ViewportWidth,
                ViewportHeight = ViewportHeight,
                CellArray = Cells.Select(x => x.SaveCell()).ToArray(),
            };
        }
    }
}
