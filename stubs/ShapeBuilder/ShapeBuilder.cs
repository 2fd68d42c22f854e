// Stand-in for IXRARIX ShapeBuilder, the outside program in which the user draws a custom named
// shape that it keeps in the user shape database. The program is not part of this tree: the
// stand-in says so and hands back no shape.
using System.Windows;
using IXRARIX.Data.Shapes.Database;

namespace IXRARIX.UI.Dialogs.Shapes
{
    public static class ShapeBuilder
    {
        /// <summary>
        /// Runs ShapeBuilder and gives the shape the user made; null when it ran, else why it did
        /// not.
        /// </summary>
        public static string RunShapebuilder(out DB_Base shape)
        {
            shape = null;
            const string message = "ShapeBuilder is not installed.";
            MessageBox.Show(message, "ShapeBuilder", MessageBoxButton.OK, MessageBoxImage.Information);
            return message;
        }
    }
}
