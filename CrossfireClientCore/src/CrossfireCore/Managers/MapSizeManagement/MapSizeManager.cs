/*
 * Sends mapsize setup requests and reads the server's mapsize replies. SetupMapSize asks for 0x0
 * and marks the next valid reply as the maximum, which is raised through MaximumMapSizeChanged
 * without touching the current size. Any other valid reply becomes CurrentMapWidth and
 * CurrentMapHeight, which MapManager reads when a map2 begins. On disconnect the size falls back
 * to 11x11.
 */
using CrossfireCore.ServerInterface;
using System;

namespace CrossfireCore.Managers.MapSizeManagement
{
    public class MapSizeEventArgs : EventArgs
    {
        public Int32 Width { get; set; }
        public Int32 Height { get; set; }
    }

    /// <summary>
    /// Negotiates the map view size. Asking for 0x0 makes the server answer with its maximum;
    /// every later mapsize answer is the size in use.
    /// </summary>
    public class MapSizeManager : Manager
    {
        public MapSizeManager(SocketConnection Connection, MessageBuilder Builder, MessageHandler Handler)
            : base(Connection, Builder, Handler)
        {
            Handler.Setup += Handler_Setup;
        }

        public event EventHandler<MapSizeEventArgs> MaximumMapSizeChanged;

        public Int32 CurrentMapWidth { get; private set; } = 11;
        public Int32 CurrentMapHeight { get; private set; } = 11;

        private Boolean _AskedForMaximum;

        public void SetupMapSize()
        {
            _AskedForMaximum = true;
            Builder.SendSetup("mapsize", "0x0");
        }

        /// <summary>
        /// The current size stays as it is until the server's reply is handled.
        /// </summary>
        public void SetMapSize(Int32 width, Int32 height)
        {
            Builder.SendSetup("mapsize", $"{width}x{height}");
        }

        protected override void ClearData()
        {
            CurrentMapWidth = CurrentMapHeight = 11;
        }

        private void Handler_Setup(Object sender, MessageHandler.SetupEventArgs e)
        {
            // Setup commands are matched without regard to case; other commands are left to other
            // listeners.
            if (e.SetupCommand.ToLower() != "mapsize")
            {
                return;
            }

            // A value such as "25x17" splits into two numbers; any other form is ignored.
            var size = e.SetupValue.ToLower().Split('x');
            if (size.Length != 2 || !Int32.TryParse(size[0], out var width) || !Int32.TryParse(size[1], out var height))
            {
                return;
            }

            if (_AskedForMaximum)
            {
                // The first valid reply clears the flag, so only that reply is treated as the
                // maximum.
                _AskedForMaximum = false;
                MaximumMapSizeChanged?.Invoke(this, new MapSizeEventArgs() { Width = width, Height = height });
                return;
            }

            CurrentMapWidth = width;
            CurrentMapHeight = height;
        }
    }
}
