/*
 * Starts the Windows Forms client. It reads command-line switches to choose UserData.DataFolder,
 * and falls back to a folder named after Name under the user's application-data folder. It then
 * creates that folder, registers plugin search locations and runs the main form. The help switch,
 * a missing -d argument or a failed folder creation ends Main before any window opens.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Common.Plugins;

namespace Crossfire
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string[] args = Environment.GetCommandLineArgs();
            if (args.Length > 1)
            {
                // Index 0 holds the program path, so parsing starts at 1. Unknown arguments match
                // no case and are skipped. Later switches overwrite earlier ones, so "-p -d X"
                // ends with X.
                for (int ia = 1; ia < args.Length; ia++)
                {
                    switch (args[ia])
                    {
                        case "-h":
                        case "/h":
                        case "-?":
                        case "/?":
                            MessageBox.Show
                            (
                                string.Format(
                                      "{0} [-p] [-d DataFolder]" + Environment.NewLine
                                    + "  -p                     Portable Mode" + Environment.NewLine
                                    + "  -d <DataFolder>        Custom DataFolder"
                                    , args[0]
                                ),
                                Name,
                                MessageBoxButtons.OK, MessageBoxIcon.Information
                            );
                            return;
                        case "-p":  // Portable Mode
                            // A relative path resolves against the current working directory, not
                            // the executable's folder.
                            UserData.DataFolder = "Data";
                            break;
                        case "-d":  // Select Custom DataFolder
                            // For "-d C:\x", ia moves onto "C:\x" so the loop does not read the
                            // path again as a switch. A trailing "-d" with no value ends the
                            // program.
                            if (ia + 1 < args.Length)
                            {
                                ia++;
                                UserData.DataFolder = args[ia];
                                break;
                            }
                            MessageBox.Show("DataFolder requires an argument", Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            Console.WriteLine();
                            return;
                    }
                }
            }

            // Determine DataFolder if still not fixed
            if (string.IsNullOrWhiteSpace(UserData.DataFolder))
            {
                // Also used when -d was given a blank or whitespace value.
                UserData.DataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Name);
            }

            // Create DataFolder if it doesn't exist yet
            try
            {
                // An existing folder is not an error. Only a failure, such as an invalid path or
                // missing permission, reaches the catch.
                Directory.CreateDirectory(UserData.DataFolder);
            }
            catch
            {
                MessageBox.Show("Failed to create DataFolder " + UserData.DataFolder, Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Add plugin locations.
            GlobalSettings.AddPluginLocation(typeof(Program).Assembly);
            // The entry assembly's directory is searched, along with its Plugins subfolder.
            string root = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            GlobalSettings.AddPluginLocation(root);
            GlobalSettings.AddPluginLocation(Path.Combine(root, "Plugins"));

            // Finally run form.
            Application.Run(new Crossfire.Forms.FormMain());
        }

        public static string Name      { get { return "Crossfire DockWindow Client"; } }
    }
}
