/*
 * Exposes one Show/Hide setting for each server message category as a property on a settings page,
 * so a property grid can list them all under a single "Message Filters" category. None of the
 * properties keeps its own field. Each getter asks the base class for the filter stored under its
 * MsgTypes value. Each setter hands the new value, the same MsgTypes key and its own property name
 * back to the base. All per-category state therefore lives in GameSettingsMessageFilterBase, and
 * this class only maps property names to message types.
 */
using System;
using System.ComponentModel;
using CrossfireCore.ServerConfig.NewClient;

namespace Crossfire.GamePanels.MessagePanel
{
    /// <summary>
    /// The settings page for message filtering.
    /// </summary>
    [DefaultProperty(nameof(MessageTypeBook))]
    public class GameSettingsMessageFilter : GameSettingsMessageFilterBase
    {
        /// <summary>
        /// This is the page name; where each setting appears on the page comes from the attributes
        /// on each property below.
        /// </summary>
        public override string SettingsDefaultDisplayName => "Message Filters";
        /// <summary>
        /// Show matches the [DefaultValue(FilterType.Show)] declared on every property here; if one
        /// changes without the other, the property grid's Reset and bold-for-changed display and
        /// XmlSerializer's omit-if-default rule would disagree with this value.
        /// </summary>
        protected override FilterType DefaultFilterType => FilterType.Show;

        #region Server message types

        /// <summary>
        /// DefaultValue lets the property grid offer Reset and show non-default values in bold, and
        /// lets XmlSerializer skip writing a value equal to it. SortedCategory here and
        /// SortedCategoryAttribute on the other properties name the same attribute, since C# lets
        /// the Attribute suffix be dropped.
        /// </summary>
        [DefaultValue(FilterType.Show)]
        [SortedCategory("Message Filters", 2)]
        [DisplayName("Books")]
        [Description("Shows or hides book related messages from the message panel")]
        public FilterType MessageTypeBook
        {
            // Reads through the base class keyed by MsgTypes.Book; the property holds no value
            // itself, so the getter reflects whatever the base currently stores.
            get => GetFilterType(MsgTypes.Book);
            // nameof keeps the passed name in step if the property is renamed; the MsgTypes key
            // must be the same one the getter uses, or a set would not show up on the next get.
            set => UpdateFilterType(MsgTypes.Book, value, nameof(MessageTypeBook));
        }

        /// <summary>
        /// Each block below follows the Book pattern: the same DefaultValue and category, a label
        /// for the grid, and a getter/setter pair sharing one MsgTypes key.
        /// </summary>
        [DefaultValue(FilterType.Show)]
        [SortedCategoryAttribute("Message Filters", 2)]
        [DisplayName("Cards")]
        [Description("Shows or hides card related messages from the message panel")]
        public FilterType MessageTypeCard
        {
            get => GetFilterType(MsgTypes.Card);
            set => UpdateFilterType(MsgTypes.Card, value, nameof(MessageTypeCard));
        }

        [DefaultValue(FilterType.Show)]
        [SortedCategoryAttribute("Message Filters", 2)]
        [DisplayName("Paper")]
        [Description("Shows or hides paper related messages from the message panel")]
        public FilterType MessageTypePaper
        {
            get => GetFilterType(MsgTypes.Paper);
            set => UpdateFilterType(MsgTypes.Paper, value, nameof(MessageTypePaper));
        }

        /// <summary>
        /// A single MsgTypes.Sign key covers both signs and magic mouths, so one setting hides or
        /// shows both.
        /// </summary>
        [DefaultValue(FilterType.Show)]
        [SortedCategoryAttribute("Message Filters", 2)]
        [DisplayName("Signs / Magic Mouths")]
        [Description("Shows or hides signs and magic mouth messages from the message panel")]
        public FilterType MessageTypeSign
        {
            get => GetFilterType(MsgTypes.Sign);
            set => UpdateFilterType(MsgTypes.Sign, value, nameof(MessageTypeSign));
        }

        [DefaultValue(FilterType.Show)]
        [SortedCategoryAttribute("Message Filters", 2)]
        [DisplayName("Monuments")]
        [Description("Shows or hides monument messages from the message panel")]
        public FilterType MessageTypeMonument
        {
            get => GetFilterType(MsgTypes.Monument);
            set => UpdateFilterType(MsgTypes.Monument, value, nameof(MessageTypeMonument));
        }

        /// <summary>
        /// Altar, NPC and magic ear messages all fall under MsgTypes.Dialog here, so this page
        /// cannot filter them separately.
        /// </summary>
        [DefaultValue(FilterType.Show)]
        [SortedCategoryAttribute("Message Filters", 2)]
        [DisplayName("Dialogs (Altar/NPC/Magic Ear)")]
        [Description("Shows or hides dialog messages from the message panel")]
        public FilterType MessageTypeDialog
        {
            get => GetFilterType(MsgTypes.Dialog);
            set => UpdateFilterType(MsgTypes.Dialog, value, nameof(MessageTypeDialog));
        }

        /// <summary>
        /// The property name keeps MOTD as spelled in MsgTypes, while the label shows the full
        /// phrase in the grid.
        /// </summary>
        [DefaultValue(FilterType.Show)]
        [SortedCategoryAttribute("Message Filters", 2)]
        [DisplayName("Message of the Day")]
        [Description("Shows or hides messages of the day from the message panel")]
        public FilterType MessageTypeMOTD
        {
            get => GetFilterType(MsgTypes.MOTD);
            set => UpdateFilterType(MsgTypes.MOTD, value, nameof(MessageTypeMOTD));
        }

        [DefaultValue(FilterType.Show)]
        [SortedCategoryAttribute("Message Filters", 2)]
        [DisplayName("Administrative")]
        [Description("Shows or hides administrative messages from the message panel")]
        public FilterType MessageTypeAdmin
        {
            get => GetFilterType(MsgTypes.Admin);
            set => UpdateFilterType(MsgTypes.Admin, value, nameof(MessageTypeAdmin));
        }

        [DefaultValue(FilterType.Show)]
        [SortedCategoryAttribute("Message Filters", 2)]
        [DisplayName("Shops")]
        [Description("Shows or hides shop messages from the message panel")]
        public FilterType MessageTypeShop
        {
            get => GetFilterType(MsgTypes.Shop);
            set => UpdateFilterType(MsgTypes.Shop, value, nameof(MessageTypeShop));
        }

        [DefaultValue(FilterType.Show)]
        [SortedCategoryAttribute("Message Filters", 2)]
        [DisplayName("Command Responses")]
        [Description("Shows or hides command responses from the message panel")]
        public FilterType MessageTypeCommand
        {
            get => GetFilterType(MsgTypes.Command);
            set => UpdateFilterType(MsgTypes.Command, value, nameof(MessageTypeCommand));
        }

        [DefaultValue(FilterType.Show)]
        [SortedCategoryAttribute("Message Filters", 2)]
        [DisplayName("Attribute Notifications")]
        [Description("Shows or hides attribute related messages from the message panel")]
        public FilterType MessageTypeAttribute
        {
            get => GetFilterType(MsgTypes.Attribute);
            set => UpdateFilterType(MsgTypes.Attribute, value, nameof(MessageTypeAttribute));
        }

        [DefaultValue(FilterType.Show)]
        [SortedCategoryAttribute("Message Filters", 2)]
        [DisplayName("Skill Notifications")]
        [Description("Shows or hides skill related messages from the message panel")]
        public FilterType MessageTypeSkill
        {
            get => GetFilterType(MsgTypes.Skill);
            set => UpdateFilterType(MsgTypes.Skill, value, nameof(MessageTypeSkill));
        }

        [DefaultValue(FilterType.Show)]
        [SortedCategoryAttribute("Message Filters", 2)]
        [DisplayName("Apply Results")]
        [Description("Shows or hides apply result messages from the message panel")]
        public FilterType MessageTypeApply
        {
            get => GetFilterType(MsgTypes.Apply);
            set => UpdateFilterType(MsgTypes.Apply, value, nameof(MessageTypeApply));
        }

        [DefaultValue(FilterType.Show)]
        [SortedCategoryAttribute("Message Filters", 2)]
        [DisplayName("Attack Results")]
        [Description("Shows or hides attack result messages from the message panel")]
        public FilterType MessageTypeAttack
        {
            get => GetFilterType(MsgTypes.Attack);
            set => UpdateFilterType(MsgTypes.Attack, value, nameof(MessageTypeAttack));
        }

        [DefaultValue(FilterType.Show)]
        [SortedCategoryAttribute("Message Filters", 2)]
        [DisplayName("Player Communication")]
        [Description("Shows or hides player communication from the message panel")]
        public FilterType MessageTypeCommunication
        {
            get => GetFilterType(MsgTypes.Communication);
            set => UpdateFilterType(MsgTypes.Communication, value, nameof(MessageTypeCommunication));
        }

        [DefaultValue(FilterType.Show)]
        [SortedCategoryAttribute("Message Filters", 2)]
        [DisplayName("Spell Results")]
        [Description("Shows or hides spell result messages from the message panel")]
        public FilterType MessageTypeSpell
        {
            get => GetFilterType(MsgTypes.Spell);
            set => UpdateFilterType(MsgTypes.Spell, value, nameof(MessageTypeSpell));
        }

        [DefaultValue(FilterType.Show)]
        [SortedCategoryAttribute("Message Filters", 2)]
        [DisplayName("Item Information")]
        [Description("Shows or hides item information messages from the message panel")]
        public FilterType MessageTypeItem
        {
            get => GetFilterType(MsgTypes.Item);
            set => UpdateFilterType(MsgTypes.Item, value, nameof(MessageTypeItem));
        }

        [DefaultValue(FilterType.Show)]
        [SortedCategoryAttribute("Message Filters", 2)]
        [DisplayName("Miscellaneous")]
        [Description("Shows or hides miscellaneous messages from the message panel")]
        public FilterType MessageTypeMisc
        {
            get => GetFilterType(MsgTypes.Misc);
            set => UpdateFilterType(MsgTypes.Misc, value, nameof(MessageTypeMisc));
        }

        [DefaultValue(FilterType.Show)]
        [SortedCategoryAttribute("Message Filters", 2)]
        [DisplayName("Victim Notifications")]
        [Description("Shows or hides victim notifications from the message panel")]
        public FilterType MessageTypeVictim
        {
            get => GetFilterType(MsgTypes.Victim);
            set => UpdateFilterType(MsgTypes.Victim, value, nameof(MessageTypeVictim));
        }

        /// <summary>
        /// MsgTypes.Client goes through the same base lookup as the server message types, even
        /// though its label describes client generated messages.
        /// </summary>
        [DefaultValue(FilterType.Show)]
        [SortedCategoryAttribute("Message Filters", 2)]
        [DisplayName("Client Messages")]
        [Description("Shows or hides client generated messages from the message panel")]
        public FilterType MessageTypeClient
        {
            get => GetFilterType(MsgTypes.Client);
            // Adding a message category means adding a block like this with a new MsgTypes key; no
            // other member of this class needs to change.
            set => UpdateFilterType(MsgTypes.Client, value, nameof(MessageTypeClient));
        }

        #endregion
    }
}
