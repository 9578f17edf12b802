/*
 * Holds the settings that decide how tall inventory rows are and what text each row shows, as
 * properties for a property grid. Every setter goes through UpdateSetting, and each DefaultValue
 * attribute repeats its field's initialiser. Row height, weight and flags sit in the "Item
 * Display" category (order 3); the four format strings sit in "Custom Item Display" (order 4), so
 * they are listed after it.
 */
using Common.Settings;
using Crossfire;
using System;
using System.ComponentModel;
using TheBlackRoom.WinForms.Helpers;
using Common.WinForms;
using Crossfire.Properties;

namespace Crossfire.GamePanels.InventoryPanel
{
    /// <summary>
    /// Settings page for how item rows are sized and labelled.
    /// </summary>
    [DefaultProperty("DisplaySize")]
    public class GameSettingsInventoryItems : SettingsPage
    {
        /// <summary>
        /// Default row height; the DefaultValue on DisplaySize names the same _32 member and must
        /// stay in step with this initialiser.
        /// </summary>
        private GameSettings.RowDisplayHeights _DisplaySize = GameSettings.RowDisplayHeights._32;
        private Boolean _DisplayWeight = true;
        private Boolean _DisplayFlags = true;
        /// <summary>
        /// An empty format string is the default for all four formats below; what empty produces is
        /// decided where they are read.
        /// </summary>
        private String _ItemNameFormat = "";
        private String _ItemPluralFormat = "";
        private String _WeightFormat = "";
        private String _FlagsFormat = "";

        /// <summary>
        /// Uses the same group name as GameSettingsInventoryDisplay, so both pages are filed under
        /// one "Inventory Panel" group.
        /// </summary>
        public override String SettingsDefaultGroupName { get { return "Inventory Panel"; } }

        /// <summary>
        /// Tells this page apart from the "General" page within that shared group.
        /// </summary>
        public override String SettingsDefaultDisplayName { get { return "Item Display"; } }

        /// <summary>
        /// DisplaySize is edited through EnumDescriptionConverter, and its default is the same _32
        /// member as the field initialiser.
        /// </summary>
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [DefaultValue(GameSettings.RowDisplayHeights._32)]
        [SortedCategory("Item Display", 3), DisplayName("Item Display Size")]
        [Description("Size of inventory item rows and images")]
        public GameSettings.RowDisplayHeights DisplaySize { get { return _DisplaySize; } set { UpdateSetting(ref _DisplaySize, value); } }

        /// <summary>
        /// Defaults to true, matching the _DisplayWeight initialiser.
        /// </summary>
        [DefaultValue(true)]
        [SortedCategory("Item Display", 3), DisplayName("Display Item Weight")]
        [Description("Display item weight under or beside item name")]
        public Boolean DisplayWeight { get { return _DisplayWeight; } set { UpdateSetting(ref _DisplayWeight, value); } }

        /// <summary>
        /// Defaults to true, matching the _DisplayFlags initialiser.
        /// </summary>
        [DefaultValue(true)]
        [SortedCategory("Item Display", 3), DisplayName("Display Item Flags")]
        [Description("Display item flags under item name (Locked, Applied, etc...")]
        public Boolean DisplayFlags { get { return _DisplayFlags; } set { UpdateSetting(ref _DisplayFlags, value); } }

        /// <summary>
        /// The {n} placeholders follow String.Format numbering, so an index above 12 or an
        /// unbalanced brace in a user value would fail when formatted.
        /// </summary>
        [DefaultValue("")]
        [SortedCategory("Custom Item Display", 4), DisplayName("Item Name Format")]
        [Description("Text Format of Item Name {0}=Name {1}=PluralName {2}=NumberOf {3}=NumberOfInWords {4}=NumberOfWithout1 {5}=NumberOfInWordsWithout1 {6}=Weight {7}=TotalWeight {8}=Tag {9}=Location {10}=Flags {11}=FlagsNoPick {12}=ClientType")]
        public String ItemNameFormat { get { return _ItemNameFormat; } set { UpdateSetting(ref _ItemNameFormat, value); } }

        /// <summary>
        /// Takes the same placeholder list, {0} to {12}, as ItemNameFormat; where this format is
        /// used instead of the name format is decided where it is read.
        /// </summary>
        [DefaultValue("")]
        [SortedCategory("Custom Item Display", 4), DisplayName("Plural Name Format")]
        [Description("Text Format of Item Name {0}=Name {1}=PluralName {2}=NumberOf {3}=NumberOfInWords {4}=NumberOfWithout1 {5}=NumberOfInWordsWithout1 {6}=Weight {7}=TotalWeight {8}=Tag {9}=Location {10}=Flags {11}=FlagsNoPick {12}=ClientType")]
        public String ItemPluralFormat { get { return _ItemPluralFormat; } set { UpdateSetting(ref _ItemPluralFormat, value); } }

        /// <summary>
        /// Weight text may use any placeholder in the list, not only {6} and {7}, so it can include
        /// the name or flags as well.
        /// </summary>
        [DefaultValue("")]
        [SortedCategory("Custom Item Display", 4), DisplayName("Weight Format")]
        [Description("Text Format of Weight {0}=Name {1}=PluralName {2}=NumberOf {3}=NumberOfInWords {4}=NumberOfWithout1 {5}=NumberOfInWordsWithout1 {6}=Weight {7}=TotalWeight {8}=Tag {9}=Location {10}=Flags {11}=FlagsNoPick {12}=ClientType")]
        public String WeightFormat { get { return _WeightFormat; } set { UpdateSetting(ref _WeightFormat, value); } }

        /// <summary>
        /// Same placeholder list again; {10} and {11} are the two flag forms it offers.
        /// </summary>
        [DefaultValue("")]
        [SortedCategory("Custom Item Display", 4), DisplayName("Flags Format")]
        [Description("Text Format of Flags {0}=Name {1}=PluralName {2}=NumberOf {3}=NumberOfInWords {4}=NumberOfWithout1 {5}=NumberOfInWordsWithout1 {6}=Weight {7}=TotalWeight {8}=Tag {9}=Location {10}=Flags {11}=FlagsNoPick {12}=ClientType")]
        public String FlagsFormat { get { return _FlagsFormat; } set { UpdateSetting(ref _FlagsFormat, value); } }
    }
}
