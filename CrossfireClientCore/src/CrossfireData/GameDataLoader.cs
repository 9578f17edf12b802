using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Common;

namespace CrossfireData
{
    /// <summary>
    /// Reads game data files into one GameData. An entry of a later file replaces the entry with
    /// the same ID in its collection; other entries are added.
    /// </summary>
    public static class GameDataLoader
    {
        public static Logger Logger { get; } = new Logger(nameof(GameDataLoader));

        public static GameData GameData { get; } = new GameData();

        private static readonly XmlSerializer _Serializer = new XmlSerializer(typeof(GameData));

        public static bool LoadGameDataFile(string fileName)
        {
            try
            {
                GameData data;
                using (var stream = File.OpenRead(fileName))
                    data = (GameData)_Serializer.Deserialize(stream);

                Merge(GameData.Menus, data.Menus);
                Merge(GameData.Actions, data.Actions);
                Merge(GameData.Toolbars, data.Toolbars);
                Merge(GameData.CommandGroups, data.CommandGroups);
                Merge(GameData.Commands, data.Commands);
                Logger.Info("Loaded game data {0}", fileName);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to load game data {0}: {1}", fileName, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Loads every matching file of the folder in name order; a missing folder loads nothing.
        /// </summary>
        public static void LoadGameDataFolder(string folder, string searchPattern)
        {
            if (!Directory.Exists(folder))
                return;

            var files = Directory.GetFiles(folder, searchPattern);
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            foreach (var file in files)
                LoadGameDataFile(file);
        }

        private static void Merge<T>(List<T> target, List<T> source) where T : GameCommandBase
        {
            foreach (var item in source)
            {
                var index = target.FindIndex(x => x.ID == item.ID);
                if (index == -1)
                    target.Add(item);
                else
                    target[index] = item;
            }
        }
    }
}
