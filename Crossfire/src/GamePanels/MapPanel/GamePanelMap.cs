/*
 * Draws the current map into a black control and keeps a single drawer configured from the map
 * panel settings. The GameInstanceChanged, SettingsManagerChanged and ThemeManagerChanged events
 * attach and detach map manager events, settings pages and the focus role. Map changes and setting
 * changes only invalidate the control, and the actual drawing happens in the Paint handler. Zoom
 * actions write the scale factor and fit flag to the settings page; Settings_SettingsChanged is
 * where settings are copied onto the drawer. The class is exported through MEF as a GamePanelBase.
 */
namespace Crossfire.GamePanels.MapPanel
{
    using Common.Drawing;
    using Common.Settings;
    using Crossfire.MapObjectUtility;
    using Managers = CrossfireCore.Managers;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    /// <summary>
    /// The game's main view: draws the server's map around the player and takes the keyboard
    /// focus back after each command.
    /// </summary>
    [Export(typeof(GamePanelBase))]
    public partial class GamePanelMap : GamePanel, IGamePanelFocus
    {
        /// <summary>
        /// One drawer is reused for every paint and holds the copied settings between paints.
        /// </summary>
        private MapObjectDrawer _MapDrawer = new MapObjectDrawer();

        /// <summary>
        /// Null until a settings manager is added and again after it is removed; Paint checks for
        /// this.
        /// </summary>
        private GameSettingsMapPanel gsMapPanel;
        private GameSettingsMapPanelExperimental gsMapPanelExperimental;
        private GameSettingsMapPanelLabelTheme gsMapPanelLabelTheme;

        public GamePanelMap()
        {
            InitializeComponent();

            GameInstanceChanged += GamePanel_GameInstanceChanged;
            SettingsManagerChanged += GamePanel_SettingsManagerChanged;
            ThemeManagerChanged += GamePanel_ThemeManagerChanged;

            // The zoom strip is registered as a toolbar under the key "ZoomToolbar".
            RegisterToolbar(tsZoom, true, "ZoomToolbar");
        }

        public override Image ToolMenuImage => Properties.Resources.Zoom;

        /// <summary>
        /// Entries may be null before the settings and theme managers have been attached.
        /// </summary>
        protected override IEnumerable<SettingsPage> SettingsPages => new SettingsPage[] { gsMapPanel, gsMapPanelExperimental };
        protected override IEnumerable<SettingsPage> ThemePages => new SettingsPage[] { gsMapPanelLabelTheme };
        protected override ToolbarSettingsPage CustomToolbarSettingsPage => new MapToolbarSettingsPage();

        /// <summary>
        /// Returns whether the map control actually took the focus.
        /// </summary>
        bool IGamePanelFocus.Focus()
        {
            return mapControl.Focus();
        }

        private void GamePanel_GameInstanceChanged(object sender, InstanceChangedEventArgs<GameInstance> e)
        {
            switch (e.Type)
            {
                case ChangeTypes.Adding:
                    e.Instance.MapManager.DataChanged += MapManager_DataChanged;
                    e.Instance.MapManager.MapUpdated += MapManager_MapUpdated;
                    // The panel becomes the instance's focus panel as soon as it is attached.
                    e.Instance.FocusPanel = this;
                    break;

                case ChangeTypes.Removing:
                    e.Instance.MapManager.DataChanged -= MapManager_DataChanged;
                    e.Instance.MapManager.MapUpdated -= MapManager_MapUpdated;
                    // FocusPanel is cleared only if it still points at this panel, so a panel that
                    // has since taken focus keeps it.
                    if (e.Instance.FocusPanel == this)
                    {
                        e.Instance.FocusPanel = null;
                    }
                    break;
            }
        }

        private void GamePanel_SettingsManagerChanged(object sender, InstanceChangedEventArgs<SettingsManager> e)
        {
            switch (e.Type)
            {
                case ChangeTypes.Adding:
                    gsMapPanel = e.Instance.RequestSettingsPage<GameSettingsMapPanel>("mappanel");
                    gsMapPanelExperimental = e.Instance.RequestSettingsPage<GameSettingsMapPanelExperimental>("mappanelexperimental");
                    gsMapPanel.SettingChanged += Settings_SettingsChanged;
                    // Runs the change handler once now, so the drawer takes the stored values
                    // instead of waiting for the first edit.
                    gsMapPanel.ManuallyTriggerSettingChanged(false);
                    break;

                case ChangeTypes.Removing:
                    // The handler is unsubscribed before the field is nulled, since the handler
                    // reads gsMapPanel.
                    gsMapPanel.SettingChanged -= Settings_SettingsChanged;
                    gsMapPanel = null;
                    gsMapPanelExperimental = null;
                    break;
            }
        }

        private void GamePanel_ThemeManagerChanged(object sender, InstanceChangedEventArgs<SettingsManager> e)
        {
            switch (e.Type)
            {
                case ChangeTypes.Adding:
                    gsMapPanelLabelTheme = e.Instance.RequestSettingsPage<GameSettingsMapPanelLabelTheme>(GameSettingsMapPanelLabelTheme.ID);
                    break;

                case ChangeTypes.Removing:
                    gsMapPanelLabelTheme = null;
                    break;
            }
        }

        private void Settings_SettingsChanged(object sender, SettingChangedEventArgs e)
        {
            // Any fog-of-war style other than GrayScale or Sepia clears the colour matrix.
            _MapDrawer.DrawFogOfWar = gsMapPanel.FogOfWar;
            switch (gsMapPanel.FogOfWarStyle)
            {
                case GameSettingsMapPanel.FogOfWarStyles.GrayScale:
                    _MapDrawer.FogOfWarColourMatrix = ColorMatrixHelper.GrayscaleMatrix;
                    break;
                case GameSettingsMapPanel.FogOfWarStyles.Sepia:
                    _MapDrawer.FogOfWarColourMatrix = ColorMatrixHelper.SepiaMatrix;
                    break;
                default:
                    _MapDrawer.FogOfWarColourMatrix = null;
                    break;
            }
            _MapDrawer.DrawDarkness = gsMapPanel.Darkness;
            _MapDrawer.DarknessScale = gsMapPanel.DarknessScale;

            // ScaleAlgorithms has the members and values of InterpolationMode.
            _MapDrawer.GraphicsInterpolationMode = (InterpolationMode)gsMapPanel.ScaleAlgorithm;
            // The single quality setting drives both smoothing and compositing.
            bool highQuality = gsMapPanel.ScaleQuality == GameSettingsMapPanel.ScaleQualities.High;
            _MapDrawer.GraphicsSmoothingMode = highQuality ? SmoothingMode.HighQuality : SmoothingMode.HighSpeed;
            _MapDrawer.GraphicsCompositingQuality = highQuality ? CompositingQuality.HighQuality : CompositingQuality.HighSpeed;

            _MapDrawer.ScaleToFit = gsMapPanel.FitMapToWindow;
            _MapDrawer.ScaleFactor = gsMapPanel.ScaleFactor;

            mapControl.Invalidate();
        }

        private void MapManager_DataChanged(object sender, Managers.DataUpdatedEventArgs<Managers.MapManagement.MapObject> e)
        {
            mapControl.Invalidate();
        }

        private void MapManager_MapUpdated(object sender, Managers.MapManagement.MapUpdatedEventArgs e)
        {
            // Updates that only advance the tick are skipped; a repaint happens only when the
            // update is not tick-only.
            if (!e.TickChanged)
            {
                mapControl.Invalidate();
            }
        }

        protected override void ClearGamePanel(ClearTypeFlags ClearTypes)
        {
            mapControl.Invalidate();
        }

        /// <summary>
        /// The server's viewport, or the custom viewport size around the player.
        /// </summary>
        private Rectangle GetDrawRegion(Managers.MapManagement.MapObject map)
        {
            // For example, a custom 11×11 viewport with the player at (20, 15) gives the rectangle
            // (15, 10, 11, 11).
            if (!gsMapPanel.OverrideViewportSize)
            {
                return MapObjectDrawer.GetMapViewportRegion(map);
            }

            Size size = gsMapPanel.CustomViewportSize;
            return new Rectangle(map.PlayerX - size.Width / 2, map.PlayerY - size.Height / 2, size.Width, size.Height);
        }

        private void mapControl_Paint(object sender, PaintEventArgs e)
        {
            // Until a game instance and the settings exist, only the black background is shown.
            Managers.MapManagement.MapObject map = gameInstance?.MapManager.MapObject;
            if (map == null || gsMapPanel == null)
            {
                return;
            }

            // The drawer gets a callback that invalidates the whole control, which it can call to
            // ask for another paint.
            _MapDrawer.Draw(e.Graphics, e.ClipRectangle, mapControl.ClientRectangle, gameInstance.FaceManager,
                gameInstance.AnimationManager, map, GetDrawRegion(map), ContentAlignment.MiddleCenter,
                i => mapControl.Invalidate());
        }

        private void Zoom(float factor)
        {
            // Any explicit zoom leaves fit-to-window mode.
            gsMapPanel.FitMapToWindow = false;
            gsMapPanel.ScaleFactor = factor;
        }

        private void mapControl_MouseWheel(object sender, MouseEventArgs e)
        {
            // ModifierKeys must equal Control exactly, so Ctrl+Shift with the wheel does not zoom.
            if (gsMapPanel != null && gsMapPanel.MouseWheelZoom && ModifierKeys == Keys.Control)
            {
                Zoom(e.Delta > 0 ? gsMapPanel.ScaleFactor * 1.25f : gsMapPanel.ScaleFactor / 1.25f);
            }
        }

        private void tsbZoomIn_Click(object sender, EventArgs e)
        {
            // Zoom steps are ×1.25, so 1.0 becomes 1.25 and then 1.5625; zooming out from 1.0
            // gives 0.8.
            Zoom(gsMapPanel.ScaleFactor * 1.25f);
        }

        private void tsbZoomOut_Click(object sender, EventArgs e)
        {
            Zoom(gsMapPanel.ScaleFactor / 1.25f);
        }

        private void tsbZoomOriginalSize_Click(object sender, EventArgs e)
        {
            Zoom(1.0f);
        }

        private void tsbZoomToFit_Click(object sender, EventArgs e)
        {
            // Only the fit flag is set; the stored factor is kept, so the next zoom continues from
            // it.
            gsMapPanel.FitMapToWindow = true;
        }
    }
}
