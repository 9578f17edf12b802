using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Common;

namespace CrossfireResources
{
    /// <summary>
    /// Images of the game resource folders, looked up by file name without extension (the
    /// Image value of the game data). A later file replaces an earlier one of the same name.
    /// </summary>
    public static class GameResourceLoader
    {
        public static Logger Logger { get; } = new Logger(nameof(GameResourceLoader));

        private static readonly Dictionary<string, Image> _Images = new Dictionary<string, Image>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Loads every matching image file of the folder; a missing folder loads nothing and
        /// files that are not images are skipped.
        /// </summary>
        public static void LoadGameResourceFolder(string folder, string searchPattern)
        {
            if (!Directory.Exists(folder))
                return;

            foreach (var file in Directory.GetFiles(folder, searchPattern))
            {
                try
                {
                    _Images[Path.GetFileNameWithoutExtension(file)] = Image.FromFile(file);
                }
                catch (Exception ex)
                {
                    Logger.Warning("Skipped game resource {0}: {1}", file, ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown name.
        /// </summary>
        public static Image GetImage(string name)
        {
            return _Images.TryGetValue(name, out var image) ? image : null;
        }
    }
}
