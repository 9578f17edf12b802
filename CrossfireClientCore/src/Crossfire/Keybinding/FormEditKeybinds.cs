/*
 * A dialog built entirely in code. It holds a two-column table of labels and inputs for the key,
 * modifier, command, location and edit mode, plus OK and Cancel buttons that set the DialogResult.
 * The typed properties read and write the controls directly, so a caller sets them before showing
 * the dialog and reads them back after OK. Each drop-down lists the values of its enum, shown by
 * their Description text, and the location list leaves out Default.
 */
namespace Crossfire.Keybinding
{
    using System;
    using System.Linq;
    using System.Windows.Forms;

    using TheBlackRoom.System.Extensions;

    /// <summary>
    /// Dialog to add or edit a key binding. The default location is read-only, so it is not
    /// offered.
    /// </summary>
    public class FormEditKeybinds : Form
    {
        private readonly ComboBox cbKey = CreateEnumComboBox<KeyBind.GameKeys>();
        private readonly ComboBox cbModifier = CreateEnumComboBox<KeyBind.Modifiers>();
        /// <summary>
        /// Passing Default leaves it out of the list, so SelectedIndex 0 in the constructor picks
        /// the first remaining location in the order that Enum.GetValues returns.
        /// </summary>
        private readonly ComboBox cbLocation = CreateEnumComboBox<KeybindManager.KeybindLocations>(KeybindManager.KeybindLocations.Default);
        private readonly TextBox tbCommand = new TextBox { Width = 260 };
        private readonly CheckBox cbEditMode = new CheckBox { Text = "Edit mode (put the command in the command line)", AutoSize = true };

        public FormEditKeybinds()
        {
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            layout.Controls.Add(new Label { Text = "Key", AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(cbKey);
            layout.Controls.Add(new Label { Text = "Modifier", AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(cbModifier);
            layout.Controls.Add(new Label { Text = "Command", AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(tbCommand);
            layout.Controls.Add(new Label { Text = "Location", AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(cbLocation);
            // An empty label fills the first column, so the check box lands in the input column.
            // Without it, the check box would shift into the label column.
            layout.Controls.Add(new Label());
            layout.Controls.Add(cbEditMode);

            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            // With right-to-left flow the first control added sits rightmost, so Cancel ends up to
            // the right of OK.
            buttons.Controls.AddRange(new Control[] { btnCancel, btnOK });

            Text = "Edit Keybinding";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.Add(layout);
            Controls.Add(buttons);

            // Gives the key and modifier drop-downs a starting selection through the setters. The
            // getters cast SelectedItem, which is null while nothing is selected.
            Key = KeyBind.GameKeys.None;
            Modifier = KeyBind.Modifiers.None;
            cbLocation.SelectedIndex = 0;
        }

        public KeyBind.GameKeys Key
        {
            // SelectedItem holds the boxed enum value that CreateEnumComboBox added, so the cast
            // gives it back unchanged.
            get { return (KeyBind.GameKeys)cbKey.SelectedItem; }
            set { cbKey.SelectedItem = value; }
        }

        public KeyBind.Modifiers Modifier
        {
            get { return (KeyBind.Modifiers)cbModifier.SelectedItem; }
            set { cbModifier.SelectedItem = value; }
        }

        public bool EditMode
        {
            get { return cbEditMode.Checked; }
            set { cbEditMode.Checked = value; }
        }

        public string Command
        {
            get { return tbCommand.Text; }
            set { tbCommand.Text = value; }
        }

        public KeybindManager.KeybindLocations BindLocation
        {
            get { return (KeybindManager.KeybindLocations)cbLocation.SelectedItem; }
            set { cbLocation.SelectedItem = value; }
        }

        /// <summary>
        /// Builds a drop-down list of every value of T except those in leaveOut. The Format handler
        /// shows each item by its description, but the items stay enum values, so SelectedItem can
        /// be cast back to T.
        /// </summary>
        private static ComboBox CreateEnumComboBox<T>(params T[] leaveOut) where T : Enum
        {
            var comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 260 };
            comboBox.Format += (s, e) => e.Value = ((Enum)e.ListItem).GetDescription();
            // Enum.GetValues yields boxed values. They are cast to object for AddRange and back to
            // T for the Contains check against leaveOut.
            comboBox.Items.AddRange(Enum.GetValues(typeof(T)).Cast<object>().Where(x => !leaveOut.Contains((T)x)).ToArray());
            return comboBox;
        }
    }
}
