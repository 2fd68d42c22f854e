/*
 * Presents Model.ExportDxf's options in a property grid and returns what the user picked.
 * SetInitialCounts turns the model's object counts into read-only rows. BrowsableProperties lists
 * those rows ahead of the rows the base class gives. CollectInput hands this object to the
 * caller's delegate, so any option the user edits there is the value the export reads afterwards.
 * Call SetInitialCounts before CollectInput; without it the grid shows the options with no counts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data;
using IXRARIX.UI.Inspector;

namespace IXRARIX.VisualPlate.Data.Structure
{
    /// <summary>
    /// The program's DXF export dialog: the options of Model.ExportDxf in a property grid, under
    /// the counts of the model's objects, all and selected.
    /// </summary>
    public class DXFExportControl : UIObject, IDXFExportControl
    {
        private readonly Func<UIObject, bool> mCollect;
        /// <summary>
        /// Read-only count rows, rebuilt by each SetInitialCounts call. The list stays empty until
        /// the first call.
        /// </summary>
        private readonly List<IXRARIXPropertyInfo> mCounts = new List<IXRARIXPropertyInfo>();

        /// <summary>
        /// collect shows the options to the user: true for OK, false for Cancel.
        /// </summary>
        public DXFExportControl(Func<UIObject, bool> collect)
        {
            mCollect = collect;
        }

        public void SetInitialCounts(int loadPoints, int pointSupports, int vertices, int beams, int lineSupports, int areas,
            int selectedLoadPoints, int selectedPointSupports, int selectedVertices, int selectedBeams, int selectedLineSupports, int selectedAreas)
        {
            // Clearing first means a repeated call replaces the rows instead of adding a second
            // set.
            mCounts.Clear();
            // The rows appear in the order of these calls, slabs first, not in the order of the
            // parameters.
            Count("Slabs", areas, selectedAreas);
            Count("Beams", beams, selectedBeams);
            Count("Line supports", lineSupports, selectedLineSupports);
            Count("Point supports", pointSupports, selectedPointSupports);
            Count("Load points", loadPoints, selectedLoadPoints);
            Count("Vertices", vertices, selectedVertices);
        }

        private void Count(string name, int count, int selected)
        {
            // For example, Count("Slabs", 12, 3) adds a row with the id "Count Slabs" and the
            // value "12 (3 selected)", formatted in the current culture.
            mCounts.Add(new ReadOnlyPropertyInfo("Count " + name, name, "The objects of the model, and how many of them are selected.", "Model",
                string.Format(CultureInfo.CurrentCulture, "{0} ({1} selected)", count, selected)));
        }

        /// <summary>
        /// The delegate's answer is returned as it is: true for OK, false for Cancel.
        /// </summary>
        public bool CollectInput() => mCollect(this);

        /// <summary>
        /// The counts of the model's objects, then the options.
        /// </summary>
        public override IEnumerable<IXRARIXPropertyInfo> BrowsableProperties()
        {
            // The counts come first, so they sit above the options they describe.
            foreach (var row in mCounts)
                yield return row;
            foreach (var row in base.BrowsableProperties())
                yield return row;
        }

        #region What to export

        [Category("Export"), DisplayName("Selected objects only")]
        public bool UseSelectedItems { get; set; }

        /// <summary>
        /// Every kind except vertices is exported by default.
        /// </summary>
        [Category("Export"), DisplayName("Slabs"), Description("Circular slabs are written as circles, the others as closed polylines.")]
        public bool ExportAreas { get; set; } = true;

        [Category("Export"), DisplayName("Beams")]
        public bool ExportBeams { get; set; } = true;

        [Category("Export"), DisplayName("Line supports")]
        public bool ExportLineSupports { get; set; } = true;

        [Category("Export"), DisplayName("Point supports")]
        public bool ExportPointSupports { get; set; } = true;

        [Category("Export"), DisplayName("Load points")]
        public bool ExportLoadPoints { get; set; } = true;

        /// <summary>
        /// Off by default, unlike the other kinds.
        /// </summary>
        [Category("Export"), DisplayName("Vertices")]
        public bool ExportVertices { get; set; }

        #endregion

        #region Layers

        /// <summary>
        /// Default layer names, one for each kind; the user can change them.
        /// </summary>
        [Category("Layers"), DisplayName("Slabs")]
        public string AreaLayer { get; set; } = "SLAB";

        [Category("Layers"), DisplayName("Beams")]
        public string BeamLayer { get; set; } = "BEAM";

        [Category("Layers"), DisplayName("Line supports")]
        public string LineSupportLayer { get; set; } = "LINE_SUPPORT";

        [Category("Layers"), DisplayName("Point supports")]
        public string PointSupportLayer { get; set; } = "POINT_SUPPORT";

        [Category("Layers"), DisplayName("Load points")]
        public string LoadPointLayer { get; set; } = "LOAD_POINT";

        [Category("Layers"), DisplayName("Vertices")]
        public string VertexLayer { get; set; } = "VERTEX";

        #endregion

        #region Scale

        /// <summary>
        /// The attribute limits the value to a positive, unitless number. Example: with 1000, a
        /// coordinate of 2500 is written as 2.5.
        /// </summary>
        [Category("Scale"), DisplayName("Unit factor"), Description("The model's coordinates are divided by this factor.")]
        [Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double UnitFactor { get; set; } = 1.0;

        [Category("Scale"), DisplayName("Swap Y and Z")]
        public bool SwapYandZ { get; set; }

        #endregion
    }
}
