/*
 * Defines the program's user preferences. Fonts, graphic sizes, view navigation steps, the startup
 * screen and snap points are created once as static objects in the static constructor. Each
 * instance then groups these, along with preferences owned by other classes, into six named
 * categories. The constructor builds the categories in a fixed order (Project, Data, Fonts,
 * Reports, Graphics, Colors), and each is filled by its own setup method, which only adds existing
 * preference objects.
 */
using System;

using IXRARIX.Core.Mesher;
using IXRARIX.Core.Units;
using IXRARIX.Data;
using IXRARIX.Data.Annotations;
using IXRARIX.Data.Preferences;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data.Structure.Model;
using IXRARIX.VisualPlate.Management;

namespace IXRARIX.VisualPlate.Data
{
	public class Preferences : UserPreferences
	{
		/// <summary>
		/// Static and shared by every Preferences instance; the static constructor creates all of
		/// them.
		/// </summary>
		public static readonly FontPreference GraphicLabelFont;
		public static readonly FontPreference PlotTitleFont;
		public static readonly FontPreference PlotGraphTitleFont;
		public static readonly FontPreference PlotDataFont;
		public static readonly FontPreference GraphicTitleFont;

		public static readonly OptionPreference DefaultGraphicSizes;
		public static readonly PhysicalPreference GraphicRotationAngle;
		public static readonly PhysicalPreference GraphicPanPercentage;
		public static readonly PhysicalPreference GraphicZoomFactor;

		/// <summary>
		/// Member order matters: the option index stored by DefaultGraphicSizes is cast straight to
		/// this enum.
		/// </summary>
		public enum Sizes
		{
			Small,
			Normal,
			Large
		}

		/// <summary>
		/// Casts the selected option index to Sizes, so index 0 is Small, 1 is Normal and 2 is
		/// Large.
		/// </summary>
		public static Sizes GraphicSizes
		{
			get
			{
				return (Sizes)DefaultGraphicSizes.CurrentOption;
			}
		}

		public static readonly BoolPreference ShowStartupScreen;
		public static readonly IntPreference DefaultSnapPoints;

		/// <summary>
		/// Runs before any static member is first used, so GraphicSizes and the setup methods
		/// always see constructed objects.
		/// </summary>
		static Preferences()
		{
			GraphicLabelFont = new FontPreference("Graphic Labels", new IXRARIXFont("Arial", 10.0f, IXRARIXFontStyle.Regular), false);
			PlotTitleFont = new FontPreference("Plot Titles", new IXRARIXFont("Arial", 16.0f, IXRARIXFontStyle.Regular), false);
			PlotGraphTitleFont = new FontPreference("Plot Graph Titles", new IXRARIXFont("Arial", 12.0f, IXRARIXFontStyle.Bold), false);
			PlotDataFont = new FontPreference("Plot Data", new IXRARIXFont("Arial", 10.0f, IXRARIXFontStyle.Regular), false);
			GraphicTitleFont = new FontPreference("Graphic Titles", new IXRARIXFont("Arial", 12.0f, IXRARIXFontStyle.Bold), false);

			// The option names come from the Sizes enum itself, so the list and the cast in
			// GraphicSizes stay aligned. The default index 1 is Normal.
			DefaultGraphicSizes = new OptionPreference("Graphic Sizes", 1, Enum.GetNames(typeof(Sizes)));
			// PI/18 is a 10 degree nudge, with PI/180 (1 degree) and PI/4 (45 degrees) on either
			// side of it.
			GraphicRotationAngle = new PhysicalPreference("Rotation Nudge Angle", Math.PI / 18, ETUnit.ANGLE_UNIT, Math.PI / 180, Math.PI / 4, -1);
			// Pan defaults to 0.1 with 0.01 and 0.5 around it. Zoom below defaults to 1.2 with
			// 1.01 and 2 around it.
			GraphicPanPercentage = new PhysicalPreference("Pan Percentage", 0.1, ETUnit.UNITLESS_UNIT, 0.01, 0.5, -1);
			GraphicZoomFactor = new PhysicalPreference("Zoom Factor", 1.2, ETUnit.UNITLESS_UNIT, 1.01, 2, -1);

			ShowStartupScreen = new BoolPreference("Show Startup Screen", true, BoolPreference.Display.YesNo, null);
			// The default of 1 sits between 0 and 10. The help text added in
			// SetupGraphicPreferences says 0 turns the feature off.
			DefaultSnapPoints = new IntPreference("Default Snap Points", 1, 0, 10);
		}

		/// <summary>
		/// The product name and major version are handed to the base together with "Preferences",
		/// and the categories are filled right away.
		/// </summary>
		public Preferences(string productName, string majorVersion) : base(productName, majorVersion, "Preferences")
		{
			this.InitializeCategories();
		}

		/// <summary>
		/// The categories are added in this order, which differs from the order of the setup
		/// methods in this class (Reports comes before Graphics here).
		/// </summary>
		private void InitializeCategories()
		{
			IPreferenceCategory pPr = this.AddCategory("Project");
			this.SetupProjectPreferences(pPr);

			IPreferenceCategory pD = this.AddCategory("Data");
			this.SetupDataPreferences(pD);

			IPreferenceCategory pF = this.AddCategory("Fonts");
			this.SetupFontPreferences(pF);

			IPreferenceCategory pRr = this.AddCategory("Reports");
			this.SetupReportPreferences(pRr);

			IPreferenceCategory pG = this.AddCategory("Graphics");
			this.SetupGraphicPreferences(pG);

			IPreferenceCategory pC = this.AddCategory("Colors");
			this.SetupColorPreferences(pC);
		}

		private void SetupProjectPreferences(IPreferenceCategory p)
		{
			// Categories mix preferences declared here with static ones owned by other classes,
			// such as HistoryFiles and UIObject.
			p.AddPreference(HistoryFiles.HistoryFileCount);
			p.AddPreference(ShowStartupScreen);
			p.AddPreference(UIObject.TreatEnterAsTab);
		}

		private void SetupDataPreferences(IPreferenceCategory d)
		{
			d.AddPreference(IXRARIX.VisualPlate.Data.Structure.Model.Model.NameBeamsByOrientation);
			d.AddPreference(IXRARIX.VisualPlate.Data.Structure.Model.Model.DefaultBeamNamePrefix);
			d.AddPreference(IXRARIX.VisualPlate.Data.Structure.Model.Model.NameLineSupportsByOrientation);
			d.AddPreference(IXRARIX.VisualPlate.Data.Structure.Model.Model.DefaultLineSupportNamePrefix);
			d.AddPreference(IXRARIX.VisualPlate.Data.Structure.Model.Model.DefaultAreaNamePrefix);
		}

		private void SetupFontPreferences(IPreferenceCategory f)
		{
			f.AddPreference(Preferences.GraphicTitleFont);
			f.AddPreference(Preferences.GraphicLabelFont);
			f.AddPreference(BaseTextReport.PageTitleFont);
			f.AddPreference(BaseTextReport.TableTitleFont);
			f.AddPreference(BaseTextReport.TableTextFont);
			f.AddPreference(BaseTextReport.ExtremesFont);
			f.AddPreference(BaseTextReport.HeaderFont);
			f.AddPreference(BaseTextReport.FooterFont);
			f.AddPreference(Preferences.PlotTitleFont);
			f.AddPreference(Preferences.PlotGraphTitleFont);
			f.AddPreference(Preferences.PlotDataFont);
		}

		private void SetupGraphicPreferences(IPreferenceCategory g)
		{
			g.AddPreference(Preferences.DefaultGraphicSizes);
			g.AddPreference(Preferences.GraphicRotationAngle);
			g.AddPreference(Preferences.GraphicPanPercentage);
			g.AddPreference(Preferences.GraphicZoomFactor);
			// The optional second argument is help text; the embedded \r\n pairs break it into
			// lines.
			g.AddPreference(Preferences.DefaultSnapPoints,"Helps you sketch members to 1/4, or 1/10 points, for example.\r\nSet to 0 to disable the feature in the filter settings.");
			g.AddPreference(UserPreferences.GraphicPrintResolution, "Set the DPI (dots per inch) precision to be used when displaying\r\ngraphics views on your printer or when placing graphics information\r\non the clipboard.");
		}

		private void SetupReportPreferences(IPreferenceCategory r)
		{
			r.AddPreference(ReportTable.DefaultMemberOffsetsCount);
			r.AddPreference(BaseTextReport.CustomImageFilePath);
			r.AddPreference(BaseTextReport.CustomImageAlignment);
			// The help text describes this limit as a page count that triggers a warning and
			// truncation in reports.
			r.AddPreference(ReportTable.DefaultMaximumPageCount,"The number of pages allowed in a report before a warning and truncation occurs.");
			r.AddPreference(BaseTextReport.HeaderHeight);
			r.AddPreference(BaseTextReport.ColumnJustificationText);
			r.AddPreference(BaseTextReport.ColumnJustificationPhysical);
		}

		private void SetupColorPreferences(IPreferenceCategory c)
		{
			c.AddPreference(ProgramColors.WindowBackgroundPreference);
            c.AddPreference(ProgramColors.AxisXColorPreference);
			c.AddPreference(ProgramColors.AxisYColorPreference);
			c.AddPreference(ProgramColors.AxisZColorPreference);
			c.AddPreference(ProgramColors.SelectedMaterialColorPreference);
			c.AddPreference(ProgramColors.HighlightedColorPreference);

			c.AddPreference(ProgramColors.GlobalXColorPreference);
			c.AddPreference(ProgramColors.GlobalYColorPreference);
			c.AddPreference(ProgramColors.GlobalZColorPreference);

			c.AddPreference(GridManager.GridHighlightColorPreference);
			c.AddPreference(GridManager.GridLineColorPreference);
			
			c.AddPreference(ProgramColors.AreaHoleColorPreference);
			c.AddPreference(ProgramColors.PointSupportColorPreference);
			c.AddPreference(ProgramColors.LoadPointColorPreference);
			c.AddPreference(ProgramColors.ColumnLineColorPreference);
			
			c.AddPreference(ProgramColors.PlateModelBoundaryColorPreference);
            c.AddPreference(ProgramColors.LineStiffenerColor);
			c.AddPreference(ProgramColors.LineSupportStiffenerIntersectionColor);
			c.AddPreference(ProgramColors.MeshedPlateColorPreference);
			c.AddPreference(ProgramColors.LineSupport);
			c.AddPreference(ProgramColors.VertexColorPreference);

			c.AddPreference(ProgramColors.AreaLoadColorPreference);
			c.AddPreference(ProgramColors.GeneratedLoadColorPreference);
			c.AddPreference(ProgramColors.FullBoundaryLoadColorPreference);
			c.AddPreference(ProgramColors.MemberLoadColorPreference);
			c.AddPreference(ProgramColors.LoadPointLoadColorPreference);
			c.AddPreference(ProgramColors.NodalReactionColorPreference);

			// Report Preferences
			c.AddPreference(ProgramColors.TableHeaderBackgroundColorPreference);
			c.AddPreference(ProgramColors.ExtremeValueColorPreference);
			c.AddPreference(ProgramColors.ColumnMaximumBackgroundColorPreference);
			c.AddPreference(ProgramColors.ColumnMinimumBackgroundColorPreference);
			
			// Colors is the only category on which Sort is called, and only after all its entries
			// have been added.
			c.Sort();
		}
	}
}
