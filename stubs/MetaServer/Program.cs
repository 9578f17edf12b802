// Stand-in for the public Crossfire metaserver (metaserver2), on 127.0.0.1 only: it takes the
// updates a game server posts itself (multipart form: hostname, port, text_comment, num_players,
// version, ...) and answers a GET with the servers it has heard from, each as
// START_SERVER_DATA, key=value lines, END_SERVER_DATA.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace MetaServer
{
    static class Program
    {
        const string Prefix = "http://127.0.0.1:13380/";

        static void Main()
        {
            var servers = new Dictionary<string, Dictionary<string, string>>();
            var listener = new HttpListener();
            listener.Prefixes.Add(Prefix);
            listener.Start();
            Console.WriteLine("metaserver stand-in on " + Prefix);

            while (true)
            {
                var context = listener.GetContext();
                var request = context.Request;
                var reply = "";

                // Unlike the real metaserver2, which takes updates at meta_update.php and lists
                // servers at meta_client.php, this stub answers any path under the prefix and
                // chooses by method alone: a POST is an update, and any other method gets the
                // list.
                if (request.HttpMethod == "POST")
                {
                    string body;
                    using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                        body = reader.ReadToEnd();
                    var fields = ParseForm(body, request.ContentType);
                    fields.TryGetValue("hostname", out var host);
                    fields.TryGetValue("port", out var port);
                    servers[host + ":" + port] = fields;
                    Console.WriteLine("update from " + host + ":" + port);
                }
                else
                {
                    var sb = new StringBuilder();
                    foreach (var fields in servers.Values)
                    {
                        sb.Append("START_SERVER_DATA\n");
                        foreach (var field in fields)
                            sb.Append(field.Key).Append('=').Append(field.Value).Append('\n');
                        sb.Append("END_SERVER_DATA\n");
                    }
                    reply = sb.ToString();
                }

                var bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = "text/plain";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        // multipart/form-data as curl's form posts send it: one field per part, its name in
        // Content-Disposition, its value after the blank line.
        static Dictionary<string, string> ParseForm(string body, string contentType)
        {
            var fields = new Dictionary<string, string>();
            var boundary = "--" + contentType.Substring(contentType.IndexOf("boundary=") + 9).Trim('"');

            foreach (var part in body.Split(new[] { boundary }, StringSplitOptions.None))
            {
                var headerEnd = part.IndexOf("\r\n\r\n");
                var nameStart = part.IndexOf("name=\"");
                if (headerEnd == -1 || nameStart == -1)
                    continue;
                nameStart += 6;
                var name = part.Substring(nameStart, part.IndexOf('"', nameStart) - nameStart);
                var value = part.Substring(headerEnd + 4);
                fields[name] = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
            }

            return fields;
        }
    }
}
