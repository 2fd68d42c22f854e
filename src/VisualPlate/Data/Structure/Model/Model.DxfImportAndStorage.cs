/*
 * Part of Model covering area storage, DXF import, binary storage, naming prefixes and boundary
 * queries. The nested collections refuse load points and point supports that sit within the nodal
 * tolerance of one already present, and give each kind its default name prefix. AreaModel adds and
 * modifies areas, resolving corner points to shared vertices and rebuilding the overall boundary
 * after each successful change. ImportDxf reads counts from the file, lets the control collect the
 * user's choices, then extracts the chosen CAD objects. It converts each point with the control's
 * settings and adds objects in a fixed order: slab areas, load points, point supports, vertices,
 * line supports, then beams. Every add reports into the same Change, and ReportErrorsAndExit can
 * end the import after any single object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.IO;

using IXRARIX.Core;
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Mesher;
using IXRARIX.Core.Utility;


using IXRARIX.Data;
using IXRARIX.Data.Management;
using IXRARIX.Data.Materials;
using IXRARIX.Data.Preferences;

using IXRARIX.VisualPlate.Data.Structure.Model;

namespace IXRARIX.VisualPlate.Data.Structure.Model
{
   public partial class Model : IReadonlyModel
   {
      /// <summary>
      /// Validate receives two load points and returns an error message when they lie within the
      /// criteria's nodal tolerance of each other, otherwise null; new names use the "LP" prefix.
      /// </summary>
      private class LoadPointCollection : ModelCollection<LoadPoint>
      {
         /// <summary>
         /// The criteria are kept rather than the tolerance value, so each Validate call reads the
         /// current NodalTolerance.
         /// </summary>
         private IModelCriteria mCriteria;

         public LoadPointCollection( IModelCriteria criteria )
            : base( "Load Point" )
         {
            Debugging.AssertObject( criteria, "criteria sent to LoadPointCollection" );

            mCriteria = criteria;
         }

         protected override string Validate( LoadPoint iCol, LoadPoint jCol )
         {
            return iCol.IsClose( jCol, mCriteria.NodalTolerance ) ? "Load point locations must be unique." : null;
         }

         protected override string DefaultPrefix
         {
            get { return "LP"; }
         }
      }
      /// <summary>
      /// The same uniqueness rule as for load points, applied to point supports, with "P" as the
      /// default prefix.
      /// </summary>
      private class PointSupportCollection : ModelCollection<PointSupport>
      {
         private IModelCriteria mCriteria;

         public PointSupportCollection( IModelCriteria criteria )
            : base( "Point Support" )
         {
            Debugging.AssertObject( criteria, "criteria sent to PointSupportCollection" );

            mCriteria = criteria;
         }

         protected override string Validate( PointSupport iPointSupport, PointSupport jPointSupport )
         {
            return iPointSupport.IsClose( jPointSupport, mCriteria.NodalTolerance ) ? "Point support locations must be unique." : null;
         }

         protected override string DefaultPrefix
         {
            get { return "P"; }
         }
      }
      /// <summary>
      /// Validate returns null for every pair, so this pairwise check never refuses an area; the
      /// default prefix is read from Model.DefaultAreaNamePrefix each time it is asked for.
      /// </summary>
      private class AreaCollection : ModelCollection<Area>
      {
         public AreaCollection()
            : base( "Area" )
         {
         }

         protected override string Validate( Area iObject, Area jObject )
         {
            return null;
         }

         protected override string DefaultPrefix
         {
            get { return Model.DefaultAreaNamePrefix.Text; }
         }
      }
      private partial class AreaModel
      {
         private readonly VertexCollection mVertices;
         private readonly AreaCollection mAreas;
         /// <summary>
         /// Both collections are kept in one list so they can be handled together.
         /// </summary>
         private readonly IEnumerable<IModelCollection> mAllCollections;
         private readonly IModelCriteria mCriteria;

         private IXRARIX.Data.Materials.Material mMaterial;
         private readonly ModelBoundary mOverallBoundary;



         public AreaModel( IModelCriteria criteria )
         {
            mAreas = new AreaCollection();
            mVertices = new VertexCollection( criteria );
            mCriteria = criteria;

            mAllCollections = new List<IModelCollection>() { mAreas, mVertices };

            // Falls back to Concrete.Default when the material database lookup returns null.
            mMaterial = MaterialDatabase.DB.MaterialFromPath( "IXRARIX\\Concrete\\Concrete (F'c = 4 ksi)" ) ?? Concrete.Default;
            mOverallBoundary = new ModelBoundary();
         }

         #region IExplicitReadonlyModel Members

         public IReadOnlyList<Area> Areas
         {
            get { return mAreas; }
         }

         #endregion

         /// <summary>
         /// The center and every corner are resolved to existing vertices or new ones recorded in
         /// change. Mesh, hole flag, support and subgrade are copied from the template, and the
         /// template's mesh thickness is passed on as the minimum thickness.
         /// </summary>
         public void AddArea( IPoint3D center, IEnumerable<IPoint3D> areaPoints, Area template, Change change )
         {
            Vertex center_vtx = FindOrCreateVertex( center, change );
            List<Vertex> vtxList = FindOrCreateVertices( areaPoints, change );
            Area area = new Area( mAreas.NextName(), center_vtx, template.Type, vtxList );
            area.Mesh = template.Mesh;
            area.IsHole = template.IsHole;
            area.Support = template.Support;
            area.SupportSubgrade = template.SupportSubgrade;
            InternalAddArea( area, template.Mesh.Thickness, change );
         }

         /// <summary>
         /// The Area constructor that takes the template builds the area; the template's mesh
         /// thickness becomes the minimum thickness.
         /// </summary>
         public void AddArea( IEnumerable<IPoint3D> areaPoints, Area template, Change change )
         {
            List<Vertex> vtxList = FindOrCreateVertices( areaPoints, change );
            Area area = new Area( mAreas.NextName(), vtxList, template );
            InternalAddArea( area, template.Mesh.Thickness, change );
         }

         /// <summary>
         /// A null or empty name is replaced by the collection's next generated name. The minimum
         /// thickness defaults to 0.0, which leaves any thickness unchanged.
         /// </summary>
         public Area AddArea( IEnumerable<IPoint3D> areaPoints, string areaName = null, double minThickness = 0.0, Change change = null )
         {
            List<Vertex> vtxList = FindOrCreateVertices( areaPoints, change );
            if( areaName == null || areaName.Length < 1 ) areaName = mAreas.NextName();

            Area area = new Area( areaName, vtxList );
            InternalAddArea( area, minThickness, change );

            return area;
         }

         /// <summary>
         /// Validation runs in two stages, and the area is stored only when both leave ErrorMsg
         /// null.
         /// </summary>
         private void InternalAddArea( Area area, double minThickness, Change change )
         {
            // The area's own validity is checked first; the collection-level check runs only when
            // this one passes.
            change.ErrorMsg = area.IsValid();

            if( change.ErrorMsg == null )
            {
               change.ErrorMsg = mAreas.Validate( area );
               if( change.ErrorMsg == null )
               {
                  // Counts the corners that no existing area hits (NO_HIT for every other area).
                  int outsideCountNode = 0;
                  foreach( IPoint3D pt in area.OutsideBoundary.CornerPoints )
                  {
                     int hitCount = 0;
                     foreach( Area otherArea in mAreas )
                     {
                        if( otherArea.HitTest( pt ) != ETAreaHit.NO_HIT )
                           hitCount++;
                     }

                     if( hitCount == 0 )
                        outsideCountNode++;
                  }

                  // When every corner lies in or on some existing area, the hole flag is ORed with
                  // the last stored area's flag. Example: a square drawn inside an area that was
                  // added as a hole becomes a hole, while a template flag of true is never
                  // cleared.
                  if( outsideCountNode == 0 )
                  {
                     bool isHole = true;

                     if( mAreas.Count() > 0 )
                        isHole = mAreas.Last().IsHole;

                     area.IsHole = area.IsHole || isHole;
                  }

                  // Raises a thinner mesh to minThickness, for example 6 to 8 when the minimum is
                  // 8. The ID check is suppressed only around the assignment and switched back on
                  // right after it.
                  if( area.Mesh.Thickness < minThickness )
                  {
                     area.Mesh.PrivateProjectSuppressIDCheck( true );
                     area.Mesh.Thickness = minThickness;
                     area.Mesh.PrivateProjectSuppressIDCheck( false );
                  }

                  mAreas.Add( area );
                  change.Add( area );
               }

            }

            // The overall boundary is rebuilt and recorded as modified only when the add
            // succeeded.
            if( change.ErrorMsg == null )
            {
               ResetBoundary();
               change.Modify( mOverallBoundary );
            }
         }

         /// <summary>
         /// When the template's polygon is not user-vertex based, its control points are resolved
         /// to vertices first. This lets the modified boundary refer to stored vertices before
         /// mAreas.Modify runs. The second argument is true when the area's type changes.
         /// </summary>
         public void ModifyArea( Area original, Area template, Change change )
         {
            if( template.NotUserVertexPolygon )
            {
               // modify area vertices
               IEnumerable<IPoint3D> newPoints = template.GetControlPoints();
               var vtxList = FindOrCreateVertices( newPoints, change );
               template.ModifyOutsideBoundary( vtxList, original.Type != template.Type );
            }

            mAreas.Modify( original, template, change );

            // CleanUpVertices runs after the modification, with the same change.
            CleanUpVertices( change );

            if( change.ErrorMsg == null )
            {
               ResetBoundary();
               change.Modify( mOverallBoundary );
            }
         }

         /// <summary>
         /// Batch form of ModifyArea: every template's vertices are resolved before a single
         /// mAreas.Modify call for the whole set. The boundary is then rebuilt once, not once per
         /// area.
         /// </summary>
         public void ModifyAreas( ModificationSet<Area> areas, Change change )
         {
            foreach( var pair in areas )
            {
               if( pair.Template.NotUserVertexPolygon )
               {
                  // modify area vertices
                  IEnumerable<IPoint3D> newPoints = pair.Template.GetControlPoints();
                  var vtxList = FindOrCreateVertices( newPoints, change );
                  pair.Template.ModifyOutsideBoundary( vtxList, pair.Original.Type != pair.Template.Type );
               }
            }

            mAreas.Modify( areas, change );

            CleanUpVertices( change );

            if( change.ErrorMsg == null )
            {
               ResetBoundary();
               change.Modify( mOverallBoundary );
            }
         }
      }

      /// <summary>
      /// Imports the drawing's objects, named from the import's templates (and layers); after it
      /// each collection names as before, from its default prefix, and the naming by orientation
      /// is as the user set it, also when the import stops early. When the user continues after an
      /// item's error, the items refused are left out and the others stay.
      /// </summary>
      public void ImportDxf(string filePath, IDXFImportControl control, Change change )
      {
         // Both orientation-naming settings are captured here because ImportDxfObjects switches
         // them off. They are written back below even when the import returns early.
         bool lineSupportsByOrientation = NameLineSupportsByOrientation.BoolValue;
         bool beamsByOrientation = NameBeamsByOrientation.BoolValue;
         // Each item's error is shown to the user until the user chooses to continue.
         mShowImportMessages = true;
         ImportDxfObjects( filePath, control, change );
         // Once mShowImportMessages has been cleared during the import, any error left in change
         // is dropped, so the refused items do not fail the whole import.
         if( !mShowImportMessages ) { change.ErrorMsg = null; }
         // A null prefix returns each collection to its default prefix, undoing the template and
         // layer prefixes set during import.
         foreach( IModelCollection collection in mAllCollections ) { collection.NamePrefix = null; }
         NameLineSupportsByOrientation.BoolValue = lineSupportsByOrientation;
         NameBeamsByOrientation.BoolValue = beamsByOrientation;
      }

      /// <summary>
      /// Each early return sets change.ErrorMsg and adds nothing.
      /// </summary>
      private void ImportDxfObjects(string filePath, IDXFImportControl control, Change change )
      {
         Debugging.AssertObject(control, "import dxf control is not defined");

         if (!File.Exists(filePath))
         {
            change.ErrorMsg = "The requested dxf file could not be found.";
            return;
         }

         List<DXFSupport.CadFileInformation> info;
         Point3D overallBoundingBoxMin, overallBoundingBoxMax;
         try
         {
            // FormatException or OverflowException while reading counts is taken to mean the file
            // is not ASCII DXF; any other exception propagates to the caller.
            DXFSupport.Instance.GetCadFileCounts(filePath, out info, out overallBoundingBoxMin, out overallBoundingBoxMax);
         }
         catch (Exception e) when (e is FormatException || e is OverflowException)
         {
            change.ErrorMsg = "The requested file is not an ASCII dxf file.";
            return;
         }

         // The control receives the per-kind counts and the overall bounding box before
         // CollectInput shows them to the user.
         control.SetInitialCounts(info, overallBoundingBoxMin, overallBoundingBoxMax);

         if (!control.CollectInput())
         {
            change.ErrorMsg = "Import dialog was cancelled.";
            return;
         }

         List<Tuple<Point3D, string>> loadPoints,
            pointSupports,
            vertices;
         List<Tuple<Line3D, string>> lineSupportLines,
            beamLines,
            lineSupportArcs,
            beamArcs;
         List<Tuple<Polygon3D, string>> slabCircles,
            slabEllipse,
            slabPolyline,
            slabSolidHatch;

         // Each Import flag from the control chooses whether that kind of object is extracted. The
         // layer flag and the arc/circle segment count control extraction of layers and curves.
         DXFSupport.Instance.GetCadObjects(
            filePath,
            control.ImportLoadPoints, out loadPoints,
            control.ImportPointSupportsPoints, out pointSupports,
            control.ImportVertices, out vertices,
            control.ImportLineSupportLines, out lineSupportLines,
            control.ImportBeamLines, out beamLines,
            control.ImportLineSupportArcs, out lineSupportArcs,
            control.ImportBeamArcs, out beamArcs,
            control.ImportSlabCircles, out slabCircles,
            control.ImportSlabEllipse, out slabEllipse,
            control.ImportSlabPolylines, out slabPolyline,
            control.ImportSlabSolids, out slabSolidHatch,
            control.ImportLayers, control.ArcCircleSegments);

         bool swapYandZ = control.SwapYandZ;
         double unitFactor = control.UnitFactor;

         // The same template instance is used for every slab shape below.
         Area defaultAreaTemplate = control.Slab; // will get copied in Model.AddArea()

         // Areas are first prefixed with the template name. With UserLayerNames set, each shape's
         // string is appended; for example, template "Slab" and string "L1" give prefix "SlabL1".
         SetSmartNamePrefix( typeof( Area ), defaultAreaTemplate.Name );

         foreach (var circle in slabCircles)
         {
            if( control.UserLayerNames )
            {
               SetSmartNamePrefix( typeof( Area ), defaultAreaTemplate.Name + circle.Item2 );
            }

            List<Point3D> circleCorners = new List<Point3D>();

            // Every corner goes through Point3DTodxf with the same unit factor, Y/Z swap flag and
            // insertion point used for all other imported objects.
            foreach (Point3D pt in circle.Item1.CornerPoints)
            {
               circleCorners.Add(Point3DTodxf(pt, unitFactor, swapYandZ, control.InsertionPoint));
            }

            AddArea(circleCorners, defaultAreaTemplate, change );

            // A true result ends the whole import here, and objects added before this one stay in
            // the model.
            if (ReportErrorsAndExit(change.ErrorMsg))
            {
               return;
            }
         }
         // Ellipses follow the same steps as circles: optional layer prefix, converted corners,
         // AddArea, error check.
         foreach (var ellipse in slabEllipse)
         {
            if (control.UserLayerNames)
            {
               SetSmartNamePrefix( typeof( Area ), defaultAreaTemplate.Name + ellipse.Item2 );
            }
            List<Point3D> ellipseCorners = new List<Point3D>();

            foreach (Point3D pt in ellipse.Item1.CornerPoints)
            {
               ellipseCorners.Add(Point3DTodxf(pt, unitFactor, swapYandZ, control.InsertionPoint));
            }
            AddArea(ellipseCorners, defaultAreaTemplate, change );

            if (ReportErrorsAndExit(change.ErrorMsg))
            {
               return;
            }
         }
         // Solid hatches are added after circles and ellipses, and polylines come last among the
         // slab shapes.
         foreach (var solidHatch in slabSolidHatch)
         {
            if (control.UserLayerNames)
            {
               SetSmartNamePrefix( typeof( Area ), defaultAreaTemplate.Name + solidHatch.Item2 );
            }
            List<Point3D> solidHatchCorners = new List<Point3D>();

            foreach (Point3D pt in solidHatch.Item1.CornerPoints)
            {
               solidHatchCorners.Add(Point3DTodxf(pt, unitFactor, swapYandZ, control.InsertionPoint));
            }
            AddArea(solidHatchCorners, defaultAreaTemplate, change );

            if (ReportErrorsAndExit(change.ErrorMsg))
            {
               return;
            }
         }

         foreach (var polyLines in slabPolyline)
         {
            if (control.UserLayerNames)
            {
               SetSmartNamePrefix( typeof( Area ), defaultAreaTemplate.Name + polyLines.Item2 );
            }
            List<Point3D> polyLinesCorners = new List<Point3D>();

            foreach (Point3D pt in polyLines.Item1.CornerPoints)
            {
               polyLinesCorners.Add(Point3DTodxf(pt, unitFactor, swapYandZ, control.InsertionPoint));
            }
            AddArea(polyLinesCorners, defaultAreaTemplate, change );

            if (ReportErrorsAndExit(change.ErrorMsg))
            {
               return;
            }
         }

         LoadPoint defaultPointLoadTemplate = control.PointLoadPoint;

         // The load point prefix is set only when there is at least one load point to import.
         if (loadPoints.Count > 0 )
         {
            SetSmartNamePrefix( typeof( LoadPoint ), defaultPointLoadTemplate.Name );
         }

         foreach (var loadPoint in loadPoints)
         {
            Point3D pt = Point3DTodxf(loadPoint.Item1, unitFactor, swapYandZ, control.InsertionPoint);

            AddLoadPoint( pt, change, defaultPointLoadTemplate );
            if (ReportErrorsAndExit(change.ErrorMsg))
            {
               return;
            }
         }



         PointSupport defautPointSupport = control.PointSupport;

         if( pointSupports.Count > 0 )
         {
            SetSmartNamePrefix( typeof( PointSupport ), defautPointSupport.Name );
         }

         foreach (var pointSupport in pointSupports)
         {
            Point3D pt = Point3DTodxf(pointSupport.Item1, unitFactor, swapYandZ, control.InsertionPoint);

            AddPointSupport( pt, change, defautPointSupport );
            if (ReportErrorsAndExit(change.ErrorMsg))
            {
               return;
            }
         }


         // Vertices are resolved after all areas exist, so a point that matches an existing area
         // vertex reuses it instead of adding a new one.
         foreach (var vertex in vertices)
         {
            Point3D pt = Point3DTodxf(vertex.Item1, unitFactor, swapYandZ, control.InsertionPoint);

            mAreaModel.FindOrCreateVertex(pt, change); // vertex gets added inside if it's not found
            if (ReportErrorsAndExit(change.ErrorMsg))
            {
               return;
            }
         }

         Member userLineSupport = control.LineSupport;
         // The prefix is set directly on the line support collection; with UserLayerNames each
         // entry's string is appended per item below.
         mLineSupports.NamePrefix = userLineSupport.Name;
         // Orientation-based naming is turned off so imported line supports take the template
         // prefix; ImportDxf sets it back as it was.
         NameLineSupportsByOrientation.BoolValue = false;

         // Each entry is a Line3D, and only its start and end points are passed to AddLineSupport.
         foreach (var lineSupportLine in lineSupportLines)
         {
            if( control.UserLayerNames)
            {
               SetSmartNamePrefix( userLineSupport, userLineSupport.Name + lineSupportLine.Item2 );
            }
            AddLineSupport(Point3DTodxf(lineSupportLine.Item1.StartPoint, unitFactor, swapYandZ, control.InsertionPoint),
               Point3DTodxf(lineSupportLine.Item1.EndPoint, unitFactor, swapYandZ, control.InsertionPoint), userLineSupport, change);
            if (ReportErrorsAndExit(change.ErrorMsg))
            {
               return;
            }
         }

         // Arc entries are also Line3D values, so each one is added by its end points exactly like
         // a straight line.
         foreach (var lineSupportArc in lineSupportArcs)
         {
            if (control.UserLayerNames)
            {
               SetSmartNamePrefix( userLineSupport, userLineSupport.Name + lineSupportArc.Item2 );
            }
            AddLineSupport(Point3DTodxf(lineSupportArc.Item1.StartPoint, unitFactor, swapYandZ, control.InsertionPoint),
               Point3DTodxf(lineSupportArc.Item1.EndPoint, unitFactor, swapYandZ, control.InsertionPoint), userLineSupport, change);
            if (ReportErrorsAndExit(change.ErrorMsg))
            {
               return;
            }
         }

         Member userBeam = control.Beam;
         // Beams go into mLineStiffeners, prefixed by the beam template's name.
         mLineStiffeners.NamePrefix = userBeam.Name;
         // Beam naming by orientation is turned off the same way for the import.
         NameBeamsByOrientation.BoolValue = false;

         foreach (var beamLine in beamLines)
         {
            if( control.UserLayerNames )
            {
               SetSmartNamePrefix( userBeam, userBeam.Name + beamLine.Item2 );
            }
            AddLineStiffener(Point3DTodxf(beamLine.Item1.StartPoint, unitFactor, swapYandZ, control.InsertionPoint),
               Point3DTodxf(beamLine.Item1.EndPoint, unitFactor, swapYandZ, control.InsertionPoint), userBeam, change);
            if (ReportErrorsAndExit(change.ErrorMsg))
            {
               return;
            }
         }


         foreach (var beamArc in beamArcs)
         {
            if (control.UserLayerNames)
            {
               SetSmartNamePrefix( userBeam, userBeam.Name + beamArc.Item2 );
            }
            AddLineStiffener(Point3DTodxf(beamArc.Item1.StartPoint, unitFactor, swapYandZ, control.InsertionPoint),
               Point3DTodxf(beamArc.Item1.EndPoint, unitFactor, swapYandZ, control.InsertionPoint), userBeam, change);
            if (ReportErrorsAndExit(change.ErrorMsg))
            {
               return;
            }
         }
      }
      /// <summary>
      /// Forwards to Rename.Run; loc supplies the location used for each object of the collection.
      /// </summary>
      private string RenameObject<T>(IEnumerable<T> collection, Func<T, IPoint3D> loc, INameChange renamer, Change change, string typeName = null) where T : BaseData, new()
      {
         return Rename.Run<T>(renamer, collection, loc, change, typeName);
      }

      /// <summary>
      /// The sections are written in a fixed order that Read must follow, with the same version
      /// integer written before and after them.
      /// </summary>
      public void Write(BinaryWriter stream )
      {
         stream.Write( 20170622 );

         mAreaModel.Write( stream );
         mNodes.Write( stream );
         mLineStiffeners.Write( stream );
         mLineSupports.Write( stream );
         mPointSupports.Write( stream );
         mLoadPoints.Write( stream );

         stream.Write( 20170622 );
      }

      public void Read(BinaryReader stream, IReadReference project )
      {
         // CheckVersion returns the version found in the stream; the trailing marker is checked at
         // the end by DoubleCheckVersion.
         int version = stream.CheckVersion( "Model", 20170622 );

         mAreaModel.Read( stream, project );
         mNodes.Read( stream, project );

         // Streams older than 20160613 hold an extra collection at this point and again before
         // line supports. It is read into a throwaway DataCollection so the following sections
         // start at the right position.
         if( version < 20160613 ) { new DataCollection<DummyMemberSection>().Read( stream, project ); }

         mLineStiffeners.Read( stream, project );

         if( version < 20160613 ) { new DataCollection<DummyMemberSection>().Read( stream, project ); }

         mLineSupports.Read( stream, project );
         mPointSupports.Read( stream, project );
         mLoadPoints.Read( stream, project );

         stream.DoubleCheckVersion( version );
      }

      /// <summary>
      /// Every selectable object is registered so that references can be resolved by a later Read.
      /// </summary>
      public ReadReference BuildReadReference()
      {
         ReadReference project = new ReadReference();
         AllSelectableObjects.ToList().ForEach( x => project.SetObject( x ) );
         return project;
      }

      /// <summary>
      /// Does nothing when no collection holds objectType.
      /// </summary>
      public void SetSmartNamePrefix( Type objectType, string prefix )
      {
         IModelCollection col = GetCollection( objectType );
         if( col != null ) { col.NamePrefix = prefix; }
      }

      /// <summary>
      /// Sets the prefix of the collection that takes objects like template, beams and walls each
      /// their own; null puts back the collection's default.
      /// </summary>
      public void SetSmartNamePrefix( StructureObject template, string prefix )
      {
         // A template that is not a Member is routed by its runtime type. Members with source
         // LineSupport go to mLineSupports, and every other Member goes to mLineStiffeners.
         Member member = template as Member;
         if( member == null ) { SetSmartNamePrefix( template.GetType(), prefix ); }
         else if( member.Source == MemberSource.LineSupport ) { mLineSupports.NamePrefix = prefix; }
         else { mLineStiffeners.NamePrefix = prefix; }
      }

      /// <summary>
      /// Returns 0 when no collection holds objectType.
      /// </summary>
      public int MaxNameIndex( Type objectType, string prefix )
      {
         return GetCollection( objectType )?.MaxNameIndex( prefix ) ?? 0;
      }

      /// <summary>
      /// Matches DataType exactly, so a subclass type finds no collection; returns null when none
      /// matches.
      /// </summary>
      private IModelCollection GetCollection( Type dataType )
      {
         return mAllCollections.FirstOrDefault( x => x.DataType == dataType );
      }

      /// <summary>
      /// Each input needs at least three points and must form a well-defined polygon. Clockwise
      /// inputs are reversed before the merge so both run counterclockwise.
      /// </summary>
      private bool MergeTwoBoundaries(IEnumerable<IPoint3D> boundary1, IEnumerable<IPoint3D> boundary2, out List<IPoint3D> resultOfMerge)
      {
         resultOfMerge = new List<IPoint3D>();
         if (boundary1 == null || boundary2 == null || resultOfMerge == null)
         {
            return false;
         }
         if (boundary1.Count() < 3 || boundary2.Count() < 3)
         {
            return false;
         }

         Polygon3D polygon = new Polygon3D(boundary1);
         if (polygon.IsWellDefined == false)
         {
            return false;
         }
         Polygon3D polygon2 = new Polygon3D(boundary2);
         if (polygon2.IsWellDefined == false)
         {
            return false;
         }

         if (polygon.HasClockwiseOrdering)
         {
            polygon.ReverseCorners();
         }
         if (polygon2.HasClockwiseOrdering)
         {
            polygon2.ReverseCorners();
         }

         List<Polygon3D> listOfPolygons;
         if (Polygon3DClipper.Default.Merge(polygon, polygon2, out listOfPolygons, true))
         {
            // get rid of non well defined polygons
            listOfPolygons = listOfPolygons.Where(x => x.IsWellDefined).ToList();

            // Success requires exactly one well-defined polygon after the merge. With zero, or two
            // or more, the method returns false and resultOfMerge stays empty.
            if (listOfPolygons.Count == 1)
            {
               foreach (IPoint3D pt in listOfPolygons[0].CornerPoints)
               {
                  resultOfMerge.Add(pt);
               }
               return true;
            }
         }
         return false;
      }

      /// <summary>
      /// When the center is on the model boundary, the probe points in b that are not AREA_HIT are
      /// counted. Zero gives Interior, one or two give Edge, and three or more give Corner.
      /// Example: four probes with three outside give Corner.
      /// </summary>
      public ETVertexLocation PerimeterLocationStatus( IPoint3D center, List<IPoint3D> b )
      {

         if( this.HasABoundaryAt( center ) )
         {
            int num_out = 0;
            for( int i = 0; i < b.Count; i++ )
            {
               IPoint3D location = b[ i ];
               if( this.Boundary.HitTest( location ) != ETAreaHit.AREA_HIT )
               {
                  num_out++;
               }
            }
            if( num_out == 0 )
            {
               return ETVertexLocation.Interior;
            }
            if( num_out <= 2 )
            {
               return ETVertexLocation.Edge;
            }
            return ETVertexLocation.Corner;
         }
         return ETVertexLocation.Outside_Boundary;
      }

      /// <summary>
      /// Points lying exactly on the boundary count as a hit.
      /// </summary>
      public bool HasABoundaryAt( IPoint3D pt )
      {
         return HasABoundaryAt( pt, true );
      }

      public bool HasABoundaryAt( IPoint3D pt, bool includeOnBoundary )
      {
         if( !this.Boundary.HasABoundary )
         {
            return false;
         }
         return this.Boundary.IsPointOnModelBoundary( pt, includeOnBoundary );
      }

      /// <summary>
      /// False when the model has no boundary; true only for a HOLE_HIT.
      /// </summary>
      public bool InAHole( IPoint3D pt )
      {
         return this.Boundary.HasABoundary && this.Boundary.HitTest( pt ) == ETAreaHit.HOLE_HIT;
      }

      /// <summary>
      /// True when any point support's fixity includes the flag for dof.
      /// </summary>
      private bool HasPointSupportFor( GlobalDOF dof )
      {
         return PointSupports.Any(x => x.Fixity.HasFlag(dof));
      }

      /// <summary>
      /// Line stiffeners come first, followed by line supports.
      /// </summary>
      public IEnumerable<Member> AllMembers
      {
         get
         {
            return LineStiffeners.Concat( LineSupports );
         }
      }

      /// <summary>
      /// The new vertex sits at the midpoint of v1 and v2 in X and Y.
      /// </summary>
      public void InsertVertex(Vertex v1, Vertex v2, Change change)
      {
         Point3D pt = new Core.Geometry.Point3D((v1.X + v2.X) / 2, (v1.Y + v2.Y) / 2);
         // Selects the areas that have both vertices; this is taken before the vertex is added.
         IEnumerable<Area> areas = Areas.Where(x => x.UsesVertex(v1) && x.UsesVertex(v2)).ToList();

         mAreaModel.AddVertex(pt.X, pt.Y, pt.Z, change);
         if (change.ErrorMsg != null)
            return;

         // The new vertex is found by exact coordinate equality with pt; no match is reported as
         // an error.
         var newVtx = mAreaModel.Vertices.FirstOrDefault(x => (x.X == pt.X) && (x.Y == pt.Y) && (x.Z == pt.Z));
         if (newVtx == null)
         {
            change.ErrorMsg = "Could not create the vertex";
            return;
         }

         foreach (var area in areas)
         {
            var newArea = new Area(area);
            List<Vertex> newVertices = new List<Vertex>();
            // add the new vertext between the correct ones
            for (int i = 0; i < area.Vertices.Count(); i++)
            {
               newVertices.Add(area.Vertices.ElementAt(i));

               int nextIndex = i + 1;
               if (nextIndex >= area.Vertices.Count())
                  nextIndex = 0;

               if ((area.Vertices.ElementAt(i) == v1 || (area.Vertices.ElementAt(i) == v2)))
               {
                  if ((area.Vertices.ElementAt(nextIndex) == v1 || (area.Vertices.ElementAt(nextIndex) == v2)))
                  {
                     newVertices.Add(newVtx);
                  }
               }
            }
            // The second argument is true for every area type other than Polygon.
            newArea.ModifyOutsideBoundary(newVertices, (area.Type != Area.AreaType.Polygon));

            // Areas are modified one at a time; the first error stops the loop, and areas already
            // modified keep the new vertex.
            mAreaModel.ModifyArea(area, newArea, change);

            if (change.ErrorMsg != null)
               return;
         }
      }

      /// <summary>
      /// An AllBoundariesLoad takes every mesh area of the boundary. Any other type intersects the
      /// first constant-properties mesh area with the load's full area. Null is returned when there
      /// is no boundary, no full area, no such mesh area or no intersection.
      /// </summary>
      public IEnumerable<IMeshArea> AreaLoadGeometryGenerator(IXRARIX.VisualPlate.Data.Loads.AreaLoad areaLoad)
      {
         if (Boundary == null)
            return null;

         if( areaLoad.Type == IXRARIX.VisualPlate.Data.Loads.AreaLoad.AreaLoadType.AllBoundariesLoad )
         {
            return Boundary.MeshAreas;
         }

         if (areaLoad.Type != IXRARIX.VisualPlate.Data.Loads.AreaLoad.AreaLoadType.AllBoundariesLoad && areaLoad.FullArea == null)
            return null;

         var firstMeshArea = Boundary.ConstantPropertiesMeshAreas?.FirstOrDefault();
         if (firstMeshArea == null)
            return null;

         List<Polygon3D> listOfPolygons;
         if (Polygon3DClipper.Default.Intersect(firstMeshArea.Boundary, areaLoad.FullArea.Boundary, out listOfPolygons))
         {
            // Holes from both the mesh area and the load area are subtracted from every
            // intersected polygon.
            var results = Polygon3DClipper.Default.Subtract(listOfPolygons, firstMeshArea.Holes.Concat(areaLoad.FullArea.Holes).ToList()); // subtract out common holes
            if (results == null) // would only happen in an error condition
               return null;

            List<MeshArea> meshAreas = new List<MeshArea>();
            foreach (var resultSet in results)
            {
               // Each result becomes its own MeshArea carrying the holes that Subtract returned
               // for it.
               var meshArea = new MeshArea( resultSet.Item1 );
               foreach ( var hole in resultSet.Item2 )
               {
                  meshArea.AddTrustWorthyHole( hole );
               }

               meshAreas.Add( meshArea );
            }
            return meshAreas; // return a copy of the list, so no one can destroy our list
         }
         return null; // no intersection - no load applied...
      }
   }
}
