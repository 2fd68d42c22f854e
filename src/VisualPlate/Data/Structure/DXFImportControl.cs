/*
 * Gathers the user's DXF import settings as properties for an inspector grid, shown under rows
 * that describe the drawing's layers and extents. The constructor takes the slab, beam and
 * line-support templates from the model and renames them. SetInitialCounts must run before the
 * grid is shown, because the layer rows and every layer drop-down are built from what it stores.
 * CollectInput passes the object to the caller's callback, and the caller then reads the import
 * flags, ImportLayers, placement values and templates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data;
using IXRARIX.UI.Inspector;

namespace IXRARIX.VisualPlate.Data.Structure
{
    /// <summary>
    /// The program's DXF import dialog: the options of Model.ImportDxf in a property grid, under
    /// what each layer of the drawing holds and its extents. The new objects take the model's
    /// next templates under the default name prefixes.
    /// </summary>
    public class DXFImportControl : UIObject, IDXFImportControl
    {
        /// <summary>
        /// The layer choice that takes every layer.
        /// </summary>
        public const string AllLayers = "<All layers>";

        /// <summary>
        /// The callback that displays this object. CollectInput returns its answer unchanged, so
        /// every property value stands as the user left it whatever the answer.
        /// </summary>
        private readonly Func<UIObject, bool> mCollect;
        /// <summary>
        /// Starts empty, so before SetInitialCounts the grid shows no layer rows and each drop-down
        /// offers only AllLayers.
        /// </summary>
        private List<DXFSupport.CadFileInformation> mInfo = new List<DXFSupport.CadFileInformation>();
        /// <summary>
        /// Until SetInitialCounts runs, both extent rows show the origin.
        /// </summary>
        private Point3D mMinimum = new Point3D(), mMaximum = new Point3D();

        /// <summary>
        /// collect shows the options to the user: true for OK, false for Cancel.
        /// </summary>
        public DXFImportControl(Model.Model model, Func<UIObject, bool> collect)
        {
            // Each template is whatever object the model's property returns, and its name is then
            // overwritten with the matching default prefix.
            mCollect = collect;
            Slab = model.NextAreaTemplate;
            Slab.Name = Model.Model.DefaultAreaNamePrefix.Text;
            Beam = model.NextLineStiffenerTemplate;
            Beam.Name = Model.Model.DefaultBeamNamePrefix.Text;
            LineSupport = model.NextLineSupportTemplate;
            LineSupport.Name = Model.Model.DefaultLineSupportNamePrefix.Text;
        }

        /// <summary>
        /// The arguments match the three outputs of DXFSupport.GetCadFileCounts. The list is stored
        /// by reference and not copied, so later changes to it show in the rows.
        /// </summary>
        public void SetInitialCounts(List<DXFSupport.CadFileInformation> info, Point3D minimum, Point3D maximum)
        {
            mInfo = info;
            mMinimum = minimum;
            mMaximum = maximum;
        }

        /// <summary>
        /// True only when the callback reports OK.
        /// </summary>
        public bool CollectInput() => mCollect(this);

        #region Drawing

        /// <summary>
        /// A row for each layer with what it holds, then the drawing's extents.
        /// </summary>
        public override IEnumerable<IXRARIXPropertyInfo> BrowsableProperties()
        {
            // Rows are yielded lazily, in this order: one per layer in mInfo order, the two corner
            // rows, and then the base class's rows.
            foreach (var layer in mInfo)
            {
                // Kinds with a zero count are left out. A layer with 3 lines and 2 polylines reads
                // "3 lines, 2 polylines", and a layer with none of the counted kinds gets empty
                // text.
                var counts = new List<string>();
                Count(counts, layer.Points, "points");
                Count(counts, layer.Lines, "lines");
                Count(counts, layer.Arcs, "arcs");
                Count(counts, layer.Circles, "circles");
                Count(counts, layer.Ellipses, "ellipses");
                Count(counts, layer.Polylines, "polylines");
                Count(counts, layer.Solids, "solids and hatches");
                yield return new ReadOnlyPropertyInfo("Layer " + layer.Layer, layer.Layer, "What the layer holds.", "Drawing", string.Join(", ", counts));
            }
            yield return new ReadOnlyPropertyInfo("Minimum", "Lowest corner", "The lowest coordinates of the drawing, in its units.", "Drawing", Corner(mMinimum));
            yield return new ReadOnlyPropertyInfo("Maximum", "Highest corner", "The highest coordinates of the drawing, in its units.", "Drawing", Corner(mMaximum));
            foreach (var row in base.BrowsableProperties())
                yield return row;
        }

        /// <summary>
        /// Only positive counts add text.
        /// </summary>
        private static void Count(List<string> counts, int count, string what)
        {
            if (count > 0)
                counts.Add(count.ToString(CultureInfo.CurrentCulture) + " " + what);
        }

        /// <summary>
        /// G6 keeps six significant digits in the user's culture, so (1234.5678, 0.5, 0) shows as
        /// "1234.57, 0.5, 0" under en-US.
        /// </summary>
        private static string Corner(Point3D p) => string.Format(CultureInfo.CurrentCulture, "{0:G6}, {1:G6}, {2:G6}", p.X, p.Y, p.Z);

        /// <summary>
        /// The propertyName is ignored, so every StringComboBox property offers the same list:
        /// AllLayers first, then the layer names in mInfo order.
        /// </summary>
        public override IReadOnlyList<string> StringDropDownOptions(string propertyName) =>
            new[] { AllLayers }.Concat(mInfo.Select(i => i.Layer)).ToList();

        #endregion

        #region What to import

        /// <summary>
        /// Slab sources default to on, and every other source defaults to off.
        /// </summary>
        [Category("Import"), DisplayName("Slabs from polylines"), Description("Closed polylines become slabs.")]
        public bool ImportSlabPolylines { get; set; } = true;

        [Category("Import"), DisplayName("Slabs from circles")]
        public bool ImportSlabCircles { get; set; } = true;

        [Category("Import"), DisplayName("Slabs from ellipses")]
        public bool ImportSlabEllipse { get; set; } = true;

        [Category("Import"), DisplayName("Slabs from solids and hatches")]
        public bool ImportSlabSolids { get; set; } = true;

        [Category("Import"), DisplayName("Beams from lines")]
        public bool ImportBeamLines { get; set; }

        [Category("Import"), DisplayName("Beams from arcs"), Description("An arc becomes a straight beam from its start to its end.")]
        public bool ImportBeamArcs { get; set; }

        [Category("Import"), DisplayName("Line supports from lines")]
        public bool ImportLineSupportLines { get; set; }

        [Category("Import"), DisplayName("Line supports from arcs"), Description("An arc becomes a straight line support from its start to its end.")]
        public bool ImportLineSupportArcs { get; set; }

        /// <summary>
        /// In DXFSupport.GetCadObjects the three point flags filter independently, so one POINT can
        /// become a point support, a load point and a vertex at once.
        /// </summary>
        [Category("Import"), DisplayName("Point supports from points")]
        public bool ImportPointSupportsPoints { get; set; }

        [Category("Import"), DisplayName("Load points from points")]
        public bool ImportLoadPoints { get; set; }

        [Category("Import"), DisplayName("Vertices from points")]
        public bool ImportVertices { get; set; }

        #endregion

        #region Layers

        /// <summary>
        /// Every layer choice starts at AllLayers, which ImportLayers turns into null.
        /// </summary>
        [Category("Layers"), DisplayName("Slabs"), StringComboBox]
        public string SlabLayer { get; set; } = AllLayers;

        [Category("Layers"), DisplayName("Beams"), StringComboBox]
        public string BeamLayer { get; set; } = AllLayers;

        [Category("Layers"), DisplayName("Line supports"), StringComboBox]
        public string LineSupportLayer { get; set; } = AllLayers;

        [Category("Layers"), DisplayName("Point supports"), StringComboBox]
        public string PointSupportLayer { get; set; } = AllLayers;

        [Category("Layers"), DisplayName("Load points"), StringComboBox]
        public string LoadPointLayer { get; set; } = AllLayers;

        [Category("Layers"), DisplayName("Vertices"), StringComboBox]
        public string VertexLayer { get; set; } = AllLayers;

        /// <summary>
        /// A new LayerChoice is built on each read. AllLayers becomes null, meaning every layer,
        /// and any other text is later matched to layer names case-insensitively.
        /// </summary>
        [Browsable(false)]
        public DXFSupport.LayerChoice ImportLayers => new DXFSupport.LayerChoice
        {
            Slabs = Layer(SlabLayer),
            Beams = Layer(BeamLayer),
            LineSupports = Layer(LineSupportLayer),
            PointSupports = Layer(PointSupportLayer),
            LoadPoints = Layer(LoadPointLayer),
            Vertices = Layer(VertexLayer),
        };

        /// <summary>
        /// For example, "&lt;All layers&gt;" gives null and "Walls" stays "Walls".
        /// </summary>
        private static string Layer(string choice) => choice == AllLayers ? null : choice;

        [Category("Layers"), DisplayName("Layer names in object names"), Description("The new objects' names carry their layer's name.")]
        public bool UserLayerNames { get; set; }

        #endregion

        #region Placement

        /// <summary>
        /// The Units attribute limits the factor to positive values, which keeps it from being
        /// zero.
        /// </summary>
        [Category("Placement"), DisplayName("Unit factor"), Description("The drawing's coordinates are divided by this factor.")]
        [Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double UnitFactor { get; set; } = 1.0;

        [Category("Placement"), DisplayName("Swap Y and Z")]
        public bool SwapYandZ { get; set; }

        /// <summary>
        /// The attribute bounds the value between 3 and 360. DXFSupport also raises anything below
        /// 3 to 3 for ellipses, and gives a quarter of it, at least 1, to polyline bulge arcs.
        /// </summary>
        [Category("Placement"), DisplayName("Arc segments"), Description("The parts a circle is divided into.")]
        [IntValueRange(360, 3)]
        public int ArcCircleSegments { get; set; } = 36;

        [Category("Placement"), DisplayName("Insertion X"), Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.ANY_VALUE)]
        public double InsertionX { get; set; }

        [Category("Placement"), DisplayName("Insertion Y"), Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.ANY_VALUE)]
        public double InsertionY { get; set; }

        [Category("Placement"), DisplayName("Insertion Z"), Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.ANY_VALUE)]
        public double InsertionZ { get; set; }

        /// <summary>
        /// Rebuilt from the three fields on each read, so changing the returned point does not
        /// change the settings.
        /// </summary>
        [Browsable(false)]
        public IPoint3D InsertionPoint => new Point3D(InsertionX, InsertionY, InsertionZ);

        #endregion

        #region Templates

        [Category("Slab"), DisplayName("Thickness"), Description("The thickness of the new slabs.")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double SlabThickness
        {
            // The value has no storage of its own: it reads and writes the Slab template's mesh,
            // so editing it in the grid changes the template directly.
            get { return Slab.Mesh.Thickness; }
            set { Slab.Mesh.Thickness = value; }
        }

        /// <summary>
        /// Set once in the constructor and hidden from the grid. SlabThickness is the only grid
        /// entry that reaches into it.
        /// </summary>
        [Browsable(false)]
        public Area Slab { get; }

        /// <summary>
        /// Unlike the member and area templates, these two are created here at the origin rather
        /// than taken from the model, with the fixed names "LP" and "P".
        /// </summary>
        [Browsable(false)]
        public LoadPoint PointLoadPoint { get; } = new LoadPoint("LP", new Point3D());

        [Browsable(false)]
        public PointSupport PointSupport { get; } = new PointSupport("P", new Point3D());

        [Browsable(false)]
        public Member LineSupport { get; }

        [Browsable(false)]
        public Member Beam { get; }

        #endregion
    }
}
