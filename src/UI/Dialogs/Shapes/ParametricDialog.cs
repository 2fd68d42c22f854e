using System.ComponentModel;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data;
using IXRARIX.Data.Shapes.Parametric;

namespace IXRARIX.UI.Dialogs.Shapes
{
    /// <summary>
    /// Lets the user give the dimensions of a parametric shape (a solid rectangle).
    /// </summary>
    public static class ParametricDialog
    {
        /// <summary>
        /// The shape with the dimensions given, starting from the current one (the default
        /// rectangle for none); null when the user cancels.
        /// </summary>
        public static BaseParametricShape ShowShapeDialog(BaseParametricShape current)
        {
            var rectangle = current as RectangleShape ?? new RectangleShape();
            var values = new UIRectangle { Depth = rectangle.Depth, Width = rectangle.Width };
            return DialogWindow.Edit("Parametric Shape", values, () => true) ? new RectangleShape(values.Depth, values.Width) : null;
        }

        //--------------------------------------------------------------------------
        private sealed class UIRectangle : UIObject
        {
            [Category("Rectangle")]
            [Description("Depth of the rectangle, along its local y axis.")]
            [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
            public double Depth { get; set; }

            [Category("Rectangle")]
            [Description("Width of the rectangle, along its local x axis.")]
            [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
            public double Width { get; set; }
        }
    }
}
