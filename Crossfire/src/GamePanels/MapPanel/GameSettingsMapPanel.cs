/*
 * A settings page for the map panel: zoom, fog of war, darkness, scaling, viewport size, and which
 * overlays and labels are drawn. Every setter stores its value through UpdateSetting, and the
 * attributes give the property grid each entry's default, category, order, label and help text.
 * Field initializers match the DefaultValue attributes, and XmlSerializer leaves out a value that
 * equals its DefaultValue. CustomViewportSize is kept out of XML and saved through a string
 * property instead, which converts it to and from an invariant "w, h" text under the element name
 * CustomViewportSize.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml.Serialization;
using Common.Settings;
using Common.WinForms;

namespace Crossfire.GamePanels.MapPanel
{
	/// <summary>
	/// Makes MouseWheelZoom the property that a property grid selects first for this page.
	/// </summary>
	[DefaultProperty("MouseWheelZoom")]
	public class GameSettingsMapPanel : SettingsPage
	{
		/// <summary>
		/// EnumDescriptionConverter on FogOfWarStyle shows GrayScale as "Gray Scale". Members
		/// without a Description are shown by name.
		/// </summary>
		public enum FogOfWarStyles
		{
			None,
			[Description("Gray Scale")]
			GrayScale,
			Sepia
		}

		/// <summary>
		/// The property grid shows these choices by their Description texts through
		/// EnumDescriptionConverter, for example NearestNeighbor as "Nearest Neighbor".
		/// </summary>
		public enum ScaleAlgorithms
		{
			[Description("Default")] Default,
			[Description("Low")] Low,
			[Description("High")] High,
			[Description("Bilinear")] Bilinear,
			[Description("Bicubic")]Bicubic,
			[Description("Nearest Neighbor")]NearestNeighbor,
			[Description("High Quality Bilinear")]HighQualityBilinear,
			[Description("High Quality Bicubic")]HighQualityBicubic
		}

		/// <summary>
		/// ScaleQuality has no description converter, so these two values appear by their member
		/// names.
		/// </summary>
		public enum ScaleQualities
		{
			Low,
			High
		}

		/// <summary>
		/// Each initial value below must stay equal to its property's DefaultValue. Otherwise the
		/// grid marks an untouched setting as changed, and XML saving stops omitting defaults.
		/// </summary>
		private bool _MouseWheelZoom;
		private bool _FogOfWar = true;
		private FogOfWarStyles _FogOfWarStyle = FogOfWarStyles.Sepia;
		private bool _Darkness = true;
		/// <summary>
		/// The setter does not clamp this value, so any float, including zero or a negative number,
		/// is stored as given.
		/// </summary>
		private float _DarknessScale = 2.5f;
		private ScaleQualities _ScaleQuality = ScaleQualities.High;
		private ScaleAlgorithms _ScaleAlgorithm = ScaleAlgorithms.NearestNeighbor;
		/// <summary>
		/// Holds the scale as a fraction; the setter raises anything below 0.01 to 0.01. For
		/// example, 0 or -2 is stored as 0.01, while the default 1.0 stays unchanged.
		/// </summary>
		private float _ScaleFactor = 1.0f;
		private bool _FitMapToWindow;
		private bool _OverrideViewportSize;
		/// <summary>
		/// The default viewport is 11 by 11 tiles.
		/// </summary>
		private Size _CustomViewportSize = new Size(11, 11);
		private bool _ShowPlayerStats = true;
		private bool _ShowPlayerInfo = true;
		private bool _ShowMapLabels = true;
		private bool _ShowPlayerLabels = true;
		private bool _ShowNPCLabels = true;
		private bool _ShowSignLabels = true;
		private bool _ShowCommunicationLabels = true;

		public override string SettingsDefaultGroupName => "Map Panel";
		public override string SettingsDefaultDisplayName => "General";

		/// <summary>
		/// SortedCategory VisualOrder arranges the categories as Mouse Behaviour 0, Map Display 1,
		/// Map Sizing 2, Additional Display 4 and Map Label Display 5.
		/// </summary>
		[DefaultValue(false)]
		[SortedCategory("Mouse Behaviour", VisualOrder = 0)]
		[DisplayName("Mouse Wheel Zoom")]
		[Description("Allow holding Control and moving Mouse Wheel to change the map size")]
		public bool MouseWheelZoom { get => _MouseWheelZoom; set => UpdateSetting(ref _MouseWheelZoom, value); }

		[DefaultValue(true)]
		[SortedCategory("Map Display", VisualOrder = 1)]
		[DisplayName("Fog of War")]
		[Description("Show previously explored map areas when area is not visible")]
		public bool FogOfWar { get => _FogOfWar; set => UpdateSetting(ref _FogOfWar, value); }

		[DefaultValue(FogOfWarStyles.Sepia)]
		[SortedCategory("Map Display", VisualOrder = 1)]
		[DisplayName("Fog of War Style")]
		[Description("Display style of Fog of War tiles")]
		[TypeConverter(typeof(EnumDescriptionConverter))]
		public FogOfWarStyles FogOfWarStyle { get => _FogOfWarStyle; set => UpdateSetting(ref _FogOfWarStyle, value); }

		[DefaultValue(true)]
		[SortedCategory("Map Display", VisualOrder = 1)]
		[DisplayName("Darkness")]
		[Description("Show darkened map areas when server provides darkness information for a map tile")]
		public bool Darkness { get => _Darkness; set => UpdateSetting(ref _Darkness, value); }

		[DefaultValue(2.5f)]
		[SortedCategory("Map Display", VisualOrder = 1)]
		[DisplayName("Darkness Scale")]
		[Description("Adjust the darkness scale factor to make darkness not quite so dark")]
		public float DarknessScale { get => _DarknessScale; set => UpdateSetting(ref _DarknessScale, value); }

		[DefaultValue(ScaleQualities.High)]
		[SortedCategory("Map Display", VisualOrder = 1)]
		[DisplayName("Map Scale Quality")]
		[Description("Quality of the graphics scaling")]
		public ScaleQualities ScaleQuality { get => _ScaleQuality; set => UpdateSetting(ref _ScaleQuality, value); }

		[DefaultValue(ScaleAlgorithms.NearestNeighbor)]
		[SortedCategory("Map Display", VisualOrder = 1)]
		[DisplayName("Map Scale Algorithm")]
		[Description("Scale Algorithm used when scaling graphics")]
		[TypeConverter(typeof(EnumDescriptionConverter))]
		public ScaleAlgorithms ScaleAlgorithm { get => _ScaleAlgorithm; set => UpdateSetting(ref _ScaleAlgorithm, value); }

		[DefaultValue(1.0f)]
		[SortedCategory("Map Sizing", VisualOrder = 2)]
		[DisplayName("Map Scale Factor")]
		[Description("Scale Factor in percent. Used when FitMapToWindow=false")]
		[TypeConverter(typeof(PercentConverter))]
		public float ScaleFactor { get => _ScaleFactor; set => UpdateSetting(ref _ScaleFactor, Math.Max(0.01f, value)); }

		[DefaultValue(false)]
		[SortedCategory("Map Sizing", VisualOrder = 2)]
		[DisplayName("Fit Map To Window")]
		[Description("Scales the map to fit the window (maintaining aspect ratio) if true, or uses MapScaleFactor if false")]
		public bool FitMapToWindow { get => _FitMapToWindow; set => UpdateSetting(ref _FitMapToWindow, value); }

		[DefaultValue(false)]
		[SortedCategory("Map Sizing", VisualOrder = 2)]
		[DisplayName("Override Viewport Size")]
		[Description("Override the server viewport size with a custom size. If enabled, fog of war will be used to fill in tiles outside the regular viewport.")]
		public bool OverrideViewportSize { get => _OverrideViewportSize; set => UpdateSetting(ref _OverrideViewportSize, value); }

		/// <summary>
		/// XmlIgnore keeps the Size out of the saved XML; XML_CustomViewportSize carries the value
		/// instead.
		/// </summary>
		[DefaultValue(typeof(Size), "11, 11")]
		[SortedCategory("Map Sizing", VisualOrder = 2)]
		[DisplayName("Custom Viewport Dimensions")]
		[Description("Size of custom map viewport in tiles, requires OverrideViewportSize=true. Note that this can be larger or smaller than the current mapsize.")]
		[XmlIgnore]
		public Size CustomViewportSize { get=>_CustomViewportSize; set => UpdateSetting(ref _CustomViewportSize, value); }

		/// <summary>
		/// Hidden from the property grid and from code completion. The string DefaultValue "11, 11"
		/// equals the invariant text of the default Size, so an unchanged viewport is left out of
		/// the XML.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlElement("CustomViewportSize")]
		[DefaultValue("11, 11")]
		public string XML_CustomViewportSize
		{
			get
			{
				// The invariant culture keeps the saved text the same on every locale; Size(11,
				// 11) becomes "11, 11".
				return TypeDescriptor.GetConverter(typeof(Size)).ConvertToInvariantString(CustomViewportSize);
			}

			set
			{
				// Assigning through CustomViewportSize sends the parsed value through
				// UpdateSetting. A string not in "w, h" form makes the converter throw.
				CustomViewportSize=(Size)TypeDescriptor.GetConverter(typeof(Size)).ConvertFromInvariantString(value);
			}
		}

		[DefaultValue(true)]
		[SortedCategory("Additional Display", VisualOrder=4)]
		[DisplayName("Show Player Stat Block")]
		[Description("Show player stats (health, mana, grace, food) at the top of the map panel")]
		public bool ShowPlayerStats { get => _ShowPlayerStats; set => UpdateSetting(ref _ShowPlayerStats, value); }

		[DefaultValue(true)]
		[SortedCategory("Additional Display", VisualOrder = 4)]
		[DisplayName("Show Player Info Block")]
		[Description("Show player stats (range) at the bottom of the map panel")]
		public bool ShowPlayerInfo { get => _ShowPlayerInfo; set => UpdateSetting(ref _ShowPlayerInfo, value); }

		[DefaultValue(true)]
		[SortedCategory("Map Label Display", VisualOrder = 5)]
		[DisplayName("Show Map Labels")]
		[Description("Show labels for any map tiles with label information")]
		public bool ShowMapLabels { get => _ShowMapLabels; set => UpdateSetting(ref _ShowMapLabels, value);}

		[DefaultValue(true)]
		[SortedCategory("Map Label Display", VisualOrder = 5)]
		[DisplayName("Show Player Labels")]
		[Description("Show player names above players")]
		public bool ShowPlayerLabels { get => _ShowPlayerLabels; set => UpdateSetting(ref _ShowPlayerLabels,value);}

		[DefaultValue(true)]
		[SortedCategory("Map Label Display", VisualOrder = 5)]
		[DisplayName("Show NPC Labels")]
		[Description("Show labels above NPCs")]
		public bool ShowNPCLabels { get => _ShowNPCLabels; set => UpdateSetting(ref _ShowNPCLabels,value);}

		[DefaultValue(true)]
		[SortedCategory("Map Label Display", VisualOrder = 5)]
		[DisplayName("Show Sign Labels")]
		[Description("Show labels above signs")]
		public bool ShowSignLabels { get => _ShowSignLabels;set => UpdateSetting(ref _ShowSignLabels,value);}

		[DefaultValue(true)]
		[SortedCategory("Map Label Display", VisualOrder = 5)]
		[DisplayName("Show Communication Labels")]
		[Description("Show communication above players (say, chat)")]
		public bool ShowCommunicationLabels { get => _ShowCommunicationLabels; set => UpdateSetting(ref _ShowCommunicationLabels,value);}

	}
}
