/*
 * Keeps one Bindings set for each KeybindLocations value and answers a key lookup by searching the
 * sets in descending order of their numeric value. The Default set comes from the file passed to
 * LoadDefaultBindings, which also reloads Global. The handler's Player event stores the player
 * name and reloads Server and Character, whose file names are built from that name and the
 * connection's host. Each reload raises KeybindsChanged, and SaveBindings writes one set back to
 * its user file.
 */
namespace Crossfire.Keybinding
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    using Common.Utility;
    using CrossfireCore.Managers;
    using CrossfireCore.ServerInterface;

    /// <summary>
    /// Key bindings from four places: the shipped defaults and the user's global, server and
    /// character files. The most specific place that binds a key wins.
    /// </summary>
    public class KeybindManager : Manager
    {
        /// <summary>
        /// Global, Server and Character take the numbers of UserData.Scopes. That lets a location
        /// be cast to a scope for its file name, and those numbers also set the lookup order.
        /// </summary>
        public enum KeybindLocations
        {
            [Description("Default")]
            Default = 0,
            [Description("Global")]
            Global = (int)UserData.Scopes.Global,
            [Description("Server")]
            Server = (int)UserData.Scopes.Server,
            [Description("Character")]
            Character = (int)UserData.Scopes.Character,
        }

        private const string BindingsExtension = "keybinds.xml";

        public KeybindManager(SocketConnection Connection, MessageBuilder Builder, MessageHandler Handler)
            : base(Connection, Builder, Handler)
        {
            // Puts an empty set in every location first, so lookups and saves find each key before
            // any file has been read.
            foreach (KeybindLocations location in Enum.GetValues(typeof(KeybindLocations)))
            {
                BindingStore[location] = new Bindings();
            }

            // The Server and Character files are named after the host and the player, so they are
            // loaded only once the player is known.
            Handler.Player += (s, e) =>
            {
                _PlayerName = e.PlayerName;
                LoadBindings(KeybindLocations.Server);
                LoadBindings(KeybindLocations.Character);
                KeybindsChanged?.Invoke(this, new KeybindsChangedEventArgs());
            };
        }

        public event EventHandler<KeybindsChangedEventArgs> KeybindsChanged;

        public IDictionary<KeybindLocations, Bindings> BindingStore { get; } = new Dictionary<KeybindLocations, Bindings>();

        private string _PlayerName;

        public void LoadDefaultBindings(string FileName)
        {
            // Default is read from the given file, not from a path built by GetFileName.
            BindingStore[KeybindLocations.Default] = LoadBindingsFile(FileName);
            LoadBindings(KeybindLocations.Global);
            KeybindsChanged?.Invoke(this, new KeybindsChangedEventArgs());
        }

        private string GetFileName(KeybindLocations Location)
        {
            return UserData.BuildDataFileName((UserData.Scopes)Location, BindingsExtension, Connection.Host, _PlayerName);
        }

        private void LoadBindings(KeybindLocations Location)
        {
            BindingStore[Location] = LoadBindingsFile(GetFileName(Location));
        }

        private static Bindings LoadBindingsFile(string FileName)
        {
            // A null name or a missing file gives an empty set instead of an error, so a location
            // with no saved file simply adds nothing to lookups.
            return FileName != null && File.Exists(FileName) ? XmlHelper.XmlToObject<Bindings>(FileName) : new Bindings();
        }

        /// <summary>
        /// The default bindings ship with the program and are never written.
        /// </summary>
        public bool SaveBindings(KeybindLocations Location)
        {
            var fileName = GetFileName(Location);
            // Nothing is written for Default, or when no file name can be built for the location.
            // In both cases the method returns false and raises no event.
            if (Location == KeybindLocations.Default || fileName == null)
            {
                return false;
            }

            XmlHelper.ObjectToXml(BindingStore[Location], fileName);
            KeybindsChanged?.Invoke(this, new KeybindsChangedEventArgs());
            return true;
        }

        /// <summary>
        /// Orders the sets by the enum's numeric value, highest first. Default, at 0, comes after
        /// every location with a higher value.
        /// </summary>
        private IEnumerable<Bindings> MostSpecificFirst => BindingStore.OrderByDescending(x => x.Key).Select(x => x.Value);

        public KeyBind GetKeyBinding(Keys keyData)
        {
            // Returns the first binding found in that order, or null when no set binds the key.
            return MostSpecificFirst.Select(x => KeyBind.GetKeybind(x.KeyBindings, keyData)).FirstOrDefault(x => x != null);
        }

        public ModifierBinding GetModifierBinding(Keys keyData, ModifierBinding.KeypressTypes type)
        {
            return MostSpecificFirst.Select(x => ModifierBinding.GetModifierBinding(x.ModifierBindings, keyData, type)).FirstOrDefault(x => x != null);
        }
    }
}
