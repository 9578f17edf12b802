/*
 * Queries metaservers over HTTP and turns their plain-text replies into MetaServer records. Each
 * reply is read line by line: START_SERVER_DATA opens a record, key=value lines fill it in, and
 * END_SERVER_DATA adds it to one result list. That list gathers the servers from every URL, in the
 * order given.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;

namespace CrossfireCore
{
    /// <summary>
    /// One game server as a metaserver lists it (a START_SERVER_DATA ... END_SERVER_DATA record).
    /// </summary>
    public class MetaServer
    {
        public string HostName { get; set; }
        public int Port { get; set; }
        public string TextComment { get; set; }
        public int NumPlayers { get; set; }
        public string Version { get; set; }

        /// <summary>
        /// The metaserver list URLs, comma separated in the program's app.config (MetaServerURLs).
        /// </summary>
        public static string[] DefaultMetaServerURLs => ConfigurationManager.AppSettings["MetaServerURLs"].Split(',');

        /// <summary>
        /// Fetches each URL and returns every server listed. A URL that fails adds nothing, so
        /// one dead metaserver does not hide the others.
        /// </summary>
        public static List<MetaServer> LoadMetaServers(string[] urls)
        {
            var servers = new List<MetaServer>();

            foreach (var url in urls)
            {
                string data;
                try
                {
                    using (var client = new WebClient())
                        data = client.DownloadString(url);
                }
                catch (WebException)
                {
                    // Only WebException is caught; any other exception from the download leaves
                    // this method.
                    continue;
                }

                // Null outside a record, so key=value lines before the first START_SERVER_DATA, or
                // between records, are skipped.
                MetaServer server = null;
                using (var reader = new StringReader(data))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // Markers are matched as whole lines and case-sensitively. A second START
                        // before an END throws away the partial record.
                        if (line == "START_SERVER_DATA")
                        {
                            server = new MetaServer();
                            continue;
                        }

                        if (line == "END_SERVER_DATA")
                        {
                            servers.Add(server);
                            server = null;
                            continue;
                        }

                        // The split is at the first '=' only, so "text_comment=a=b" stores "a=b".
                        // Keys not listed in the switch are ignored.
                        var eq = line.IndexOf('=');
                        if (server == null || eq == -1)
                            continue;

                        var value = line.Substring(eq + 1);
                        switch (line.Substring(0, eq))
                        {
                            case "hostname": server.HostName = value; break;
                            case "port": server.Port = int.Parse(value); break;
                            case "text_comment": server.TextComment = value; break;
                            case "num_players": server.NumPlayers = int.Parse(value); break;
                            case "version": server.Version = value; break;
                        }
                    }
                }
            }

            // Empty when every URL fails or no reply has an END_SERVER_DATA line.
            return servers;
        }
    }
}
