using System.Collections.Generic;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.VisualPlate.Data.Structure
{
    /// <summary>
    /// The DXF import dialog as Model.ImportDxf asks it: it is shown what the drawing holds, then
    /// gives what to import, from which layers, and the templates of the new objects. Coordinates
    /// are divided by UnitFactor, then moved by InsertionPoint.
    /// </summary>
    public interface IDXFImportControl
    {
        void SetInitialCounts(List<DXFSupport.CadFileInformation> info, Point3D minimum, Point3D maximum);

        /// <summary>
        /// Shows the dialog; false when the user cancels it.
        /// </summary>
        bool CollectInput();

        bool ImportLoadPoints { get; }
        bool ImportPointSupportsPoints { get; }
        bool ImportVertices { get; }
        bool ImportLineSupportLines { get; }
        bool ImportBeamLines { get; }
        bool ImportLineSupportArcs { get; }
        bool ImportBeamArcs { get; }
        bool ImportSlabCircles { get; }
        bool ImportSlabEllipse { get; }
        bool ImportSlabPolylines { get; }
        bool ImportSlabSolids { get; }

        DXFSupport.LayerChoice ImportLayers { get; }

        /// <summary>
        /// The parts a circle is divided into.
        /// </summary>
        int ArcCircleSegments { get; }

        bool SwapYandZ { get; }
        double UnitFactor { get; }
        IPoint3D InsertionPoint { get; }

        /// <summary>
        /// The new objects' names carry their layer's name.
        /// </summary>
        bool UserLayerNames { get; }

        Area Slab { get; }
        LoadPoint PointLoadPoint { get; }
        PointSupport PointSupport { get; }
        Member LineSupport { get; }
        Member Beam { get; }
    }

    /// <summary>
    /// The DXF export dialog as Model.ExportDxf asks it: it is shown the counts of all and of the
    /// selected objects, then gives what to export and on which layers. Coordinates are divided by
    /// UnitFactor.
    /// </summary>
    public interface IDXFExportControl
    {
        void SetInitialCounts(int loadPoints, int pointSupports, int vertices, int beams, int lineSupports, int areas,
            int selectedLoadPoints, int selectedPointSupports, int selectedVertices, int selectedBeams, int selectedLineSupports, int selectedAreas);

        /// <summary>
        /// Shows the dialog; false when the user cancels it.
        /// </summary>
        bool CollectInput();

        double UnitFactor { get; }
        bool SwapYandZ { get; }
        bool UseSelectedItems { get; }
        bool ExportLoadPoints { get; }
        bool ExportPointSupports { get; }
        bool ExportVertices { get; }
        bool ExportBeams { get; }
        bool ExportLineSupports { get; }
        bool ExportAreas { get; }
        string LoadPointLayer { get; }
        string PointSupportLayer { get; }
        string VertexLayer { get; }
        string BeamLayer { get; }
        string LineSupportLayer { get; }
        string AreaLayer { get; }
    }
}
