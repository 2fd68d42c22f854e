using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.VisualPlate.Data.Structure;
using Xunit;
using static VisualPlate.Tests.Model.ModelFixture;
using ModelType = IXRARIX.VisualPlate.Data.Structure.Model.Model;

namespace VisualPlate.Tests.Model
{
    /// <summary>
    /// DXF import of a drawing, and an export that imports again to the same model outline.
    /// </summary>
    [Collection("Model")]
    public class DxfTests : IDisposable
    {
        /// <summary>
        /// The import dialog's answer: everything, from the layers the test names.
        /// </summary>
        private sealed class Import : IDXFImportControl
        {
            public Import(ModelType model)
            {
                Slab = model.NextAreaTemplate;
                Beam = model.NextLineStiffenerTemplate;
                LineSupport = model.NextLineSupportTemplate;
            }

            public List<DXFSupport.CadFileInformation> Info;
            public void SetInitialCounts(List<DXFSupport.CadFileInformation> info, Point3D minimum, Point3D maximum) => Info = info;
            public bool CollectInput() => true;
            public bool ImportLoadPoints => true;
            public bool ImportPointSupportsPoints => true;
            public bool ImportVertices => true;
            public bool ImporLineSupportLines => true;
            public bool ImportBeamLines => true;
            public bool ImporLineSupportArcs => true;
            public bool ImportBeamArcs => true;
            public bool ImportSlabCircles => true;
            public bool ImportSlabEllipse => true;
            public bool ImportSlabPolylines => true;
            public bool ImportSlabSolids => true;
            public DXFSupport.LayerChoice ImportLayers { get; set; } = new DXFSupport.LayerChoice
            {
                Slabs = "SLAB", Beams = "BEAM", LineSupports = "WALL", PointSupports = "COL", LoadPoints = "LOAD", Vertices = "VTX"
            };
            public int ArcCircleSegments => 36;
            public bool SwapYandZ { get; set; }
            public double UnitFactor { get; set; } = 1.0;
            public IPoint3D InsertionPoint { get; set; } = new Point3D();
            public bool UserLayerNames => false;
            public Area Slab { get; }
            public LoadPoint PointLoadPoint { get; } = new LoadPoint("LP", new Point3D());
            public PointSupport PointSupport { get; } = new PointSupport("C", new Point3D());
            public Member LineSupport { get; }
            public Member Beam { get; }
        }

        private sealed class Export : IDXFExportControl
        {
            public void SetInitialCounts(int loadPoints, int pointSupports, int vertices, int beams, int lineSupports, int areas,
                int selectedLoadPoints, int selectedPointSupports, int selectedVertices, int selectedBeams, int selectedLineSupports, int selectedAreas)
            {
            }
            public bool CollectInput() => true;
            public double UnitFactor { get; set; } = 1.0;
            public bool SwapYandZ { get; set; }
            public bool UseSelectedItems => false;
            public bool ExportLoadPoints => true;
            public bool ExportPointSupports => true;
            public bool ExportVertices => false;
            public bool ExportBeams => true;
            public bool ExportLineSupports => true;
            public bool ExportAreas => true;
            public string LoadPointLayer => "LOAD";
            public string PointSupporsLayer => "COL";
            public string VertexLayer => "VTX";
            public string BeamLayer => "BEAM";
            public string LineSUpportLayer => "WALL";
            public string AreaLayer => "SLAB";
        }

        private readonly string mFolder = Directory.CreateTempSubdirectory("vp-dxf-").FullName;

        public void Dispose() => Directory.Delete(mFolder, true);

        private string File(string name, params string[] pairs)
        {
            string path = Path.Combine(mFolder, name);
            System.IO.File.WriteAllText(path, string.Join("\n", pairs.SelectMany(p => p.Split(' '))) + "\n");
            return path;
        }

        private static string Outline(ModelType model) => string.Join(" | ", model.Areas.Select(a => Corners(a.OutsideBoundary)).OrderBy(s => s));

        [Fact]
        public void ImportsADrawingAndExportsOneThatImportsToTheSameOutline()
        {
            string drawing = File("plan.dxf",
                "0 SECTION 2 ENTITIES",
                "0 LWPOLYLINE 8 SLAB 90 5 70 1 10 0 20 0 10 20 20 0 10 20 20 10 42 1 10 20 20 20 10 0 20 20",
                "0 CIRCLE 8 SLAB 10 40 20 5 30 0 40 3",
                "0 ELLIPSE 8 SLAB 10 40 20 40 30 0 11 10 21 0 31 0 40 0.5 41 0 42 6.283185307179586",
                "0 SOLID 8 SLAB 10 50 20 0 30 0 11 60 21 0 31 0 12 50 22 10 32 0 13 60 23 10 33 0",
                "0 LINE 8 BEAM 10 5 20 0 30 0 11 5 21 20 31 0",
                "0 ARC 8 WALL 10 0 20 10 30 0 40 10 50 270 51 90",
                "0 POINT 8 COL 10 18 20 18 30 0",
                "0 POINT 8 LOAD 10 10 20 10 30 0",
                "0 POINT 8 OTHER 10 100 20 100 30 0",
                "0 ENDSEC 0 EOF");
            var model = NewModel();
            var import = new Import(model);
            Ok(c => model.ImportDxf(drawing, import, c));

            Assert.Equal(new[] { 3, 1 }, new[] { "SLAB", "OTHER" }.Select(l => import.Info.Single(i => i.Layer == l).Points + import.Info.Single(i => i.Layer == l).Polylines + import.Info.Single(i => i.Layer == l).Circles + import.Info.Single(i => i.Layer == l).Solids));
            Assert.Equal(4, model.Areas.Count);
            // Circles come first, then ellipses (this one of axes 10 and 5), solids and polylines;
            // the bulge of 1 is a half circle of radius 5 beside the right side.
            Assert.Equal(Math.PI * 9, model.Areas[0].NetArea, 0.02 * Math.PI * 9);
            Assert.Equal(Math.PI * 50, model.Areas[1].NetArea, 0.02 * Math.PI * 50);
            Assert.Equal(100.0, model.Areas[2].NetArea, 9);
            Assert.Equal(400 + Math.PI * 25 / 2, model.Areas[3].NetArea, 0.02 * Math.PI * 25);
            Assert.Equal((5.0, 20.0), (model.LineStiffeners.Single().Node2.X, model.LineStiffeners.Single().Node2.Y));
            Assert.Equal((0.0, 0.0, 0.0, 20.0), (Math.Round(model.LineSupports.Single().Node1.X, 9), Math.Round(model.LineSupports.Single().Node1.Y, 9), Math.Round(model.LineSupports.Single().Node2.X, 9), Math.Round(model.LineSupports.Single().Node2.Y, 9)));
            Assert.Equal(18.0, model.PointSupports.Single().X);
            Assert.Equal(10.0, model.LoadPoints.Single().Y);

            // Exported in other units and imported back the same way.
            Ok(c => model.AddCircleBoundary(P(80, 5), 4, 8, c));
            string exported = Path.Combine(mFolder, "out.dxf");
            Assert.True(model.ExportDxf(exported, new Export { UnitFactor = 12 }));
            var again = NewModel();
            Ok(c => again.ImportDxf(exported, new Import(again) { UnitFactor = 1.0 / 12 }, c));
            Assert.Equal(Outline(model), Outline(again));
            Assert.Equal(model.Boundary.NetArea, again.Boundary.NetArea, 6);
            Assert.Equal((model.LineStiffeners.Count, model.LineSupports.Count, model.PointSupports.Count, model.LoadPoints.Count),
                (again.LineStiffeners.Count, again.LineSupports.Count, again.PointSupports.Count, again.LoadPoints.Count));

            // Placed at an insertion point, the drawing moves by it.
            var moved = NewModel();
            Ok(c => moved.ImportDxf(exported, new Import(moved) { UnitFactor = 1.0 / 12, InsertionPoint = new Point3D(100, 50) }, c));
            Assert.Equal((118.0, 68.0), (Math.Round(moved.PointSupports.Single().X, 9), Math.Round(moved.PointSupports.Single().Y, 9)));
        }

        [Fact]
        public void AMissingDrawingIsRefused()
        {
            var model = NewModel();
            Assert.Equal("The requested dxf file could not be found.", Edit(c => model.ImportDxf(Path.Combine(mFolder, "none.dxf"), new Import(model), c)).ErrorMsg);
        }
    }
}
