/*
 * Describes one key binding, a game key plus a modifier combination mapped to a command string,
 * stored as XML attributes, and finds the binding for a pressed WinForms key. GameKeys and
 * Modifiers reuse the Keys bit values. A KeyData value from a key event therefore splits into a
 * key code and modifier bits that compare directly against a binding's fields. GetKeybind picks a
 * binding from a list, and GetKeyDisplay builds the text shown for a binding.
 */
namespace Crossfire.Keybinding
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    using TheBlackRoom.System.Extensions;

    /// <summary>
    /// Serialized with XmlSerializer: each property becomes an attribute and, because of
    /// DefaultValue, is left out of the XML when it holds its default.
    /// </summary>
    public class KeyBind
    {
        /// <summary>
        /// The parameterless constructor lets XmlSerializer create instances; it yields an entry
        /// with no key, no modifier and an empty command.
        /// </summary>
        public KeyBind() : this(GameKeys.None, Modifiers.None, string.Empty) { }

        /// <summary>
        /// Values are stored as given with no checks, so a null Command passed here stays null even
        /// though the property initialiser is an empty string.
        /// </summary>
        public KeyBind(GameKeys Key, Modifiers Modifier, string Command, bool EditMode = false)
        {
            this.Key = Key;
            this.Modifier = Modifier;
            this.Command = Command;
            this.EditMode = EditMode;
        }

        [DefaultValue("")]
        [XmlAttribute]
        public string Command { get; set; } = string.Empty;

        [DefaultValue(GameKeys.None)]
        [XmlAttribute]
        public GameKeys Key { get; set; } = GameKeys.None;

        [DefaultValue(Modifiers.None)]
        [XmlAttribute]
        public Modifiers Modifier { get; set; } = Modifiers.None;

        [DefaultValue(false)]
        [XmlAttribute]
        public bool EditMode { get; set; } = false;

        /// <summary>
        /// Any and None both show the bare key. The key is formatted with the enum's ToString, so
        /// it prints member names such as D0 or Oemtilde rather than their Description texts, while
        /// the modifier goes through GetDescription. For Key A with Modifier Run the result is the
        /// Run description followed by " + A".
        /// </summary>
        public string GetKeyDisplay()
        {
            return this.Modifier == Modifiers.Any || this.Modifier == Modifiers.None
                ? $"{this.Key}"
                : $"{this.Modifier.GetDescription()} + {this.Key}";
        }

        /// <summary>
        /// Returns the binding for a key event's KeyData, or null when none fits. A binding whose
        /// Modifier is Any matches its key whatever modifiers are held, and it is chosen over an
        /// exact binding for the same key. Otherwise Key plus Modifier must equal KeyData exactly.
        /// When several bindings qualify, the first in Bindings order is returned.
        /// </summary>
        public static KeyBind GetKeybind(IEnumerable<KeyBind> Bindings, Keys KeyData)
        {
            // Masking with KeyCode drops the Shift, Control and Alt bits, leaving only the key
            // code.
            var key = KeyData & Keys.KeyCode;

            // Split keybinds into a Key-matched list
            var keyBinds = Bindings.Where(x => x.Key == (GameKeys)key).ToList();
            if (keyBinds.Count == 0)
            {
                return null;
            }

            // First check anymod, then exact mod check.
            var result = keyBinds.FirstOrDefault(x => x.Modifier == Modifiers.Any);
            if (result == null)
            {
                // Key codes and modifier bits occupy separate bits, so the sum equals their
                // bitwise OR. Ctrl+A arrives as Keys.A (65) plus Keys.Control (131072) = 131137,
                // which matches Key A with Modifier Run but not Modifier None or Fire, since any
                // extra or missing modifier changes the total.
                result = keyBinds.FirstOrDefault(x => ((int)x.Key) + ((int)x.Modifier) == (int)KeyData);
            }

            return result;
        }

        /// <summary>
        /// Each member carries the same value as the matching Keys member, which lets GetKeybind
        /// cast a masked key code straight to GameKeys; a key code with no member here never
        /// matches a binding. Description attributes hold display names for members whose names do
        /// not read well as they stand.
        /// </summary>
        public enum GameKeys
        {
            None = 0,

            A = (int)Keys.A,
            B = (int)Keys.B,
            C = (int)Keys.C,
            D = (int)Keys.D,
            E = (int)Keys.E,
            F = (int)Keys.F,
            G = (int)Keys.G,
            H = (int)Keys.H,
            I = (int)Keys.I,
            J = (int)Keys.J,
            K = (int)Keys.K,
            L = (int)Keys.L,
            M = (int)Keys.M,
            N = (int)Keys.N,
            O = (int)Keys.O,
            P = (int)Keys.P,
            Q = (int)Keys.Q,
            R = (int)Keys.R,
            S = (int)Keys.S,
            T = (int)Keys.T,
            U = (int)Keys.U,
            V = (int)Keys.V,
            W = (int)Keys.W,
            X = (int)Keys.X,
            Y = (int)Keys.Y,
            Z = (int)Keys.Z,

            [Description("0")]
            D0 = (int)Keys.D0,
            [Description("1")]
            D1 = (int)Keys.D1,
            [Description("2")]
            D2 = (int)Keys.D2,
            [Description("3")]
            D3 = (int)Keys.D3,
            [Description("4")]
            D4 = (int)Keys.D4,
            [Description("5")]
            D5 = (int)Keys.D5,
            [Description("6")]
            D6 = (int)Keys.D6,
            [Description("7")]
            D7 = (int)Keys.D7,
            [Description("8")]
            D8 = (int)Keys.D8,
            [Description("9")]
            D9 = (int)Keys.D9,
            Space = (int)Keys.Space,
            Escape = (int)Keys.Escape,
            [Description("~ =")]
            Oemtilde = (int)Keys.Oemtilde,
            Tab = (int)Keys.Tab,
            [Description("- _")]
            OemMinus = (int)Keys.OemMinus,
            [Description("= +")]
            Oemplus = (int)Keys.Oemplus,
            [Description("Backspace")]
            Back = (int)Keys.Back,
            [Description("[ {")]
            OemOpenBrackets = (int)Keys.OemOpenBrackets,
            [Description("] }")]
            OemCloseBrackets = (int)Keys.OemCloseBrackets,
            [Description("\\ |")]
            OemPipe = (int)Keys.OemPipe,
            [Description("; :")]
            OemSemicolon = (int)Keys.OemSemicolon,
            [Description("' \"")]
            OemQuotes = (int)Keys.OemQuotes,
            Enter = (int)Keys.Enter,
            [Description(", <")]
            Oemcomma = (int)Keys.Oemcomma,
            [Description(". >")]
            OemPeriod = (int)Keys.OemPeriod,
            [Description("/ ?")]
            OemQuestion = (int)Keys.OemQuestion,
            Up = (int)Keys.Up,
            Down = (int)Keys.Down,
            Left = (int)Keys.Left,
            Right = (int)Keys.Right,
            Insert = (int)Keys.Insert,
            Delete = (int)Keys.Delete,
            Home = (int)Keys.Home,
            End = (int)Keys.End,
            [Description("Page Up")]
            PageUp = (int)Keys.PageUp,
            [Description("Page Down")]
            PageDown = (int)Keys.PageDown,
            [Description("NumPad 0")]
            NumPad0 = (int)Keys.NumPad0,
            [Description("NumPad 1")]
            NumPad1 = (int)Keys.NumPad1,
            [Description("NumPad 2")]
            NumPad2 = (int)Keys.NumPad2,
            [Description("NumPad 3")]
            NumPad3 = (int)Keys.NumPad3,
            [Description("NumPad 4")]
            NumPad4 = (int)Keys.NumPad4,
            [Description("NumPad 5")]
            NumPad5 = (int)Keys.NumPad5,
            [Description("NumPad 6")]
            NumPad6 = (int)Keys.NumPad6,
            [Description("NumPad 7")]
            NumPad7 = (int)Keys.NumPad7,
            [Description("NumPad 8")]
            NumPad8 = (int)Keys.NumPad8,
            [Description("NumPad 9")]
            NumPad9 = (int)Keys.NumPad9,
            [Description("NumPad /")]
            Divide = (int)Keys.Divide,
            [Description("NumPad *")]
            Multiply = (int)Keys.Multiply,
            [Description("NumPad -")]
            Subtract = (int)Keys.Subtract,
            [Description("NumPad +")]
            Add = (int)Keys.Add,
            [Description("NumPad .")]
            Decimal = (int)Keys.Decimal,
            F1 = (int)Keys.F1,
            F2 = (int)Keys.F2,
            F3 = (int)Keys.F3,
            F4 = (int)Keys.F4,
            F5 = (int)Keys.F5,
            F6 = (int)Keys.F6,
            F7 = (int)Keys.F7,
            F8 = (int)Keys.F8,
            F9 = (int)Keys.F9,
            F10 = (int)Keys.F10,
            F11 = (int)Keys.F11,
            F12 = (int)Keys.F12,
            [Description("Scroll Lock")]
            Scroll = (int)Keys.Scroll,
            Pause = (int)Keys.Pause,
            Help = (int)Keys.Help,
            Clear = (int)Keys.Clear,
            Menu = (int)Keys.Menu,
            Select = (int)Keys.Select,
            Print = (int)Keys.Print,
            Execute = (int)Keys.Execute,
            Separator = (int)Keys.Separator,
            F13 = (int)Keys.F13,
            F14 = (int)Keys.F14,
            F15 = (int)Keys.F15,
            F16 = (int)Keys.F16,
            F17 = (int)Keys.F17,
            F18 = (int)Keys.F18,
            F19 = (int)Keys.F19,
            F20 = (int)Keys.F20,
            F21 = (int)Keys.F21,
            F22 = (int)Keys.F22,
            F23 = (int)Keys.F23,
            F24 = (int)Keys.F24,
            [Description("Line Feed")]
            LineFeed = (int)Keys.LineFeed,
            [Description("Browser Back")]
            BrowserBack = (int)Keys.BrowserBack,
            [Description("Browser Forward")]
            BrowserForward = (int)Keys.BrowserForward,
            [Description("Browser Refresh")]
            BrowserRefresh = (int)Keys.BrowserRefresh,
            [Description("Browser Stop")]
            BrowserStop = (int)Keys.BrowserStop,
            [Description("Browser Search")]
            BrowserSearch = (int)Keys.BrowserSearch,
            [Description("Browser Favorites")]
            BrowserFavorites = (int)Keys.BrowserFavorites,
            [Description("Browser Home")]
            BrowserHome = (int)Keys.BrowserHome,
            [Description("Volume Mute")]
            VolumeMute = (int)Keys.VolumeMute,
            [Description("Volume Down")]
            VolumeDown = (int)Keys.VolumeDown,
            [Description("Volume Up")]
            VolumeUp = (int)Keys.VolumeUp,
            [Description("Media Next Track")]
            MediaNextTrack = (int)Keys.MediaNextTrack,
            [Description("Media Previous Track")]
            MediaPreviousTrack = (int)Keys.MediaPreviousTrack,
            [Description("Media Stop")]
            MediaStop = (int)Keys.MediaStop,
            [Description("Media Play Pause")]
            MediaPlayPause = (int)Keys.MediaPlayPause,
            [Description("Launch Mail")]
            LaunchMail = (int)Keys.LaunchMail,
            [Description("Select Media")]
            SelectMedia = (int)Keys.SelectMedia,
            [Description("Launch Application 1")]
            LaunchApplication1 = (int)Keys.LaunchApplication1,
            [Description("Launch Application 2")]
            LaunchApplication2 = (int)Keys.LaunchApplication2,
            [Description("Oem Backslash")]
            OemBackslash = (int)Keys.OemBackslash,
            [Description("Oem 8")]
            Oem8 = (int)Keys.Oem8,
        }

        /// <summary>
        /// Fire and Run are the game names for Shift and Control, and each combination is a bitwise
        /// OR of those flags so it can match KeyData exactly. Any is the whole Keys.Modifiers mask;
        /// GetKeybind treats it as a wildcard and GetKeyDisplay shows it like None.
        /// </summary>
        public enum Modifiers
        {
            Any = (int)Keys.Modifiers,
            None = (int)Keys.None,
            Fire = (int)Keys.Shift,
            Run = (int)Keys.Control,
            Alt = (int)Keys.Alt,
            [Description("Fire + Run")]
            FireRun = (int)(Keys.Shift | Keys.Control),
            [Description("Alt + Run")]
            AltRun = (int)(Keys.Alt | Keys.Control),
            [Description("Alt + Fire")]
            AltFire = (int)(Keys.Alt | Keys.Shift),
            [Description("Alt + Fire + Run")]
            AltFireRun = (int)(Keys.Alt | Keys.Shift | Keys.Control),
        }
    }
}
