using IXRARIX.Core.Engineering.Results;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.UI.Graphics;
using IXRARIX.UI.Graphics.Plotting;
using IXRARIX.VisualPlate.Controls;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Graphics.Views;
using IXRARIX.VisualPlate.Management;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace IXRARIX.VisualPlate.Filters
{

    /// <summary>
    /// Filter class to setup member graph plots
    /// </summary>
    public class MemberGraphFilter : UIPlot
    {
        private readonly MemberView mView;
        private readonly List<string> mCurrentResults;
        private string mMemberName;
        private static MemberGraphFilter mInstance;

        /// <summary>
        /// Enumeration of graphing styles
        /// </summary>
        public enum PlotStyle
        {
            CUSTOM_GRAPH
        }

        /// <summary>
        /// Keys are the display strings used for plot slots and drop-down options; isUsed accepts
        /// only these four names, so adding a key here also requires adding it there.
        /// </summary>
        public static Dictionary<string, MemberForce> ForceResults = new Dictionary<string, MemberForce>()
        { {"Shear", MemberForce.Vy },
            {"Moment", MemberForce.Mz },
            {"Torsion", MemberForce.Mx }
        };

        public static Dictionary<string, MemberDisplacement> DisplacementResults = new Dictionary<string, MemberDisplacement>()
        { {"Displacement", MemberDisplacement.GlobalDZ }
        };

        /// <summary>
        /// Strings denoting the results to output and plot
        /// </summary>
        public static string[,] MemberGraphStyleSettings = new string[,]
        { { DispName(MemberDisplacement.GlobalDZ), ForceName(MemberForce.Vy), ForceName(MemberForce.Mz), ForceName(MemberForce.Mx), "", "" } };

        /// <summary>
        /// Initializes a new instance of the MemberGraphFilter class
        /// </summary>
        /// <param name="view">View to apply filter to</param>
        public MemberGraphFilter(MemberView view)
            : base(view)
        {
            Debugging.AssertObject(view, "view sent to MemberGraphFilter");
            mView = view;
            mCurrentResults = new List<string>();
            Reset();
            // The most recently constructed filter replaces any earlier one returned by Filter.
            mInstance = this;
        }

        /// <summary>
        /// Gets the instance of the filter
        /// </summary>
        [Browsable(false)]
        public static MemberGraphFilter Filter
        {
            get
            {
                // Filter is valid only after a MemberGraphFilter has been constructed.
                Debugging.AssertCondition(mInstance != null, "Null member graph filter");
                return mInstance;
            }
        }

        /// <summary>
        /// Called when the controller has detected a change in the project
        /// </summary>
        /// <param name="change">The change description</param>
        public void OnChange(Change change)
        {
            switch (change.Type)
            {
                // When project or criteria change, reset the state of the filter
                case ChangeType.Project:
                case ChangeType.Criteria:
                    Reset();
                    break;

                case ChangeType.Window:
                case ChangeType.Units:
                    // Only update our view if we are displayed
                    if (change is ViewTypeChange)
                    {
                        // A view-type change redraws only when switching to the member graph, even
                        // if it is not yet the active view.
                        if (((ViewTypeChange)change).Mode == GraphicMode.MemberGraph)
                        {
                            SetupGraph();
                        }
                    }
                    else
                    {
                        SetupGraphIfVisible();
                    }
                    break;

                case ChangeType.Selection:
                    // Cleared on every selection change so MemberName resolves from the new
                    // selection next time it is read.
                    mMemberName = null;
                    // A reset also reloads the default plots, so custom plot choices survive
                    // selection changes only while another view is active.
                    if (BaseGraphics.ActiveViewType == GraphicMode.MemberGraph)
                    {
                        Reset();
                        SetupGraph();
                    }
                    break;

                case ChangeType.Data:
                case ChangeType.AnalysisDone:
                    // Reset comes first so the redraw uses freshly resolved member and default
                    // plots.
                    Reset();
                    SetupGraphIfVisible();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Gets the list of currently plotted results
        /// </summary>
        [Browsable(false)]
        public IReadOnlyList<string> CurrentResults
        {
            get { return mCurrentResults; }
        }

        /// <summary>
        /// Gets the set of members being monitored
        /// </summary>
        [Browsable(false)]
        public MemberList GraphMember
        {
            get
            {
                // Get the member
                string name = MemberName;
                // With several members selected the name is "Selected" and an empty list is
                // returned rather than null.
                if (name == "Selected") { return new MemberList(); }
                if (name != null && name.Length > 0 &&
                    VP.Controller.Project.LineStiffeners.Count() > 0)
                {
                    // An unknown name falls back to the first stiffener instead of returning
                    // nothing.
                    Member itm = VP.Controller.Project.LineStiffeners.FirstOrDefault(mm => mm.Name == name);
                    if (itm != null)
                    {
                        return new MemberList(itm);
                    }
                    else
                    {
                        return new MemberList(VP.Controller.Project.LineStiffeners.ElementAt(0));
                    }
                }
                else if (VP.Controller.Project.LineStiffeners.Count() > 0)
                {
                    return new MemberList(VP.Controller.Project.LineStiffeners.ElementAt(0));
                }
                // Null only when the project has no line stiffeners.
                return null;
            }
        }

        /// <summary>
        /// Gets the results for a specific member
        /// </summary>
        /// <param name="res">The result</param>
        /// <param name="resultName">The result to plot</param>
        /// <param name="unit">The unit of the result</param>
        /// <returns>The set of values of the result for the member</returns>
        public static double[] GetResults(List<LineStiffenerResult> res, string resultName, out ETUnit unit)
        {
            int numLocations = 0;
            unit = ETUnit.UNITLESS_UNIT;
            // First pass sizes the output to the sum of all span locations, e.g. spans of 11 and 9
            // locations give a 20-element array.
            foreach (LineStiffenerResult span in res)
            {
                numLocations += span.Locations;
            }
            double[] result = new double[numLocations];

            int count = 0;
            // Spans are copied back to back in list order; unit ends as the unit of the last span,
            // and stays unitless for an empty list, which yields an empty array.
            foreach (LineStiffenerResult span in res)
            { 
                // A null here, from an unrecognised result name, makes the copy loop throw unless
                // the span has zero locations.
                double[] values = GetResults(span, resultName, out unit);

                // Assumes each span's value array holds at least Locations entries.
                for (int i = 0; i < span.Locations; ++i)
                {
                    result[i + count] = values[i];
                }
                count += span.Locations;
            }
            return result;
        }

        /// <summary>
        /// Gets the results for a specific member
        /// </summary>
        /// <param name="res">The result</param>
        /// <param name="resultName">The result to plot</param>
        /// <param name="unit">The unit of the result</param>
        /// <returns>The set of values of the result for the member</returns>
        static double[] GetResults(LineStiffenerResult res, string resultName, out ETUnit unit)
        {
            unit = ETUnit.UNITLESS_UNIT;
            // Returns null when no project is open, so callers get no values and a unitless unit.
            if (!isUsed(resultName))
            {
                return null;
            }
            if (ForceResults.Keys.Contains(resultName))
            {
                MemberForce mf = ForceResults[resultName];
                switch (mf)
                {
                    // Vz and My share branches with Vy and Mz, though only Vy, Mz and Mx are
                    // reachable through ForceResults.
                    case MemberForce.Vy:
                    case MemberForce.Vz:
                        unit = ETUnit.FORCE_UNIT;
                        return res.GlobalShears().ToArray();

                    case MemberForce.My:
                    case MemberForce.Mz:
                        unit = ETUnit.MOMENT_UNIT;
                        return res.GlobalMoments().ToArray();

                    case MemberForce.Mx:
                        unit = ETUnit.MOMENT_UNIT;
                        return res.Values(mf).ToArray();
                }
            }

            // Any key in DisplacementResults maps to GlobalDZ, since that is its only entry.
            if (DisplacementResults.Keys.Contains(resultName))
            {
                unit = ETUnit.LENGTH_SMALL_UNIT;
                return res.Values(MemberDisplacement.GlobalDZ).ToArray();
            }

            return null;
        }

        /// <summary>
        /// Gets the name for this MemberGraphFilter member
        /// </summary>
        [StringComboBox]
        [Category("Graph Details"), DisplayName("Member")]
        public string MemberName
        {
            get
            {
                if (VP.Controller.IsProjectOpen && VP.Controller.Project.LineStiffeners.Count() > 0)
                {
                    IReadOnlyList<Member> mms = VP.Controller.Project.LineStiffeners;
                    // The name is resolved lazily: one selected member gives its name, several
                    // give "Selected", none gives the first stiffener. It stays fixed until a
                    // reset or selection change clears it.
                    if (mMemberName == null)
                    {
                        int count = mms.Count(m => m.IsSelected);
                        if (count == 1)
                        {
                            mMemberName = mms.First(m => m.IsSelected).Name;
                        }
                        else if (count > 1)
                        {
                            mMemberName = "Selected";
                        }
                        else
                        {
                            mMemberName = mms.ElementAt(0).Name;
                        }
                    }
                }
                else   //if an analysis hasn't been done you should clear the member graph selection text box
                {
                    // Clearing here makes the next open project resolve the name afresh.
                    mMemberName = null;
                }
                return mMemberName;
            }
            set
            {
                if (mMemberName != value)
                {
                    mMemberName = value;
                    // Reloads the default plot list, so choosing another member discards custom
                    // Plot 1 to Plot 4 choices.
                    SetupMemberPlotFilter();
                    OnPropertyChanged("MemberName");
                }
            }
        }

        /// <summary>
        /// Gets or sets the description of the first custom plot
        /// </summary>
        [StringComboBox]
        [DisplayName("Plot 1"), Category("Member Plots")]
        public string Plot1
        {
            get
            {
                if (mCurrentResults.Count > 0)
                {
                    return mCurrentResults[0];
                }
                return "Not Used";
            }
            set
            {
                // A value already plotted in any slot is ignored, so no result appears twice;
                // choosing "Not Used" when no later slot is "Not Used" is also the only path that
                // removes entries.
                if (!mCurrentResults.Contains(value))
                {
                    if (value == "Not Used")
                    {
                        if (mCurrentResults.Count > 0)
                        {
                            // Removing slot 0 shifts later plots down one slot, so Plot 2 becomes
                            // Plot 1 and so on.
                            mCurrentResults.RemoveAt(0);
                        }
                    }
                    else if (mCurrentResults.Count < 1)
                    {
                        // When fewer slots are filled, the value is appended at the end, which may
                        // be an earlier index than this plot's slot.
                        mCurrentResults.Add(value);
                    }
                    else
                    {
                        mCurrentResults[0] = value;
                    }
                    OnPropertyChanged("Plot1");
                }
            }
        }

        /// <summary>
        /// Gets or sets the description of the second custom plot
        /// </summary>
        [Category("Member Plots"), DisplayName("Plot 2"), StringComboBoxAttribute]
        public string Plot2
        {
            get
            {
                if (mCurrentResults.Count > 1)
                {
                    return mCurrentResults[1];
                }
                return "Not Used";
            }
            set
            {
                if (!mCurrentResults.Contains(value))
                {
                    if (value == "Not Used")
                    {
                        if (mCurrentResults.Count > 1)
                        {
                            mCurrentResults.RemoveAt(1);
                        }
                    }
                    else if (mCurrentResults.Count < 2)
                    {
                        mCurrentResults.Add(value);
                    }
                    else
                    {
                        mCurrentResults[1] = value;
                    }
                    OnPropertyChanged("Plot2");
                }
            }
        }

        /// <summary>
        /// Gets or sets the description of the third custom plot
        /// </summary>
        [Category("Member Plots"), DisplayName("Plot 3"), StringComboBoxAttribute]
        public string Plot3
        {
            get
            {
                if (mCurrentResults.Count > 2)
                {
                    return mCurrentResults[2];
                }
                return "Not Used";
            }
            set
            {
                if (!mCurrentResults.Contains(value))
                {
                    if (value == "Not Used")
                    {
                        if (mCurrentResults.Count > 2)
                        {
                            mCurrentResults.RemoveAt(2);
                        }
                    }
                    else if (mCurrentResults.Count < 3)
                    {
                        mCurrentResults.Add(value);
                    }
                    else
                    {
                        mCurrentResults[2] = value;
                    }
                    OnPropertyChanged("Plot3");
                }
            }
        }

        /// <summary>
        /// Gets or sets the description of the fourth custom plot
        /// </summary>
        [Category("Member Plots"), DisplayName("Plot 4"), StringComboBoxAttribute]
        public string Plot4
        {
            get
            {
                if (mCurrentResults.Count > 3)
                {
                    return mCurrentResults[3];
                }
                return "Not Used";
            }
            set
            {
                if (!mCurrentResults.Contains(value))
                {
                    if (value == "Not Used")
                    {
                        if (mCurrentResults.Count > 3)
                        {
                            mCurrentResults.RemoveAt(3);
                        }
                    }
                    else if (mCurrentResults.Count < 4)
                    {
                        mCurrentResults.Add(value);
                    }
                    else
                    {
                        mCurrentResults[3] = value;
                    }
                    OnPropertyChanged("Plot4");
                }
            }
    }

        /// <summary>
        /// Shows the styling dialog
        /// </summary>
        /// <param name="propertyName">The property trying to show the dialog box</param>
        public override void ShowDialog(string propertyName)
        {
            if (propertyName == "CustomizeDialog" && mView != null)
            {
                mView.DoCustomizeDialog();
            }
        }

        /// <summary>
        /// Returns the set of options that can fill the given selection list
        /// </summary>
        /// <param name="propertyName">The property of the selection list</param>
        /// <returns>The set of options for the selection list</returns>
        public override IReadOnlyList<string> StringDropDownOptions(string propertyName)
        {
            if (VP.Controller.IsProjectOpen)
            {
                if (propertyName == "MemberName")
                {
                    List<string> res = VP.Controller.Project.LineStiffeners.Select(s => s.Name).ToList();
                    // "Selected" is offered only when at least one stiffener is selected, matching
                    // what GraphMember can resolve.
                    if (VP.Controller.Project.LineStiffeners.Count(m => m.IsSelected) > 0)
                    {
                        res.Insert(0, "Selected");
                    }
                    return res;
                }

                if (propertyName.Contains("Plot"))
                {
                    List<string> plotNames = new List<string>();
                    // The plot number is the last character of the property name, so this only
                    // works for Plot1 to Plot9.
                    int plotNum = int.Parse(propertyName[propertyName.Length - 1].ToString());

                    List<string> plots = new List<string>();
                    // Results held by other slots are excluded so each result can be chosen once;
                    // this slot's own value stays available.
                    for (int i = 0; i < mCurrentResults.Count; i++)
                    {
                        if (i != plotNum - 1)
                        {
                            plots.Add(mCurrentResults[i]);
                        }
                    }

                    foreach (string key in ForceResults.Keys)
                    {
                        if (isUsed(key) && !plots.Contains(key))
                        {
                            plotNames.Add(key);
                        }

                    }

                    foreach (string key in DisplacementResults.Keys)
                    {
                        if (isUsed(key) && !plots.Contains(key))
                        {
                            plotNames.Add(key);
                        }

                    }

                    // "Not Used" always comes first so every plot can be cleared.
                    plotNames.Insert(0, "Not Used");
                    return plotNames;
                }
            }
            return new List<string>();
        }

        /// <summary>
        /// Determines whether the given property is visible in the properties window
        /// </summary>
        /// <param name="propertyName">The property to check if currently visible</param>
        /// <param name="categoryName">The category that this property belongs to</param>
        /// <returns>False if the property should not be visible, true otherwise</returns>
        public override bool Visible(string propertyName, string categoryName)
        {
            if (!VP.Controller.IsProjectOpen)
            {
                return false;
            }
            return base.Visible(propertyName, categoryName);
        }

        /// <summary>
        /// Called when the property has been changed by the graph filter
        /// </summary>
        /// <param name="propertyName">The property being updated</param>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            // Every property change redraws the graph, including changes raised from the plot
            // setters.
            SetupGraph();
        }

        /// <summary>
        /// Setups the graph if it is visible
        /// </summary>
        private void SetupGraphIfVisible()
        {
            if (BaseGraphics.ActiveViewType == GraphicMode.MemberGraph)
            {
                SetupGraph();
            }
        }

        /// <summary>
        /// Setups the member graph
        /// </summary>
        private void SetupGraph()
        {
            if (mView != null)
            {
                mView.SetupGraph(this, null, 0, 0);
            }
        }

        /// <summary>
        /// Resets the member graph filter
        /// </summary>
        private void Reset()
        {
            mCurrentResults.Clear();
            mMemberName = null;
            // Without an open project the plot list stays empty until a later reset.
            if (VP.Controller.IsProjectOpen)
            {
                SetupMemberPlotFilter();
            }
        }

        /// <summary>
        /// Sets up the member list and the updates the result plots.
        /// </summary>
        private void SetupMemberPlotFilter()
        {
            updateCurrentResultPlots();
        }

        /// <summary>
        /// Updates the set of custom result plots based on the current set
        /// </summary>
        private void updateCurrentResultPlots()
        {
            // Add the result names
            mCurrentResults.Clear();
            // Reads columns 0 to MAX_SUBGRAPH_COUNT - 1 of row 0; the row has six columns, so a
            // MAX_SUBGRAPH_COUNT above six would index past the end. Empty strings mark unused
            // slots and are skipped.
            for (int i = 0; i < PlotBase.MAX_SUBGRAPH_COUNT; i++)
            {
                if (MemberGraphStyleSettings[0, i].Length > 0)
                {
                    mCurrentResults.Add(MemberGraphStyleSettings[0, i]);
                }
            }
        }

        private static bool isUsed(string result)
        {
            if (!VP.Controller.IsProjectOpen)
            {
                return false;
            }
            if (result == "Shear" || result == "Moment" || result == "Torsion" || result == "Displacement")
            {
                return true;
            }
            // Reached only for names outside the four known results; release builds still report
            // them as used.
            Debugging.AssertCondition(false, "Bad result string in MemberGraphFilter");
            return true;
        }

        public static string DispName(MemberDisplacement disp)
        {

            if (DisplacementResults.Values.Contains(disp))
            {
                return DisplacementResults.First(k => k.Value == disp).Key;
            }
            // Returns an empty string for values with no entry, which updateCurrentResultPlots
            // treats as an unused slot.
            return "";
        }

        public static string ForceName(MemberForce disp)
        {

            if (ForceResults.Values.Contains(disp))
            {
                return ForceResults.First(k => k.Value == disp).Key;
            }
            return "";
        }

    }
}
