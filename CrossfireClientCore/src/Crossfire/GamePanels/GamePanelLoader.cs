/*
 * Loads every GamePanelBase plugin when constructed, exposing the created panels and the
 * exceptions raised while loading them.
 */
using Common.Plugins;
using System;
using System.Collections.Generic;

namespace Crossfire.GamePanels
{
    public class GamePanelLoader : PluginLoader
    {
        public List<GamePanelBase> GamePanels
        {
            get;
        }
        public List<Exception> PluginErrors
        {
            get;
        }

        public GamePanelLoader() : base()
        {
            List<Exception> PluginErrors;
            GamePanels = LoadPlugins<GamePanelBase>(out PluginErrors);
            this.PluginErrors = PluginErrors;
        }
    }
}
