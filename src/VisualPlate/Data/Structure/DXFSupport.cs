/*
 * Converts ASCII DXF text into model geometry and writes model geometry back out as DXF.
 * ReadEntities pairs code and value lines into Entity records from the ENTITIES section.
 * GetCadFileCounts summarises those records per layer and finds the coordinate extents.
 * GetCadObjects runs Take once per kind of object, each time with a type filter and a converter,
 * and curves become polygons through Ellipse and Polyline using the caller's segment count.
 * WriteCADFile emits a layer table and entities through Pair, At and Start, as alternating code
 * and value lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;

namespace IXRARIX.VisualPlate.Data.Structure
{
    /// <summary>
    /// Reads and writes the ASCII DXF drawings of Model.ImportDxf and Model.ExportDxf. It reads
    /// the ENTITIES section: POINT, LINE, ARC, CIRCLE, ELLIPSE, LWPOLYLINE, POLYLINE (with its
    /// VERTEX records), SOLID and HATCH (polyline, line and arc boundaries). It writes an R12
    /// drawing: a LAYER table, then POINT, LINE, closed POLYLINE and CIRCLE entities.
    /// </summary>
    public class DXFSupport
    {
        /// <summary>
        /// The class keeps no instance state, so one shared instance serves every caller.
        /// </summary>
        public static DXFSupport Instance { get; } = new DXFSupport();

        /// <summary>
        /// What one layer of a drawing holds, for the import dialog.
        /// </summary>
        public class CadFileInformation
        {
            /// <summary>
            /// The entity's code 8 value, or "0" when the entity has no code 8.
            /// </summary>
            public string Layer { get; set; }
            public int Points { get; set; }
            public int Lines { get; set; }
            public int Arcs { get; set; }
            public int Circles { get; set; }
            public int Ellipses { get; set; }
            /// <summary>
            /// This count covers LWPOLYLINE and POLYLINE together, open or closed, while import
            /// takes only closed ones. Solids counts SOLID and HATCH together.
            /// </summary>
            public int Polylines { get; set; }
            public int Solids { get; set; }
        }

        /// <summary>
        /// The layer each kind of model object is imported from; null takes every layer.
        /// </summary>
        public class LayerChoice
        {
            /// <summary>
            /// Every property defaults to null, so a new LayerChoice takes every layer for every
            /// kind of object.
            /// </summary>
            public string LoadPoints { get; set; }
            public string PointSupports { get; set; }
            public string Vertices { get; set; }
            public string LineSupports { get; set; }
            public string Beams { get; set; }
            public string Slabs { get; set; }
        }

        /// <summary>
        /// One group code of an entity and its value.
        /// </summary>
        private class GroupCode
        {
            /// <summary>
            /// The value is kept as trimmed text and parsed only when a caller reads it as a
            /// number, so text codes such as names cost nothing.
            /// </summary>
            public readonly int Code;
            public readonly string Value;

            public GroupCode(int code, string value)
            {
                Code = code;
                Value = value;
            }
        }

        /// <summary>
        /// One entity: its type, its layer and its group codes in file order.
        /// </summary>
        private class Entity
        {
            /// <summary>
            /// The code 0 value, such as "LINE".
            /// </summary>
            public string Type;
            /// <summary>
            /// DXF's default layer, kept when the entity has no code 8.
            /// </summary>
            public string Layer = "0";
            /// <summary>
            /// Codes stay in file order, which Polyline relies on to attach each 20 and 42 to the
            /// preceding 10, and which Hatch relies on to split paths and edges.
            /// </summary>
            public readonly List<GroupCode> Codes = new List<GroupCode>();

            /// <summary>
            /// Parses each value of that code with Number, so a non-numeric value throws
            /// FormatException when it is read.
            /// </summary>
            public IEnumerable<double> All(int code) => Codes.Where(c => c.Code == code).Select(c => Number(c.Value));

            /// <summary>
            /// The first occurrence wins, and otherwise is used when the code is absent.
            /// </summary>
            public double Get(int code, double otherwise = 0.0) => All(code).DefaultIfEmpty(otherwise).First();

            /// <summary>
            /// Point(10) reads codes 10, 20 and 30, and Point(11) reads 11, 21 and 31. A missing
            /// coordinate becomes 0.
            /// </summary>
            public Point3D Point(int code) => new Point3D(Get(code), Get(code + 10), Get(code + 20));
        }

        //--------------------------------------------------------------------------
        // Reading

        public void GetCadFileCounts(string filePath, out List<CadFileInformation> info, out Point3D min, out Point3D max)
        {
            var entities = ReadEntities(filePath);
            // GroupBy keeps layers in order of first appearance and compares names exactly. An
            // entity of an uncounted type, such as TEXT, still creates a layer row whose counts
            // are all zero.
            info = entities.GroupBy(e => e.Layer).Select(g => new CadFileInformation
            {
                Layer = g.Key,
                Points = g.Count(e => e.Type == "POINT"),
                Lines = g.Count(e => e.Type == "LINE"),
                Arcs = g.Count(e => e.Type == "ARC"),
                Circles = g.Count(e => e.Type == "CIRCLE"),
                Ellipses = g.Count(e => e.Type == "ELLIPSE"),
                Polylines = g.Count(e => e.Type == "LWPOLYLINE" || e.Type == "POLYLINE"),
                Solids = g.Count(e => e.Type == "SOLID" || e.Type == "HATCH"),
            }).ToList();
            // A POLYLINE's vertex coordinates are stored on the polyline itself, so they count
            // toward the extents. With no coordinates at all, DefaultIfEmpty makes both corners
            // the origin instead of letting Min throw.
            var xs = entities.SelectMany(e => e.All(10).Concat(e.All(11))).DefaultIfEmpty(0.0).ToList();
            var ys = entities.SelectMany(e => e.All(20).Concat(e.All(21))).DefaultIfEmpty(0.0).ToList();
            var zs = entities.SelectMany(e => e.All(30).Concat(e.All(31))).DefaultIfEmpty(0.0).ToList();
            min = new Point3D(xs.Min(), ys.Min(), zs.Min());
            max = new Point3D(xs.Max(), ys.Max(), zs.Max());
        }

        /// <summary>
        /// The objects of the drawing by the kind of model object they become, each with its
        /// layer. Arcs come as the line from their start to their end; circles, ellipses and arcs
        /// in outlines are divided into arcSegments parts. Only closed polylines are outlines.
        /// </summary>
        public void GetCadObjects(string filePath,
            bool importLoadPoints, out List<Tuple<Point3D, string>> loadPoints,
            bool importPointSupports, out List<Tuple<Point3D, string>> pointSupports,
            bool importVertices, out List<Tuple<Point3D, string>> vertices,
            bool importLineSupportLines, out List<Tuple<Line3D, string>> lineSupportLines,
            bool importBeamLines, out List<Tuple<Line3D, string>> beamLines,
            bool importLineSupportArcs, out List<Tuple<Line3D, string>> lineSupportArcs,
            bool importBeamArcs, out List<Tuple<Line3D, string>> beamArcs,
            bool importSlabCircles, out List<Tuple<Polygon3D, string>> slabCircles,
            bool importSlabEllipses, out List<Tuple<Polygon3D, string>> slabEllipses,
            bool importSlabPolylines, out List<Tuple<Polygon3D, string>> slabPolylines,
            bool importSlabSolids, out List<Tuple<Polygon3D, string>> slabSolids,
            LayerChoice layers, int arcSegments)
        {
            // The file is read again on each call, independently of GetCadFileCounts.
            var entities = ReadEntities(filePath);
            // A null choice takes every layer for every kind of object.
            layers = layers ?? new LayerChoice();

            // Each Take filters the same entity list on its own, so one entity can feed several
            // outputs when several flags and layer choices allow it.
            loadPoints = Take(entities, importLoadPoints, layers.LoadPoints, Is("POINT"), PointOf);
            pointSupports = Take(entities, importPointSupports, layers.PointSupports, Is("POINT"), PointOf);
            vertices = Take(entities, importVertices, layers.Vertices, Is("POINT"), PointOf);
            lineSupportLines = Take(entities, importLineSupportLines, layers.LineSupports, Is("LINE"), LineOf);
            beamLines = Take(entities, importBeamLines, layers.Beams, Is("LINE"), LineOf);
            // Arcs reuse the layer choices of lines, so the line-support and beam choices govern
            // both sources.
            lineSupportArcs = Take(entities, importLineSupportArcs, layers.LineSupports, Is("ARC"), ArcLine);
            beamArcs = Take(entities, importBeamArcs, layers.Beams, Is("ARC"), ArcLine);
            // The radius (40) is passed as a major axis along X with ratio 1 over a full turn.
            // Radius 2 with 36 segments gives 36 corners 10° apart, the first at the center plus
            // (2, 0).
            slabCircles = Take(entities, importSlabCircles, layers.Slabs, Is("CIRCLE"), e => Outline(Ellipse(e.Point(10), new Point3D(e.Get(40), 0), 1.0, 0.0, 2 * Math.PI, arcSegments)));
            // Missing values default to a ratio of 1 and a full turn from 0 to 2π. Code 11 is the
            // major axis end relative to the center.
            slabEllipses = Take(entities, importSlabEllipses, layers.Slabs, Is("ELLIPSE"), e => Outline(Ellipse(e.Point(10), e.Point(11), e.Get(40, 1.0), e.Get(41), e.Get(42, 2 * Math.PI), arcSegments)));
            // Only bit 1 of code 70 marks a polyline as closed: 1 or 129 pass, while 0 or a
            // missing 70 leaves the polyline out.
            slabPolylines = Take(entities, importSlabPolylines, layers.Slabs, e => Is("LWPOLYLINE", "POLYLINE")(e) && ((int)e.Get(70) & 1) != 0, e => Outline(Polyline(e.Codes, arcSegments)));
            // A SOLID gives one outline and a HATCH gives one per usable path. Each outline still
            // has to pass Outline's IsWellDefined check.
            slabSolids = Take(entities, importSlabSolids, layers.Slabs, Is("SOLID", "HATCH"), e => e.Type == "SOLID" ? Outline(Solid(e)) : Hatch(e, arcSegments).SelectMany(Outline));
        }

        /// <summary>
        /// Each object that make makes of the entities of kind on layer (null takes every layer),
        /// with its entity's layer; none when it is not wanted.
        /// </summary>
        private static List<Tuple<T, string>> Take<T>(List<Entity> entities, bool wanted, string layer, Func<Entity, bool> kind, Func<Entity, IEnumerable<T>> make)
            => !wanted ? new List<Tuple<T, string>>()
                : entities.Where(e => kind(e) && (layer == null || string.Equals(e.Layer, layer, StringComparison.OrdinalIgnoreCase)))
                    .SelectMany(e => make(e).Select(o => Tuple.Create(o, e.Layer))).ToList();

        /// <summary>
        /// The type is matched exactly and case-sensitively against the trimmed code 0 value.
        /// </summary>
        private static Func<Entity, bool> Is(params string[] types) => e => types.Contains(e.Type);

        private static IEnumerable<Point3D> PointOf(Entity e) => new[] { e.Point(10) };

        private static IEnumerable<Line3D> LineOf(Entity e) => new[] { new Line3D(e.Point(10), e.Point(11)) };

        /// <summary>
        /// A polygon whose IsWellDefined is false is dropped rather than passed on.
        /// </summary>
        private static IEnumerable<Polygon3D> Outline(Polygon3D p) => p.IsWellDefined ? new[] { p } : Array.Empty<Polygon3D>();

        /// <summary>
        /// Angles 50 and 51 are in degrees. Center (0, 0, 1), radius 2, 0° to 90° gives the line
        /// (2, 0, 1) to (0, 2, 1), and the arc's bulge is discarded.
        /// </summary>
        private static IEnumerable<Line3D> ArcLine(Entity e)
        {
            Point3D c = e.Point(10);
            double r = e.Get(40), a0 = e.Get(50).ToRadians(), a1 = e.Get(51).ToRadians();
            yield return new Line3D(new Point3D(c.X + r * Math.Cos(a0), c.Y + r * Math.Sin(a0), c.Z), new Point3D(c.X + r * Math.Cos(a1), c.Y + r * Math.Sin(a1), c.Z));
        }

        /// <summary>
        /// An ellipse (or circle) about center from the parameter start to end; major is the end of
        /// the major axis from the center, ratio the minor over the major axis.
        /// </summary>
        private static Polygon3D Ellipse(Point3D center, Point3D major, double ratio, double start, double end, int segments)
        {
            // Wraps the end past the start, so start 3π/2 and end π/2 runs through 0 to 5π/2.
            // Equal angles give a full turn.
            if (end <= start)
                end += 2 * Math.PI;
            // Fewer than three corners could not make an outline.
            int n = Math.Max(3, segments);
            double mx = major.X, my = major.Y;
            // Corner i sits at parameter i/n of the sweep, so the end angle itself is never
            // emitted. A full circle does not repeat its first corner, and a partial arc leaves
            // its end point to whatever follows.
            return new Polygon3D(Enumerable.Range(0, n).Select(i =>
            {
                double t = start + (end - start) * i / n, c = Math.Cos(t), s = Math.Sin(t) * ratio;
                // The formula is the center plus the major axis times cos t, plus the major axis
                // turned 90° and scaled by ratio, times sin t. The Z value comes from the center
                // alone.
                return (IPoint3D)new Point3D(center.X + mx * c - my * s, center.Y + my * c + mx * s, center.Z);
            }));
        }

        /// <summary>
        /// A closed outline from the vertices (10, 20) and bulges (42, after their vertex) of codes.
        /// </summary>
        private static Polygon3D Polyline(IEnumerable<GroupCode> codes, int segments)
        {
            // The two lists grow together, one bulge per corner.
            var corners = new List<Point3D>();
            var bulges = new List<double>();
            foreach (var groupCode in codes)
            {
                int code = groupCode.Code;
                string value = groupCode.Value;
                // Each 10 starts a new corner with bulge 0. A 20 or 42 then fills in the latest
                // corner, and one that comes before any 10 is ignored.
                if (code == 10)
                {
                    corners.Add(new Point3D(Number(value), 0));
                    bulges.Add(0.0);
                }
                else if (code == 20 && corners.Count > 0)
                    corners[corners.Count - 1].Y = Number(value);
                else if (code == 42 && corners.Count > 0)
                    bulges[bulges.Count - 1] = Number(value);
            }
            // A repeated closing vertex is dropped, because the wrap-around edge below already
            // closes the outline and would otherwise give an edge of zero length.
            if (corners.Count > 1 && corners[0].IsSameLocation(corners[corners.Count - 1]))
                corners.RemoveAt(corners.Count - 1);
            // A bulge b means an included angle of 4·atan(b): 1 gives π (a half circle) and 0
            // gives a straight edge. The index wraps, so the last corner joins the first using its
            // own bulge.
            var arcs = corners.Select((p, i) => (IArc2D)new Arc2D(p, corners[(i + 1) % corners.Count], 4 * Math.Atan(bulges[i])));
            // Integer division with a floor of 1: 36 segments passes 9, and 2 passes 1.
            return new Polygon3D(arcs, Math.Max(1, segments / 4), 1e-9, false);
        }

        /// <summary>
        /// A SOLID's corners come in the order first, second, fourth, third; a triangle repeats
        /// the third.
        /// </summary>
        private static Polygon3D Solid(Entity e)
        {
            // Reordered to walk the edge in sequence.
            var corners = new List<IPoint3D> { e.Point(10), e.Point(11), e.Point(13), e.Point(12) };
            // Each corner that repeats the previous one is dropped. With the fourth corner equal
            // to the third, as in a triangle, three corners remain.
            return new Polygon3D(corners.Where((p, i) => i == 0 || !p.IsSameLocation(corners[i - 1])));
        }

        /// <summary>
        /// The outlines of a HATCH's boundary paths: polyline paths, and paths of line and arc
        /// edges. Paths of other edges are left out.
        /// </summary>
        private static IEnumerable<Polygon3D> Hatch(Entity e, int segments)
        {
            var codes = e.Codes;
            // Code 91 gives the number of boundary paths. Without it the count is zero and nothing
            // is yielded.
            int i = codes.FindIndex(c => c.Code == 91);
            int paths = i < 0 ? 0 : (int)Number(codes[i].Value);
            for (int p = 0; p < paths && i >= 0; p++)
            {
                // Each search starts after the previous hit, so the paths are taken in file order.
                i = codes.FindIndex(i + 1, c => c.Code == 92);
                if (i < 0)
                    yield break;
                int flags = (int)Number(codes[i].Value);
                // A path ends at the next 92, or at code 75, which begins the hatch's style and
                // pattern data after the last path. Otherwise that data, including seed points
                // coded 10 and 20, would be read as corners of the last path.
                int next = codes.FindIndex(i + 1, c => c.Code == 92 || c.Code == 75);
                var path = codes.GetRange(i + 1, (next < 0 ? codes.Count : next) - i - 1);
                // Bit 2 marks a polyline path. Its 10, 20 and 42 codes read exactly like a
                // polyline's.
                if ((flags & 2) != 0)
                {
                    yield return Polyline(path, segments);
                    continue;
                }
                var corners = new List<IPoint3D>();
                bool usable = true;
                // Each 72 starts an edge, and its value is the edge type.
                for (int k = 0; k < path.Count; k++)
                {
                    if (path[k].Code != 72)
                        continue;
                    var edge = new Entity();
                    // An edge's codes stop at the next 72, or at 97, which follows the edges, so
                    // that later data does not join the last edge.
                    edge.Codes.AddRange(path.Skip(k + 1).TakeWhile(c => c.Code != 72 && c.Code != 97));
                    int type = (int)Number(path[k].Value);
                    // A line edge adds only its start point, because its end is the start of the
                    // next edge.
                    if (type == 1)
                        corners.Add(edge.Point(10));
                    else if (type == 2)
                    {
                        // A clockwise arc is the anticlockwise one of the mirrored angles, drawn
                        // mirrored back (ratio -1).
                        bool clockwise = edge.Get(73, 1) == 0;
                        // When code 73 is missing it defaults to 1, meaning anticlockwise. Angles
                        // are read in degrees.
                        double a0 = edge.Get(50).ToRadians(), a1 = edge.Get(51).ToRadians();
                        // For a clockwise arc from 90° to 0° with radius r, the sweep runs from
                        // −π/2 to 0, and y = cy − r·sin t starts at (cx, cy + r) and moves toward
                        // (cx + r, cy).
                        var arc = Ellipse(edge.Point(10), new Point3D(edge.Get(40), 0), clockwise ? -1.0 : 1.0, clockwise ? -a0 : a0, clockwise ? -a1 : a1, segments);
                        corners.AddRange(arc.CornerPoints);
                    }
                    else
                        usable = false;
                }
                // A single ellipse or spline edge makes the whole path unusable, and it is left
                // out.
                if (usable)
                    yield return new Polygon3D(corners);
            }
        }

        /// <summary>
        /// The entities of the ENTITIES section; a POLYLINE takes its flags (70) and the vertices
        /// of its VERTEX records.
        /// </summary>
        private static List<Entity> ReadEntities(string filePath)
        {
            // Lines are read as pairs of a group code and its value, and a trailing odd line is
            // ignored. A code line that is not an integer makes int.Parse throw FormatException.
            var lines = File.ReadAllLines(filePath);
            var entities = new List<Entity>();
            bool inEntities = false;
            Entity current = null, polyline = null;
            for (int i = 0; i + 1 < lines.Length; i += 2)
            {
                int code = int.Parse(lines[i].Trim(), CultureInfo.InvariantCulture);
                string value = lines[i + 1].Trim();
                // Every code 0 closes the current record, so codes between records are never
                // attached to anything.
                if (code == 0)
                {
                    current = null;
                    // The section name sits in the value of the pair that follows.
                    if (value == "SECTION")
                        inEntities = i + 3 < lines.Length && lines[i + 3].Trim() == "ENTITIES";
                    else if (value == "ENDSEC")
                        inEntities = false;
                    else if (inEntities && value == "VERTEX" && polyline != null)
                        current = new Entity { Type = "VERTEX" };
                    else if (inEntities)
                    {
                        // Any other entity ends a POLYLINE's run of vertices. SEQEND ends it too
                        // and is not kept as an entity.
                        polyline = null;
                        if (value != "SEQEND")
                        {
                            current = new Entity { Type = value };
                            entities.Add(current);
                            // From here on, each VERTEX's 10, 20 and 42 go onto this POLYLINE, and
                            // only code 70 of the POLYLINE's own header is kept, so a header point
                            // never becomes a corner. A VERTEX's layer and its other codes stay on
                            // a record that is not listed.
                            if (value == "POLYLINE")
                                polyline = current;
                        }
                    }
                }
                else if (current != null && code == 8)
                    current.Layer = value;
                else if (current?.Type == "VERTEX" && (code == 10 || code == 20 || code == 42))
                    polyline.Codes.Add(new GroupCode(code, value));
                else if (current != null && (current != polyline || code == 70))
                    current.Codes.Add(new GroupCode(code, value));
            }
            // Holds only entities from the ENTITIES section, in file order, with VERTEX and SEQEND
            // records folded away.
            return entities;
        }

        /// <summary>
        /// Uses invariant culture with exponents allowed, so "1.5e3" gives 1500 and "1,5" throws.
        /// </summary>
        private static double Number(string value) => double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);

        //--------------------------------------------------------------------------
        // Writing

        /// <summary>
        /// Writes the points, lines, outlines and circles (radius, center) on their layers; the
        /// circles go on the outlines' layer.
        /// </summary>
        public void WriteCADFile(string filePath,
            List<IPoint3D> loadPoints, string loadPointLayer,
            List<IPoint3D> pointSupports, string pointSupportLayer,
            List<IPoint3D> vertices, string vertexLayer,
            List<ILine3D> beams, string beamLayer,
            List<ILine3D> lineSupports, string lineSupportLayer,
            List<IPolygon3D> areas, string areaLayer,
            List<Tuple<double, IPoint3D>> circles)
        {
            // The list indexes are fixed: 0 load points, 1 point supports, 2 vertices, 3 beams, 4
            // line supports and 5 areas. A null or empty layer becomes "0".
            var layers = new[] { loadPointLayer, pointSupportLayer, vertexLayer, beamLayer, lineSupportLayer, areaLayer }
                .Select(l => string.IsNullOrEmpty(l) ? "0" : l).ToList();
            // The writer creates the file or overwrites an existing one, and it is closed when the
            // block ends.
            using (var w = new StreamWriter(filePath))
            {
                Pair(w, 0, "SECTION");
                Pair(w, 2, "TABLES");
                Pair(w, 0, "TABLE");
                Pair(w, 2, "LAYER");
                // A name shared by several kinds gets one LAYER record, and code 70 gives the
                // number of distinct records.
                Pair(w, 70, layers.Distinct().Count());
                foreach (var layer in layers.Distinct())
                {
                    Pair(w, 0, "LAYER");
                    Pair(w, 2, layer);
                    Pair(w, 70, 0);
                    // Each layer gets colour 7 and the CONTINUOUS line type.
                    Pair(w, 62, 7);
                    Pair(w, 6, "CONTINUOUS");
                }
                Pair(w, 0, "ENDTAB");
                Pair(w, 0, "ENDSEC");
                Pair(w, 0, "SECTION");
                Pair(w, 2, "ENTITIES");
                // Here k doubles as the layer index for each point list.
                var pointLists = new[] { loadPoints, pointSupports, vertices };
                for (int k = 0; k < pointLists.Length; k++)
                    foreach (var p in pointLists[k])
                    {
                        Start(w, "POINT", layers[k]);
                        At(w, 10, p);
                    }
                var lineLists = new[] { beams, lineSupports };
                for (int k = 0; k < lineLists.Length; k++)
                    foreach (var l in lineLists[k])
                    {
                        // Beams use layer index 3 and line supports use index 4.
                        Start(w, "LINE", layers[3 + k]);
                        At(w, 10, l.StartPoint);
                        At(w, 11, l.EndPoint);
                    }
                foreach (var area in areas)
                {
                    Start(w, "POLYLINE", layers[5]);
                    // Code 66 = 1 announces that VERTEX records follow, and the header point is
                    // zero. Code 70 = 1 sets the closed bit, which import requires before it makes
                    // a slab.
                    Pair(w, 66, 1);
                    At(w, 10, new Point3D());
                    Pair(w, 70, 1);
                    // One vertex is written per corner, with no bulges and no repeated closing
                    // vertex.
                    foreach (var p in area.CornerPoints)
                    {
                        Start(w, "VERTEX", layers[5]);
                        At(w, 10, p);
                    }
                    Start(w, "SEQEND", layers[5]);
                }
                foreach (var circle in circles)
                {
                    // Circles share the area layer. Item1 is the radius and Item2 the center.
                    Start(w, "CIRCLE", layers[5]);
                    At(w, 10, circle.Item2);
                    Pair(w, 40, circle.Item1);
                }
                Pair(w, 0, "ENDSEC");
                Pair(w, 0, "EOF");
            }
        }

        /// <summary>
        /// Writes the code line, then the value line, using "\n" endings and invariant culture, so
        /// 0.1 is written as "0.1" in any UI culture.
        /// </summary>
        private static void Pair(StreamWriter w, int code, object value) => w.Write("{0}\n{1}\n", code, Convert.ToString(value, CultureInfo.InvariantCulture));

        /// <summary>
        /// Writes X, Y and Z under code, code+10 and code+20. For example, 10 gives 10, 20 and 30,
        /// which Entity.Point reads back.
        /// </summary>
        private static void At(StreamWriter w, int code, IPoint3D p)
        {
            Pair(w, code, p.X);
            Pair(w, code + 10, p.Y);
            Pair(w, code + 20, p.Z);
        }

        /// <summary>
        /// Every entity opens with its type and its layer before any of its own codes.
        /// </summary>
        private static void Start(StreamWriter w, string type, string layer)
        {
            Pair(w, 0, type);
            Pair(w, 8, layer);
        }
    }
}
