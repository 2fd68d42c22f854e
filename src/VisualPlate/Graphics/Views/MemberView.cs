using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using IXRARIX.VisualPlate.Management;
using IXRARIX.VisualPlate.Filters;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Results;

using IXRARIX.Core.Utility;
using IXRARIX.Core.Units;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Licensing;
using IXRARIX.UI.Graphics.Plotting;

namespace IXRARIX.VisualPlate.Graphics.Views
{
	/// <summary>
	/// This user control graphs results along a member
	/// </summary>
	public class MemberView : PlotBase
	{
		/// <summary>
		/// Set whenever a relevant change arrives and cleared only after a successful SetupGraph,
		/// so changes made while the view is hidden or disabled are still drawn the next time it
		/// becomes visible.
		/// </summary>
		bool mDirty;
		ResultCase mpResultCase;


		/// <summary>
		/// Default MemberView constructor.
		/// </summary>
		public MemberView()
		{
			// Starts dirty so the first visible change always builds the graph.
			mDirty = true;

			mpResultCase = null;
			
			mTitleFont = Preferences.PlotTitleFont;
			mPlotDataFont = Preferences.PlotDataFont;
		}

		/// <summary>
		/// Fixed style name for this view; it does not depend on the filter or results.
		/// </summary>
		public override string PlotStyle
		{
			get
			{
				return "2D Beam";
			}
		}

		#region Print
		public override void PrintPreview(bool justPrint = false)
		{
			PrintPreview(((MainWindow)Application.Current.MainWindow).TabbedWindowFrame.SwitchToPrintPreview, justPrint);
		}
		#endregion

		#region Event Handlers
		

		/// <summary>
		/// This method handles any changes fired. Typically data and criteria changes fall here
		/// </summary>
		/// <param name="change">The change.</param>
		/// <param name="isVisible">if set to <c>true</c> this view is visible.</param>
		public void OnChange(Change change, bool isVisible)
		{
			Debugging.CheckCondition(change != null);

			// Changes are ignored while no project is open, and mDirty is left as it is.
			if (!VP.Controller.IsProjectOpen) return;
			switch (change.Type)
			{
				case ChangeType.Project:
				case ChangeType.Everything:
				case ChangeType.Data:
				case ChangeType.Units:
				case ChangeType.AnalysisDone:
					{
						mDirty = true;
						break;
					}
				// A Window change marks the view dirty only when it is a FilterChange. Any other
				// Window change still goes on to the visibility check and redraws only if an
				// earlier change already set mDirty.
				case ChangeType.Window:
					{
						if (change is FilterChange)
							mDirty = true;
						break;
					}
				default:
					// Unlisted change types return here, before the visibility and dirty checks,
					// unless they drop the results (a new element count, say).
					if (!change.DeleteAnalysisResults)
						return;
					mDirty = true;
					break;
			}

			// With its results dropped the graph is cleared, whether it is seen or not.
			if (ResultFilter.Filter.VisibleResultCase == null)
			{
				ClearGraphData();
				SetTitles(VP.Controller.SmartProjectTitle, new string[0], 0);
				ChangeGraph(null, 0, 0);
			}

			if (!isVisible || !IsEnabled)
				return;

			if (!mDirty)
				return;

			// typically, there should only be one visible result case filter
			if (ResultFilter.Filter.VisibleResultCase != null)
			{
				// mDirty stays set when there is no visible result case, so a later change retries
				// the setup.
				SetupGraph(MemberGraphFilter.Filter);
				mDirty = false;
			}
		}
		#endregion Event Handlers

		#region Setup
		/// <summary>
		/// Sets up the graph with the passed filter information and then renders the data
		/// </summary>
		/// <param name="objFilter">Information about what models will be displayed on the page results graph</param>
		public override void SetupGraph(object objFilter, string fileName = null, int width = 0, int height = 0)
		{
			try
			{
				bool lCurvature = false;
															// This is a very simple version of Create Graph appropriate for 
															// comp graphs that do not have report style page breaks.
				Mouse.OverrideCursor = Cursors.Wait;       	// show busy cursor

				// A null or wrong filter type exits through finally, so the wait cursor is still
				// cleared.
				if (objFilter == null || !(objFilter is MemberGraphFilter))
					return;

				MemberGraphFilter lFilter = (MemberGraphFilter)objFilter; // Load current graph filter (include dial settings)

				// Picks a visible result case on demand when the project has results but none has
				// been chosen yet.
				if (ResultFilter.Filter.VisibleResultCase == null && VP.Controller.Project.Results != null)
					ResultFilter.Filter.InitializeResultCases();

				ResultFilter lrFilter = ResultFilter.Filter;  // Filter that holds a list of active result case(s) from Prefs dialog

				mpResultCase = ResultFilter.Filter.VisibleResultCase;
				if (VP.Controller.IsProjectOpen == false || mpResultCase == null || mpResultCase.LineStiffenerResults == null || mpResultCase.LineStiffenerResults.Count() < 1)
					return;

				List<LineStiffenerResult> lVisibleStiffenerResults = mpResultCase.LineStiffenerResults.Where(d => d.IsSelected == true).ToList();
				// With no selected stiffener result, the first one stands in. The count check
				// above guarantees that First() has an element.
				if (lVisibleStiffenerResults == null || lVisibleStiffenerResults.Count < 1) {
					lVisibleStiffenerResults = new List<LineStiffenerResult>();
					lVisibleStiffenerResults.Add(mpResultCase.LineStiffenerResults.First());
				}
				if (lVisibleStiffenerResults.Count() < 1)
					return;

				var lYResults = lFilter.CurrentResults;	// Get list of current result case(s)

				int lNumberOfTraces = lYResults.Count;          // Current number of result to plot to graph
				if (lNumberOfTraces <= 0)
					return;

				ClearGraphData();												// Clear all old memory		
				string[] lAnnotation = { "", "", "", "", "" };

				DateTime now = DateTime.Now;
				string lProject = VP.Controller.SmartProjectTitle;

				int lTitleLines = 1;
				// The "|" characters split each annotation line into the left, centre and right
				// parts of the title. Slot 0 ends with "||" so that only its left part is used.
				lAnnotation[0] = Controller.ProductName + " " + Controller.MajorVersion + "||";
				if (lrFilter.VisibleResultCase != null)
				{
					lAnnotation[1] = String.Format("  Member: {0}|{1}|{2}  ",
						lFilter.GraphMember.Name, lProject, LicenseeInformation.Engineer);
					lAnnotation[2] = String.Format("  Load Case: {0}|{1}|{2}  ",
						lrFilter.VisibleResultCase.FullName, LicenseeInformation.Company, now.ToShortDateString() + " - " + now.ToShortTimeString());
					lTitleLines = 3;
				}
				else
				{
					// This branch only runs when no result case is visible. setup has already
					// returned earlier in that situation, so in practice it is not reached.
					lTitleLines = 2;
					lAnnotation[1] = String.Format("  Member: {0}|{1}|", lFilter.GraphMember.Name, lProject);
				}

				SetTitles(lProject, lAnnotation, lTitleLines);
				ResultCase lMainCase = lrFilter.VisibleResultCase;
				// A null case returns here, after the titles have been set but before any data is
				// loaded.
				if (lMainCase == null) return;

				ResultCase lCurvatureLoad = null;
				if (lCurvature)
				{
					// Looks for a second result case under the same parent as the main case. If
					// there is none, nothing is plotted.
					lCurvatureLoad = VP.Controller.Project.Results.Where(r => r.Parent.Name == lMainCase.Parent.Name).ToList().
						FirstOrDefault(r => r != lMainCase);
					if (lCurvatureLoad == null) return;
				}

				List<LineStiffenerResult> lMainResults = new List<LineStiffenerResult>();
				// Results are gathered in the order of the graph member's segments, not the order
				// of the result case. Segments with no result are skipped, which shortens the
				// plotted length.
				foreach (var member in lFilter.GraphMember.Members)
				{
					LineStiffenerResult lResult = lMainCase.LineStiffenerResults.FirstOrDefault(r => r.ModelObject.ID == member.ID);
					if (lResult != null) lMainResults.Add(lResult);
				}
				if (lMainResults.Count < 1) return;

				List<LineStiffenerResult> lCurvatureResults = null;
				if (lCurvature && (lCurvatureLoad != null))
				{
					lCurvatureResults = new List<LineStiffenerResult>();
					foreach (var member in lFilter.GraphMember.Members)
					{
						LineStiffenerResult lResult = lCurvatureLoad.LineStiffenerResults.FirstOrDefault(
							r => r.ModelObject.ID == member.ID);
						if (lResult != null) lCurvatureResults.Add(lResult);
					}
				}
				// In curvature mode the graph is only drawn when a partner result exists for at
				// least one segment.
				if ((lCurvatureResults == null || lCurvatureResults.Count == 0) && lCurvature)
				{
					return;
				}

				int vPointsPerTrace = 0;                          // N number of data array that will contains results data points in a line segment (X Y)
				// Total points across all segments. For example, segments with 11 and 6 locations
				// give 17 points per trace.
				foreach (var r in lMainResults) vPointsPerTrace += r.Locations;

				// Alloc memory and calculate coordinates for data axis
				if (!SetupGraphCounts(lNumberOfTraces, vPointsPerTrace, 2, lCurvature))
					return;

				// Load X axis terminals
				double vLength = lFilter.GraphMember.Length;
				string lName = lFilter.GraphMember.Node1.Name;		// Load string variable with coordinate value, then set into graph.
				SetXAnnotations(1, 0.0, lName);

				lName = lFilter.GraphMember.Node2.Name;
				SetXAnnotations(2, Unit.unitFactor(ETUnit.LENGTH_LARGE_UNIT) * vLength, lName);

				// Load X axis data
				double[] lXCoordinates = new double[vPointsPerTrace];
				double vSkip = 0.0;
				int ii = 0;
				foreach (var r in lMainResults)
				{
					for (int counter = 0; counter < r.Locations; counter++)
					{
						// Each segment's local offsets are shifted by the summed lengths of the
						// segments before it. For example, with segments of 3 and 2, the second
						// segment's offset 0.5 plots at 3.5.
						lXCoordinates[ii] = Unit.unitFactor(ETUnit.LENGTH_LARGE_UNIT) * (r.Offset(counter) + vSkip);
						++ii;
					}
					vSkip += r.Length;
				}
				SetDataPoints(0, lXCoordinates, "Offset", ETUnit.LENGTH_LARGE_UNIT);

				// Load Y axis terminals & data
				int vNumPoints = vPointsPerTrace;
				// Curvature results are stored after the main points in the same array, so each
				// trace holds twice as many values.
				if (lCurvature) vNumPoints = vPointsPerTrace * 2;
				// This buffer is allocated once and reused for every trace. It relies on
				// SetDataPoints taking its values before the next pass overwrites them.
				double[] lYValues = new double[vNumPoints];

				for (int vCase = 0; vCase < lNumberOfTraces; vCase++)
				{
					ETUnit eType = ETUnit.UNITLESS_UNIT;
					double[] lResults = MemberGraphFilter.GetResults(lMainResults, lFilter.CurrentResults[vCase], out eType);

					double factor = Unit.unitFactor(eType);
					int ctr = 0;
					foreach (var r in lMainResults)
					{
						Member lMember = r.ModelObject;
						// For a reversed segment, points are read from its last location
						// backwards. The values stay inside the segment's own block, so the X
						// offsets still run in the direction of the graph member.
						bool reverse = lFilter.GraphMember.IsReversed(lMember);
						for (int counter = 0; counter < r.Locations; counter++)
						{
							if (!reverse) {
								lYValues[counter + ctr] = lResults[counter + ctr] * factor;
							}
							else {
								// For example, with 5 locations, counter 0 reads index 4 and
								// counter 4 reads index 0, both shifted by ctr.
								lYValues[counter + ctr] = lResults[r.Locations - counter - 1 + ctr] * factor;
							}
						}
						ctr += r.Locations;
					}

					if (lCurvature && (lCurvatureResults != null))
					{
						ctr = 0;
						double[] lCurvatureValues = MemberGraphFilter.GetResults(lCurvatureResults, lFilter.CurrentResults[vCase], out eType);
						foreach (var r in lCurvatureResults)
						{
							Member lMember = r.ModelObject;
							bool reverse = lFilter.GraphMember.IsReversed(lMember);
							for (int counter = 0; counter < r.Locations; counter++)
							{
								if (!reverse) {
									lYValues[counter + vPointsPerTrace + ctr] = lCurvatureValues[counter + ctr] * factor;
								}
								else {
									lYValues[counter + vPointsPerTrace + ctr] = lCurvatureValues[r.Locations - counter - 1 + ctr] * factor;
								}
							}
							ctr += r.Locations;
						}
					}
					// Series 0 holds the X offsets, so the result traces go into series 1 to N.
					SetDataPoints(vCase + 1, lYValues, lFilter.CurrentResults[vCase], eType);
				}

				// Note whether file has disparate local axes (in which case, Sigma-X values never have physical meaning)
				mHasConsistentLocalAxes = lFilter.GraphMember.HasConsistentLocalAxes;

				ChangeGraph(fileName, width, height);
				return;
			}
			catch (Exception ex)
			{
				// `throw ex` resets the stack trace to this line.
				throw ex;
			}
			finally
			{
				// The cursor is restored at ContextIdle priority, after the dispatcher has
				// finished rendering, so the wait cursor stays visible until the graph is drawn.
				this.Dispatcher.BeginInvoke(new Action(() => Mouse.OverrideCursor = null), System.Windows.Threading.DispatcherPriority.ContextIdle);
			}
		}
		#endregion Setup
	}
}
