// Calls the shared libraries (Core, Data, Design, FEA) as a program would, and prints what they give.
using System;
using System.IO;
using System.Xml.Linq;
using IXRARIX.Core.ShapeCalculator;
using IXRARIX.Core.Units;
using IXRARIX.Data;
using IXRARIX.Data.Load;
using IXRARIX.Data.Load.ASCE7;
using IXRARIX.Data.Load.ASCE7.Wind;
using IXRARIX.Data.Shapes.Database;
using IXRARIX.Design.Plates.Concrete;
using IXRARIX.FEA.Engine;
using IXRARIX.FEA.ShapeAnalysis;

// Section properties held by property (internal units: inches and kips).
var builder = new SimpleProperties.Builder();
builder[Prop.Area] = 9.13;
builder[Prop.Ix] = 375.0;
builder[PlasticProp.Zx] = 54.0;
SimpleProperties simple = builder.ToImmutable();
Console.WriteLine($"SimpleProperties: A = {simple.Area} in^2, Ix = {simple.Ix} in^4, Zx = {simple.Zx} in^3");

// The shape library shipped in Databases/Shapes.xml.
DB_Base w16 = ShapeDatabase.DB.FindShape("w16x31", true, true);
Console.WriteLine($"Shape library: {w16.Path} of {w16.DefaultMaterial}: A = {w16.Area} in^2, I1 = {w16.I1} in^4, J = {w16.J} in^4");

// r0 and H (AISC 360 E4) from a section analysis: A = 10, Ix = 200, Iy = 50, shear centre at (3, 4).
var analysis = new GruttmannSectionProperties(10.0, 200.0, 50.0, 0.0, 0.0, 0.0, 3.0, 4.0, 30.0, 2.0);
var advanced = new AdvancedShapeProperties(analysis, 0.0, 0.0, 0.0);
Console.WriteLine($"AdvancedShapeProperties: ro = {advanced.Ro:F4} in, H = {advanced.H:F3}");

// ASCE 7 gust-effect inputs of a flexible building.
foreach (var gust in new[] { new GustFlexible(0.6, 0.02), new GustFlexible(1.2, 0.02) })
    Console.WriteLine($"GustFlexible n1 = {gust.n1} Hz, beta = {gust.beta}: {gust.IsValid() ?? "valid"}");

// Effective depth of the default two-mat slab reinforcement in an 8 in slab.
TwoMatReinforcement mats = TwoMatReinforcement.Default;
Console.WriteLine($"TwoMatReinforcement (8 in slab): d = {mats.GetD(1.0, true, 8.0):F3} in along x, {mats.GetD(1.0, false, 8.0):F3} in along y");

// The user-load library, here kept in a scratch folder.
BaseDatabase.UserDirectory = Path.Combine(Path.GetTempPath(), "LibraryExample-" + Guid.NewGuid().ToString("N"));
Directory.CreateDirectory(BaseDatabase.UserDirectory);
UserLoadDatabase.LoadDatabase();
var office = new XElement("UserLoad", new XElement("Name", "Office"), new XElement("Source", "Live"),
    new XElement("TotalLoad", Unit.toInternal(ETUnit.PRESSURE_UNIT, 50.0)), new XElement("ContributingLoads"));
Console.WriteLine($"Add 'Office': {UserLoadDatabase.DB.AddLoad(new UserLoad(office, false)) ?? "added"}");
foreach (LoadSource source in Enum.GetValues<LoadSource>())
    foreach (UserLoad load in UserLoadDatabase.DB.LoadsBySource(source))
        Console.WriteLine($"  {LoadUtilities.LoadHelperSourceName(source)}: {load.Name} = {Unit.show(ETUnit.PRESSURE_UNIT, load.Magnitude)}");
Directory.Delete(BaseDatabase.UserDirectory, true);
