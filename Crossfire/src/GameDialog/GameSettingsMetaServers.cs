/*
 * Settings page with a single setting, the official server address, edited in the property grid
 * and stored through the base page's UpdateSetting. The page places itself under the Server Setup
 * group with the display name Meta Servers.
 */
using Common.Settings;
using Common.WinForms;
using Common.WinForms.Editors;
using System.ComponentModel;
using System.Drawing.Design;

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace Crossfire.GameDialog
{
	[DefaultProperty("OfficialServer")]
	public class GameSettingsMetaServers : SettingsPage
	{
		public const string ID = "metaservers";

		private string _OfficialServer = "server.example";
		/// <summary>
		/// Keep this DefaultValue equal to the field initializer, so the grid sees an unchanged
		/// value as the default.
		/// </summary>
		[DefaultValue("server.example")]
		[SortedCategory("Official Servers", 2)]
		[DisplayName("Official Server")]
		[Description("URL of official server. This is highlighted at the top of the server list")]
		[Editor(typeof(CommaDelimitedStringEditor), typeof(UITypeEditor))]
		public string OfficialServer
			{
			get => _OfficialServer;
			set => base.UpdateSetting(ref _OfficialServer, value);
			}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string SettingsDefaultGroupName => "Server Setup";

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string SettingsDefaultDisplayName => "Meta Servers";
		}
	}

#pragma warning restore CS1591
