/*
 * Round-trips the model and the criteria through their binary Write and Read methods, and checks
 * the model's DeepClone. Sample builds a varied model through the controller, template inspectors
 * and template objects. Describe turns a model into text, so written, read and cloned models can
 * be compared as strings. Each stream is rewound before reading, and a read must consume the
 * stream to its end. A criteria record in an older layout is also written by hand and read back.
 */
using System.IO;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Mesher;
using IXRARIX.Data.TwoD;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Inspectors.Model;
using Xunit;
using static VisualPlate.Tests.Model.ModelFixture;
using ModelType = IXRARIX.VisualPlate.Data.Structure.Model.Model;

namespace VisualPlate.Tests.Model
{
    /// <summary>
    /// The binary records of the model and of the criteria, and the model's deep clone.
    /// </summary>
    [Collection("Model")]
    public class PersistenceTests
    {
        private static ModelType Sample()
        {
            var model = NewModel();
            var controller = ControllerOf(model);
            Assert.True(controller.AddArea(new[] { P(0, 0), P(20, 0), P(20, 10), P(0, 10) }));
            var area = new TemplateAreaInspector(controller.AreaTemplate);
            // The inspector edits the area template, so values set here shape only areas added
            // after them: the first rectangle is plain, and the square at (2, 2) and the circle
            // become holes with a thickness of 14.
            Set(area, "MeshThickness", 14.0);
            Set(area, "IsHole", true);
            Assert.True(controller.AddArea(Square(2, 2, 2)));
            Assert.True(controller.AddCircleBoundary(new Point3D(20, 5), 3));
            Set(area, "IsHole", false);
            // The last square is a solid area on a flexible support with a subgrade value of 0.2.
            Set(area, "Support", Area.AreaSupport.Flexible);
            Set(area, "SupportSubgrade", 0.2);
            Assert.True(controller.AddArea(Square(30, 0, 4)));
            // The offset is set on the template's wrapped member, so the stiffener added next
            // takes it.
            controller.LineStiffenerTemplate.WrappedMember.OffsetZ = 2;
            Assert.True(controller.AddLineStiffener(P(5, 0), P(5, 10)));
            Assert.True(controller.AddLineSupport(P(0, 0), P(0, 10)));
            var spring = new TemplatePointSupportInspector(controller.PointSupportTemplate);
            Set(spring, "SupportFz", PointSupportType.SpecifiedK);
            Set(spring, "StiffnessFz", 500.0);
            // The spring settings and the refinement of 0.25 are given before the support is
            // added, so it takes them, just as the load point below takes the refinement of 0.5.
            controller.PointSupportTemplate.WrappedSupport.Refinement = new MeshRefinement(0.25);
            Assert.True(controller.AddPointSupport(P(18, 8)));
            controller.LoadPointTemplate.WrappedLoadPoint.Refinement = new MeshRefinement(0.5);
            Assert.True(controller.AddLoadPoint(P(10, 5)));
            return model;
        }

        /// <summary>
        /// What a model is, as text.
        /// </summary>
        private static string Describe(ModelType model) => string.Join("\n",
            model.Areas.Select(a => $"{a.Name} {a.Type} {a.IsHole} {a.Support} {a.SupportSubgrade} {a.Mesh.Thickness} {Corners(a.OutsideBoundary)}")
            .Concat(model.AllMembers.Select(m => $"{m.Name} {m.Source} {m.Node1.Name}-{m.Node2.Name} {m.Section.SectionName} {m.Material.ShortName} {m.LineSupportType} {m.OffsetZ}"))
            .Concat(model.Nodes.Select(n => $"{n.Name} {n.X} {n.Y}"))
            .Concat(model.Vertices.Select(v => $"{v.Name} {v.X} {v.Y}"))
            .Concat(model.PointSupports.Select(s => $"{s.Name} {s.X} {s.Y} {s.DZ} {s.RX} {s.RY} {s.Refinement?.MaximumElementArea}"))
            .Concat(model.LoadPoints.Select(p => $"{p.Name} {p.X} {p.Y} {p.Refinement?.MaximumElementArea}"))
            .Append($"{model.Material.ShortName} {model.Boundary.NetArea}"));

        [Fact]
        public void AModelReadBackAndItsCloneAreTheModel()
        {
            var model = Sample();
            var stream = new MemoryStream();
            model.Write(new BinaryWriter(stream));
            // After Write the position sits at the end of the stream, so it must be rewound or
            // Read would find no bytes.
            stream.Position = 0;
            var read = NewModel();
            read.Read(new BinaryReader(stream), new ReadReference());
            Assert.Equal(Describe(model), Describe(read));
            // A position equal to the length shows that Read consumed every byte Write produced.
            Assert.Equal(stream.Length, stream.Position);

            // The clone is made with a fresh ReadReference and a new Criteria.
            var clone = model.DeepClone(new ReadReference(), new Criteria());
            Assert.Equal(Describe(model), Describe(clone));
            // The clone's nodes are new objects, and its members point at those new nodes rather
            // than at the original model's nodes.
            Assert.NotSame(model.Nodes.First(), clone.Nodes.First());
            Assert.Same(clone.Nodes.First(), clone.AllMembers.First().Node1);
            // The read model edits as the first one did.
            Assert.Equal("Line stiffeners cannot overlap.", Edit(c => read.AddLineStiffener(P(5, 0), P(5, 5), null, c)).ErrorMsg);
        }

        [Fact]
        public void CriteriaReadBackAndOlderCriteriaKeepTheNewFieldsDefaults()
        {
            var criteria = new Criteria { ProjectTitle = "Deck", NodalTolerance = 0.5, MeshType = MeshDensityType.Fine, ConcreteEFactor = 0.7, OverlapThicknessType = ModelBoundary.OverlapThickness.UseLargest };
            var stream = new MemoryStream();
            criteria.Write(new BinaryWriter(stream));
            stream.Position = 0;
            var read = new Criteria();
            read.Read(new BinaryReader(stream), new ReadReference());
            // ApproximateElementCount reads back as 5000 even though only MeshType Fine was set,
            // so the count follows the mesh type.
            Assert.Equal(("Deck", 0.5, 5000, 0.7, ModelBoundary.OverlapThickness.UseLargest),
                (read.ProjectTitle, read.NodalTolerance, read.ApproximateElementCount, read.ConcreteEFactor, read.OverlapThicknessType));
            // IsValid returns null when the criteria have no problem.
            Assert.Null(read.IsValid());

            // A file of 20170816: the element count, then the mesher options.
            stream = new MemoryStream();
            // This is an older layout written by hand: the same integer opens and closes the
            // record, followed by a header with the name Criteria, six factors of 1.0, further
            // flags and shorts, the title Old with two empty strings, then 0.0625, true, an
            // element count of 3000 and the default mesher options.
            var w = new BinaryWriter(stream);
            w.Write(20170816);
            w.Write(20140923); w.Write("Criteria"); w.Write(0); w.Write(20140923);
            for (int i = 0; i < 6; i++)
                w.Write(1.0);
            w.Write(0.15); w.Write(false); w.Write((short)0); w.Write((short)1);
            w.Write("Old"); w.Write(""); w.Write("");
            w.Write(0.0625); w.Write(true); w.Write(3000);
            MesherOptions.Default.Write(w);
            w.Write(20170816);
            stream.Position = 0;
            read = new Criteria();
            read.Read(new BinaryReader(stream), new ReadReference());
            // After the older record is read, the mesh type is Normal, the factor is 1.0 and the
            // overlap rule is UseSum.
            Assert.Equal(("Old", MeshDensityType.Normal, 1.0, ModelBoundary.OverlapThickness.UseSum),
                (read.ProjectTitle, read.MeshType, read.ConcreteEFactor, read.OverlapThicknessType));
            Assert.Equal(stream.Length, stream.Position);
        }
    }
}
