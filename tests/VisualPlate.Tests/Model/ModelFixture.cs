using System;
using System.Linq;
using System.Runtime.CompilerServices;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.UI.Inspector;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Management;
using Xunit;
using ModelType = IXRARIX.VisualPlate.Data.Structure.Model.Model;

namespace VisualPlate.Tests.Model
{
    /// <summary>
    /// The model tests share the naming preferences (statics), so they run one after another.
    /// </summary>
    [CollectionDefinition("Model")]
    public class ModelCollection
    {
    }

    internal static class ModelFixture
    {
        private static readonly ConditionalWeakTable<ModelType, Controller> sControllers = new ConditionalWeakTable<ModelType, Controller>();

        /// <summary>
        /// A new support takes the last support settings given to any support: they start fixed.
        /// </summary>
        public static void FixedSupports()
        {
            var fix = new PointSupport.Support(PointSupportType.Fixed, 0);
            new PointSupport { DZ = fix, RX = fix, RY = fix };
        }

        /// <summary>
        /// The model of a new project in a controller of its own (ControllerOf), with the criteria
        /// given; new supports start fixed.
        /// </summary>
        public static ModelType NewModel(Criteria criteria = null)
        {
            FixedSupports();
            var controller = new Controller();
            controller.SetUI(new Shell.ShellTests.RecordingUI());
            controller.NewProject();
            if (criteria != null)
                Assert.True(controller.ModifyCriteria(controller.Project.Criteria, criteria));
            sControllers.Add(controller.Project.Model, controller);
            return controller.Project.Model;
        }

        /// <summary>
        /// The controller of the project that holds model (NewModel): it adds the model's
        /// objects as the main window does.
        /// </summary>
        public static Controller ControllerOf(ModelType model) => sControllers.TryGetValue(model, out Controller controller) ? controller : throw new ArgumentException("Not a model of NewModel.");

        /// <summary>
        /// Sets a row of an inspector as the Modify tab does: the inspector then commits the edit,
        /// an object's through the controller, a template's (while a draw mode is on) to the
        /// template.
        /// </summary>
        public static void Set(IInspector inspector, string id, object value)
        {
            inspector.Items().Single(r => r.ID == id).SetValue(value);
            inspector.OnObjectsModified();
        }

        /// <summary>
        /// Makes one edit as the controller does: in a change of its own.
        /// </summary>
        public static Change Edit(Action<Change> edit)
        {
            var change = new Change(ChangeType.Data);
            edit(change);
            return change;
        }

        /// <summary>
        /// An edit that must succeed.
        /// </summary>
        public static Change Ok(Action<Change> edit)
        {
            var change = Edit(edit);
            Assert.Null(change.ErrorMsg);
            return change;
        }

        public static IPoint3D P(double x, double y) => new Point3D(x, y);

        public static IPoint3D[] Square(double x0, double y0, double size) =>
            new[] { P(x0, y0), P(x0 + size, y0), P(x0 + size, y0 + size), P(x0, y0 + size) };

        /// <summary>
        /// A 20 x 10 slab with its lower left corner at the origin.
        /// </summary>
        public static ModelType Slab()
        {
            var model = NewModel();
            Assert.True(ControllerOf(model).AddRectangleBoundary(new Point3D(10, 5), 20, 10));
            return model;
        }

        public static string Corners(IPolygon3D polygon) =>
            string.Join(" ", polygon.CornerPoints.Select(p => $"({Math.Round(p.X, 6)},{Math.Round(p.Y, 6)})").OrderBy(s => s));
    }
}
