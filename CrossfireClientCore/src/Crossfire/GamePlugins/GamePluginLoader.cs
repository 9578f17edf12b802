using Common.Plugins;
using System;
using System.Collections.Generic;

namespace Crossfire.GamePlugins
{
    /// <summary>
    /// Implements methods for loading GamePlugins
    /// </summary>
    public class GamePluginLoader : PluginLoader
    {
        /// <summary>
        /// Information for the loaded GamePlugins
        /// </summary>
        public List<GamePluginBase> GamePlugins { get; }

        /// <summary>
        /// Exceptions from loading GamePlugins
        /// </summary>
        public List<Exception> PluginErrors { get; }

        /// <summary>
        /// Initializes a new instance of the GamePluginLoader, which
        /// searches for any valid GamePlugin in the current assembly and
        /// in any dlls in the search path.
        /// </summary>
        public GamePluginLoader()
        {
            // LoadPlugins reports load failures through the out list instead of throwing, so one
            // bad add-on does not stop the others from loading.
            List<Exception> RetExceptions;
            GamePlugins = LoadPlugins<GamePluginBase>(out RetExceptions);
            // Errors are kept for the caller to show; GamePlugins holds only the plugins that did
            // load.
            PluginErrors = RetExceptions;
        }
    }
}
