/*
 * Keeps a most-recent-first list of servers, loaded from and saved to an XML file in the user's
 * global data folder. LoadRecents always returns a usable list, and each method that edits the
 * list rewrites the file at once, trimmed to the cap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using Common.Utility;


namespace Crossfire.GameDialog
{
    public class RecentServerList
    {
        /// <summary>
        /// Entries past this count are dropped on each save, so with 105 servers the last 5 are
        /// lost.
        /// </summary>
        const int MaxRecents = 100;   // Hard maximum number of recents we store.  Otherwise, the file grows indefinitely.


        public static RecentServerList LoadRecents()
        {
            RecentServerList recents = null;

            var filename = UserData.BuildGlobalDataFileName("serverlist");
            try
            {
                if (File.Exists(filename))
                    recents = XmlHelper.XmlToObject<RecentServerList>(filename);
            }
            catch { }

            // A missing or unreadable file gives an empty list instead of an error.
            if(recents == null)
                recents = new RecentServerList();

            return recents;
        }


        public List<RecentServerInfo> Servers { get; } = new List<RecentServerInfo>();


        public void SaveRecents()
        {
            // Delete old recents to keep the file from growing out of control.
            if (Servers.Count > MaxRecents)
                Servers.RemoveRange(MaxRecents, Servers.Count - MaxRecents);

            // Write us to file
            var filename = UserData.BuildGlobalDataFileName("serverlist");
            // Write failures are swallowed, so the list in memory keeps its changes even if the
            // file does not.
            try
            {
                XmlHelper.ObjectToXml(this, filename);
            }
            catch { }
        }


        public void MoveRecentToTop(RecentServerInfo recentServer)
        {
            if (Servers.Count > 1)
            {
                // Remove then Insert puts the entry at index 0 whether or not it was already
                // present.
                Servers.Remove(recentServer);
                Servers.Insert(0, recentServer);
            }

            // Save to disk
            SaveRecents();
        }


        public void AddRecent(RecentServerInfo recentServer)
        {
            // New entries go to the front, and duplicates are not checked.
            if (Servers.Count > 0)
                Servers.Insert(0, recentServer);
            else
                Servers.Add(recentServer);

            // Save to disk
            SaveRecents();
        }


        public void RemoveRecent(RecentServerInfo recentServer)
        {

            if (Servers.Contains(recentServer))
                Servers.Remove(recentServer);

            // Save to disk
            SaveRecents();
        }
    }
}
