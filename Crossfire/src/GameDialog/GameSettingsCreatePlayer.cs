/*
 * Holds three character-creation presets as settings, each one comma-separated string that the
 * property grid edits with a comma-delimited editor. Every setter goes through the base page's
 * UpdateSetting. The page also supplies the group and display names under which it appears among
 * the settings pages.
 */
using System.ComponentModel;
using System.Drawing.Design;
using Common.Settings;
using Common.WinForms;
using Common.WinForms.Editors;

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member 

namespace Crossfire.GameDialog
{
	[DefaultProperty("CharacterPreset1")]
	public class GameSettingsCreatePlayer : SettingsPage
	{
		public const string ID = "createplayer";
		/// <summary>
		/// Fields follow the order given in the Description attribute, and empty fields stay blank.
		/// Here that gives title Melee, no name, race Human, no race choice, class Warrior, no
		/// class choice or start, then the seven scores from str 18 to pow 6.
		/// </summary>
		private string _CharacterPreset1 = "Melee,,Human,,Warrior,,,18,17,15,11,8,9,6";
		private string _CharacterPreset2 = "Ranged,,Fenx,,Ranger,,,15,18,15,11,8,9,8";
		private string _CharacterPreset3 = "Spell Caster,,Elf,,Evoker,,,12,12,13,7,7,18,15";

		/// <summary>
		/// DefaultValue repeats the field initializer. The property grid compares against it to
		/// decide whether the value has changed and can be reset, so the two must stay equal.
		/// </summary>
		[DefaultValue("Melee,,Human,,Warrior,,,18,17,15,11,8,9,6")]
		[SortedCategory("Character Presets", 3)]
		[DisplayName("Preset 1")]
		[Description("Preset Character Format: [title],[name],[race],[racechoice],[class],[classchoice],[start],[str],[dex],[con],[wis],[cha],[int],[pow]")]
		[Editor(typeof(CommaDelimitedStringEditor), typeof(UITypeEditor))]
		public string CharacterPreset1
			{
			get => _CharacterPreset1;
			set => base.UpdateSetting(ref _CharacterPreset1, value);
			}

		[DefaultValue("Ranged,,Fenx,,Ranger,,,15,18,15,11,8,9,8")]
		[SortedCategory("Character Presets", 3)]
		[DisplayName("Preset 2")]
		[Description("Preset Character Format: [title],[name],[race],[racechoice],[class],[classchoice],[start],[str],[dex],[con],[wis],[cha],[int],[pow]")]
		[Editor(typeof(CommaDelimitedStringEditor), typeof(UITypeEditor))]
		public string CharacterPreset2
			{
			get => _CharacterPreset2;
			set => base.UpdateSetting(ref _CharacterPreset2, value);
			}

		[DefaultValue("Spell Caster,,Elf,,Evoker,,,12,12,13,7,7,18,15")]
		[SortedCategory("Character Presets", 3)]
		[DisplayName("Preset 3")]
		[Description("Preset Character Format: [title],[name],[race],[racechoice],[class],[classchoice],[start],[str],[dex],[con],[wis],[cha],[int],[pow]")]
		[Editor(typeof(CommaDelimitedStringEditor), typeof(UITypeEditor))]
		public string CharacterPreset3
			{
			get => _CharacterPreset3;
			set => base.UpdateSetting(ref _CharacterPreset3, value);
			}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string SettingsDefaultGroupName => "Advanced Client Options";

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string SettingsDefaultDisplayName => "Character Creation Presets";
		}
	}

#pragma warning restore CS1591
