/*
 * Data types for keyboard bindings. ModifierBinding ties one modifier flag and a press direction
 * to a command string, stored as XML attributes. GetModifierBinding turns WinForms key data into
 * that flag and looks up the first binding that matches exactly. Bindings collects the modifier
 * bindings alongside KeyBind entries, and KeybindsChangedEventArgs carries one KeyBind.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using Common.Settings;
using Common.Drawing;
using System.Xml.Serialization;
using Crossfire.Keybinding;
using Common.WinForms;

namespace Crossfire
{
    namespace Keybinding
    {
        public class ModifierBinding
        {
            public enum KeypressTypes
            {
                Down,
                Up,
            };
            /// <summary>
            /// The flag values equal the WinForms Keys.Shift, Keys.Control and Keys.Alt bits (1
            /// &lt;&lt; 16, 17 and 18), and GetModifiers maps ShiftKey, ControlKey and Menu onto
            /// them in that order.
            /// </summary>
            public enum ModifierKeys
            {
                None = 0,
                Fire = 1 << 16,
                Run = 1 << 17,
                Alt = 1 << 18,
            };

            [System.ComponentModel.DefaultValue(KeypressTypes.Up)]
            [XmlAttribute]
            public KeypressTypes KeypressType { get; set; } = KeypressTypes.Up;
            [System.ComponentModel.DefaultValue(ModifierKeys.None)]
            [XmlAttribute]
            public ModifierKeys ModifierKey { get; set; }
            [System.ComponentModel.DefaultValue("")]
            [XmlAttribute]
            public string Command { get; set; } = string.Empty;

            /// <summary>
            /// Parameterless so XmlSerializer can create instances; the property initializers then
            /// supply Up and an empty command.
            /// </summary>
            public ModifierBinding()
            {
            }
            public ModifierBinding(ModifierKeys ModifierKey, KeypressTypes KeypressType, string Command)
            {
                this.ModifierKey = ModifierKey;
                this.KeypressType = KeypressType;
                this.Command = Command;
            }

            public static ModifierKeys GetModifiers(System.Windows.Forms.Keys KeyData)
            {
                ModifierKeys retval = ModifierKeys.None;
                // Masking with KeyCode ignores the modifier bits that are already held. For
                // example, pressing Shift gives KeyData ShiftKey|Shift, whose key code is
                // ShiftKey, so the result is Fire. Because the key code is a single value, at most
                // one of these three tests can match.
                if ((KeyData & System.Windows.Forms.Keys.KeyCode) == System.Windows.Forms.Keys.ShiftKey)
                    retval |= ModifierKeys.Fire;
                if ((KeyData & System.Windows.Forms.Keys.KeyCode) == System.Windows.Forms.Keys.ControlKey)
                    retval |= ModifierKeys.Run;
                if ((KeyData & System.Windows.Forms.Keys.KeyCode) == System.Windows.Forms.Keys.Menu)
                    retval |= ModifierKeys.Alt;
                return retval;
            }
            public static ModifierBinding GetModifierBinding(IEnumerable<ModifierBinding> Bindings, System.Windows.Forms.Keys KeyData, KeypressTypes KeypressType)
            {
                ModifierKeys Modifiers = GetModifiers(KeyData);
                // Keys that are not modifiers return null without scanning. Matching needs exact
                // equality, so a binding stored with combined flags is never returned here.
                if (Modifiers == ModifierKeys.None)
                    return null;
                else
                    return Bindings.FirstOrDefault(x => (x.ModifierKey == Modifiers) && (x.KeypressType == KeypressType));
            }
        }
        public class Bindings
        {
            /// <summary>
            /// Both lists start empty rather than null, so a new Bindings can be added to at once.
            /// </summary>
            public List<ModifierBinding> ModifierBindings { get; set; } = new List<ModifierBinding>();
            public List<KeyBind> KeyBindings { get; set; } = new List<KeyBind>();

            public Bindings()
            {
            }
        }

        public class KeybindsChangedEventArgs : EventArgs
        {
            public KeyBind KeyBind { get; set; }
        }
    }
}
