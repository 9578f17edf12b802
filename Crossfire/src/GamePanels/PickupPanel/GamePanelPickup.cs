/*
 * Keeps the game's auto-pickup setting as one 32-bit flag mask and mirrors it in the panel's check
 * boxes and ratio radio buttons. When the server reports a pickup value, the handler stores it,
 * sets each mapped control to match while sending is suppressed, and logs any bits the enum does
 * not name. When the user changes a control, the matching handler edits the mask and sends the
 * whole number back through the user command manager. The constructor's two dictionaries tie each
 * control to its flag, and the handlers look the sender up in them. Labels and the action menu let
 * the user drag pickup commands onto quick keys or bind the current value.
 */
using CrossfireClientCore.QuickKeys;
using CrossfireCore.ServerInterface;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TheBlackRoom.WinForms.Extensions;

namespace Crossfire.GamePanels.PickupPanel
{
    [Export(typeof(GamePanelBase))]
    public partial class GamePanelPickup : GamePanel
    {
        /// <summary>
        /// Mostly one bit per item kind, but Cursed and Debug share the same bit, and the ratio
        /// entries are small numbers packed into the low four bits rather than separate bits.
        /// </summary>
        [Flags]
        public enum PickupFlags : uint
        {
            Nothing = 0x00,
            Debug = 0x10000000,
            Inhibit = 0x20000000,  // Temporarily inhibit the Pickup mode
            Stop = 0x40000000,     // Stop before picking up
            NewMode = 0x80000000,

            /// <summary>
            /// The ratio is stored as a number from 1 to 10 (0 meaning off), so Ratio15 (0x03) has
            /// the same bits as Ratio5 plus Ratio10; ratio choices must be compared after masking,
            /// never with HasFlag.
            /// </summary>
            RatioMask = 0x0f,  //Pickup Ratio bits

            Ratio5 = 0x01, //server "ratio"
            Ratio10 = 0x02,
            Ratio15 = 0x03,
            Ratio20 = 0x04,
            Ratio25 = 0x05,
            Ratio30 = 0x06,
            Ratio35 = 0x07,
            Ratio40 = 0x08,
            Ratio45 = 0x09,
            Ratio50 = 0x0A,
            Food = 0x10,
            Drink = 0x20,
            Valuables = 0x40,
            Bow = 0x80,
            Arrow = 0x100,
            Helmet = 0x200,
            Shield = 0x400,
            Armour = 0x800,
            Boots = 0x1000,
            Gloves = 0x2000,
            Cloaks = 0x4000,
            Keys = 0x8000,
            MissileWeapons = 0x10000,
            MeleeWeapons = 0x20000,
            Magical = 0x40000,
            Potion = 0x80000,
            Spellbook = 0x100000,
            Skillscroll = 0x200000,
            Readables = 0x400000,
            MagicDevice = 0x800000,
            NotCursed = 0x1000000,
            Jewels = 0x2000000,
            Flesh = 0x4000000,
            Container = 0x8000000,
            Cursed = 0x10000000,
        }

        /// <summary>
        /// Written only through PickupValue so the drag label always shows the stored number.
        /// </summary>
        private PickupFlags _PickupValue;

        /// <summary>
        /// True while code sets controls from stored state, so their CheckedChanged handlers return
        /// instead of sending the value straight back to the server.
        /// </summary>
        private bool inhibitSendFlags;
        /// <summary>
        /// The "don't pick up" box is deliberately absent; it has its own handler and is never set
        /// from a single flag.
        /// </summary>
        private Dictionary<CheckBox, PickupFlags> CheckBoxes;
        private Dictionary<RadioButton, PickupFlags> RadioButtons;

        public GamePanelPickup()
        {
            InitializeComponent();

            // Each game instance attached to the panel gets its pickup event hooked, and it is
            // unhooked again when removed.
            this.GameInstanceChanged += GamePanel_GameInstanceChanged;

            CheckBoxes = new Dictionary<CheckBox, PickupFlags>
            {
                { chkInhibit, PickupFlags.Inhibit },
                { chkStop, PickupFlags.Stop },
                { chkFood, PickupFlags.Food },
                { chkDrink, PickupFlags.Drink },
                { chkValuables, PickupFlags.Valuables },
                { chkBow, PickupFlags.Bow },
                { chkArrow, PickupFlags.Arrow },
                { chkHelmet, PickupFlags.Helmet },
                { chkShield, PickupFlags.Shield },
                { chkArmour, PickupFlags.Armour },
                { chkBoots, PickupFlags.Boots },
                { chkGloves, PickupFlags.Gloves },
                { chkCloaks, PickupFlags.Cloaks },
                { chkKeys, PickupFlags.Keys },
                { chkMissileWeapons, PickupFlags.MissileWeapons },
                { chkMeleeWeapons, PickupFlags.MeleeWeapons },
                { chkMagical, PickupFlags.Magical },
                { chkPotion, PickupFlags.Potion },
                { chkSpellbook, PickupFlags.Spellbook },
                { chkSkillscroll, PickupFlags.Skillscroll },
                { chkReadables, PickupFlags.Readables },
                { chkMagicDevice, PickupFlags.MagicDevice },
                { chkNotCursed, PickupFlags.NotCursed },
                { chkJewels, PickupFlags.Jewels },
                { chkFlesh, PickupFlags.Flesh },
                { chkContainer, PickupFlags.Container },
                { chkCursed, PickupFlags.Cursed },
            };

            RadioButtons = new Dictionary<RadioButton, PickupFlags>
            {
                { rbRatioOff, PickupFlags.Nothing },
                { rbRatio5, PickupFlags.Ratio5 },
                { rbRatio10, PickupFlags.Ratio10 },
                { rbRatio15, PickupFlags.Ratio15 },
                { rbRatio20, PickupFlags.Ratio20 },
                { rbRatio25, PickupFlags.Ratio25 },
                { rbRatio30, PickupFlags.Ratio30 },
                { rbRatio35, PickupFlags.Ratio35 },
                { rbRatio40, PickupFlags.Ratio40 },
                { rbRatio45, PickupFlags.Ratio45 },
                { rbRatio50, PickupFlags.Ratio50 },
            };
        }

        private void GamePanel_GameInstanceChanged(object sender, InstanceChangedEventArgs<GameInstance> e)
        {
            switch (e.Type)
            {
                case ChangeTypes.Adding:
                    e.Instance.ServerToClient.Pickup += ServerToClient_Pickup;
                    break;
                case ChangeTypes.Removing:
                    e.Instance.ServerToClient.Pickup -= ServerToClient_Pickup;
                    break;
                default:
                    break;
            }
        }

        public override Image ToolMenuImage => Properties.Resources.ColumnOption_16x;

        public override ToolStripItemDisplayStyle ToolBarDisplayStyle => ToolStripItemDisplayStyle.ImageAndText;

        protected override ToolbarSettingsPage CustomToolbarSettingsPage => null;    // No options

        /// <summary>
        /// The setter also writes the number as decimal text into the label's Tag, which the drag
        /// handler turns into a "pickup &lt;number&gt;" command; for example Food, Drink and
        /// NewMode give 0x80000030, shown as "Pickup 2147483696".
        /// </summary>
        private PickupFlags PickupValue
        {
            get { return _PickupValue; }
            set
            {
                _PickupValue = value;
                lblPickupValue.UIThread(() =>
                                {
                                    lblPickupValue.Text = string.Format("Pickup {0}", (uint)_PickupValue);
                                    lblPickupValue.Tag = string.Format("{0}", (uint)_PickupValue);
                                });
            }
        }

        /// <summary>
        /// Resets the mask to zero and unchecks every control, including the "don't pick up" box,
        /// without sending anything.
        /// </summary>
        protected override void ClearGamePanel(ClearTypeFlags ClearTypes)
        {
            this.PickupValue = PickupFlags.Nothing;
            this.inhibitSendFlags = true;
            chkNothing.UIThread(delegate
            {
                chkNothing.Checked = false;

                RadioButtons.Keys.ToList().ForEach(x => x.Checked = false);
                CheckBoxes.Keys.ToList().ForEach(x => x.Checked = false);
            });
            this.inhibitSendFlags = false;
        }

        private void ServerToClient_Pickup(object sender, MessageHandler.PickupEventArgs e)
        {
            this.PickupValue = (PickupFlags)e.Flags;
            this.inhibitSendFlags = true;

            // A zero value means no pickup at all, so only the "don't pick up" box is checked.
            if (this.PickupValue == 0)
            {
                chkNothing.UIThread(delegate
                {
                    chkNothing.Checked = true;
                    RadioButtons.Keys.ToList().ForEach(x => x.Checked = false);
                    CheckBoxes.Keys.ToList().ForEach(x => x.Checked = false);
                });
            }
            else
            {
                chkNothing.UIThread(delegate
                {
                    chkNothing.Checked = false;
                });

                foreach (KeyValuePair<CheckBox, PickupFlags> kv in CheckBoxes)
                {
                    kv.Key.UIThread(delegate
                    {
                        kv.Key.Checked = this.PickupValue.HasFlag(kv.Value);
                    });
                }

                // Exactly one radio button matches the masked ratio when it is 0 to 10, with 0
                // selecting Off; a masked value of 11 to 15 leaves none checked.
                foreach (KeyValuePair<RadioButton, PickupFlags> kv in RadioButtons)
                {
                    kv.Key.UIThread(delegate
                    {
                        kv.Key.Checked = (this.PickupValue & PickupFlags.RatioMask) == kv.Value;
                    });
                }

                // Warn of unknown flags
                var pickupUnknownValue = this.PickupValue;
                // Clears every bit covered by some enum value; the Nothing and ratio entries clear
                // the low four bits, so only bits no name covers remain to be logged.
                foreach (PickupFlags flag in System.Enum.GetValues(typeof(PickupFlags)))
                {
                    if (pickupUnknownValue.HasFlag(flag))
                    {
                        pickupUnknownValue &= ~flag;
                    }
                }
                if (pickupUnknownValue != 0)
                {
                    GameInstance.Logger.Warning("Pickup: unknown flags {0:X}", pickupUnknownValue);
                }
            }
            this.inhibitSendFlags = false;
        }

        private void chkNothing_CheckedChanged(object sender, EventArgs e)
        {
            if (inhibitSendFlags) return;

            // The box cannot be unchecked by the user: setting it back to checked raises this
            // handler again, which then sends zero, so clicking it in either state ends with
            // pickup off.
            if (!chkNothing.Checked)
            {
                chkNothing.Checked = true;
                return;
            }

            this.PickupValue = PickupFlags.Nothing;
            _ = this.gameInstance.UserCommandManager.SendPickup((uint)this.PickupValue);
        }

        /// <summary>
        /// Handles every mapped check box; the sender's flag comes from the CheckBoxes map.
        /// </summary>
        private void Chkbox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.inhibitSendFlags) return;

            var cBox = sender as CheckBox;
            var flag = this.CheckBoxes[cBox];

            if (cBox.Checked)
            {
                // Turning any item on also sets NewMode, which stays set while other flags remain.
                this.PickupValue |= flag | PickupFlags.NewMode;
            }
            else
            {
                this.PickupValue &= ~(flag);
            }
            // When clearing the last item leaves only NewMode (for example Food alone, 0x80000010,
            // with Food unchecked becomes 0x80000000), zero is sent instead.
            if (this.PickupValue == PickupFlags.NewMode)
            {
                this.PickupValue = PickupFlags.Nothing;
            }
            _ = this.gameInstance.UserCommandManager.SendPickup((uint)this.PickupValue);
        }

        private void rbRatio_CheckedChanged(object sender, EventArgs e)
        {
            if (this.inhibitSendFlags) return;

            var rBtn = sender as RadioButton;
            // Changing the selection raises this for both the old and the new button; the one
            // being unchecked is ignored so only one value is sent.
            if (!rBtn.Checked) return;

            var flag = RadioButtons[rBtn];

            // Every bit above the low four is listed here, so this clears just the ratio field
            // before the new ratio is put in; Cursed's bit survives because Debug shares it.
            this.PickupValue &= (PickupFlags.Debug | PickupFlags.Inhibit | PickupFlags.Stop | PickupFlags.NewMode | PickupFlags.Food | PickupFlags.Drink |
                PickupFlags.Valuables | PickupFlags.Bow | PickupFlags.Arrow | PickupFlags.Helmet | PickupFlags.Shield | PickupFlags.Armour |
                PickupFlags.Boots | PickupFlags.Gloves | PickupFlags.Cloaks | PickupFlags.Keys | PickupFlags.MissileWeapons |
                PickupFlags.MeleeWeapons | PickupFlags.Magical | PickupFlags.Potion | PickupFlags.Spellbook | PickupFlags.Skillscroll |
                PickupFlags.Readables | PickupFlags.MagicDevice | PickupFlags.NotCursed | PickupFlags.Jewels | PickupFlags.Flesh |
                PickupFlags.Container);

            if (rBtn.Checked)
            {
                this.PickupValue |= flag | PickupFlags.NewMode;
            }
            // Choosing Off with no other options set sends zero rather than a bare NewMode.
            if (this.PickupValue == PickupFlags.NewMode)
            {
                this.PickupValue = PickupFlags.Nothing;
            }
            _ = this.gameInstance.UserCommandManager.SendPickup((uint)this.PickupValue);
        }

        private void bindPickupOptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Asks the server to bind a key to the current mask as one decimal number.
            _ = gameInstance.UserCommandManager.SendUserCommand("bind pickup {0}", (uint)PickupValue);
        }

        private void bindToggleInhibitPickupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _ = gameInstance.UserCommandManager.SendUserCommand("bind pickup !inhibit");
        }

        /// <summary>
        /// Drags one quick key that sets the whole mask to the number held in the label's Tag.
        /// </summary>
        private void ctrlDragDropSet_MouseDown(object sender, MouseEventArgs e)
        {
            var ctrl = sender as Control;
            if (ctrl != null)
            {
                string pickupValue = ctrl.Tag as string;
                if (pickupValue != null)
                {
                    string title = ctrl.Text;
                    var quickKeyParams = new QuickKeyParams
                    {
                        Title = title,
                        Command = $"pickup {pickupValue}",
                    };
                    _ = ctrl.DoDragDrop(quickKeyParams, DragDropEffects.Link);
                }
            }
        }

        /// <summary>
        /// Drags three quick keys for the flag named in the Tag, using the "+", "-" and "!"
        /// prefixes to set, clear or toggle it on the server.
        /// </summary>
        private void ctrlDragDropChoice_MouseDown(object sender, MouseEventArgs e)
        {
            var ctrl = sender as Control;
            if (ctrl != null)
            {
                string pickupValue = ctrl.Tag as string;
                if (pickupValue != null)
                {
                    string titlePre = "Pickup ";
                    string titlePreNot = "Don't Pickup ";
                    string titlePreToggle = "Toggle Pickup ";
                    string title = ctrl.Text;
                    // The inhibit label's own text already says "Inhibit Pickup", so its titles
                    // come out as "Inhibit Pickup", "Unset Inhibit Pickup" and "Toggle Inhibit
                    // Pickup".
                    if (ctrl == lblInhibitPickup)
                    {
                        titlePre = "";
                        titlePreNot = "Unset ";
                        titlePreToggle = "Toggle ";
                    }
                    var quickKeyParams = new List<QuickKeyParams>
                    {
                        new QuickKeyParams{Title = titlePre + title, Command = $"pickup +{pickupValue}"},
                        new QuickKeyParams{Title = titlePreNot + title, Command = $"pickup -{pickupValue}"},
                        new QuickKeyParams{Title = titlePreToggle + title, Command = $"pickup !{pickupValue}"},
                    };
                    _ = ctrl.DoDragDrop(quickKeyParams.ToArray(), DragDropEffects.Link);
                }
            }
        }
    }
}
