/*
 * Handles the main window's editing commands, most of which pass straight to the controller. Copy,
 * move, rotate and rename first fill a private input object in DialogWindow.Edit, and the
 * controller is called with its values or its Answer only when Edit returns true. Each input
 * object marks its properties with category, name, description, unit and range attributes, and
 * hides rows through Visible. Copy Beam Data needs two or more selected line stiffeners, and
 * custom column lines are passed on only when some were made.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data;
using IXRARIX.Data.Management;
using IXRARIX.Data.UI;
using IXRARIX.UI.Dialogs;
using IXRARIX.UI.Dialogs.Shapes;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Management;

namespace IXRARIX.VisualPlate
{
    /// <summary>
    /// The main window's commands that edit the selection (or the whole model): merge, insert a
    /// vertex, copy, move, rotate, rename, beam data and custom column lines. Where an edit needs
    /// input, it is entered in a property grid of a view object of its own.
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Each command here has menu text and a name but no key gesture.
        /// </summary>
        public static readonly RoutedUICommand MergeAreasCommand = new RoutedUICommand("Merge Areas", "MergeAreas", typeof(MainWindow));
        public static readonly RoutedUICommand InsertVertexCommand = new RoutedUICommand("Insert Vertex", "InsertVertex", typeof(MainWindow));
        public static readonly RoutedUICommand CopySelectionCommand = new RoutedUICommand("Copy Selection...", "CopySelection", typeof(MainWindow));
        public static readonly RoutedUICommand MoveCommand = new RoutedUICommand("Move...", "Move", typeof(MainWindow));
        public static readonly RoutedUICommand RotateCommand = new RoutedUICommand("Rotate...", "Rotate", typeof(MainWindow));
        public static readonly RoutedUICommand RenameCommand = new RoutedUICommand("Rename...", "Rename", typeof(MainWindow));
        public static readonly RoutedUICommand BeamDataCommand = new RoutedUICommand("Copy Beam Data...", "BeamData", typeof(MainWindow));
        public static readonly RoutedUICommand CustomColumnLinesCommand = new RoutedUICommand("Custom Column Lines...", "CustomColumnLines", typeof(MainWindow));

        //--------------------------------------------------------------------------
        private void MergeAreasExecuted(object sender, ExecutedRoutedEventArgs e) => VP.Controller.MergeAreas();

        private void InsertVertexExecuted(object sender, ExecutedRoutedEventArgs e) => VP.Controller.InsertVertex();

        private void CopySelectionExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var input = new UICopy();
            // Nothing is copied when Edit returns false; the validator lambda accepts any entry.
            if (DialogWindow.Edit("Copy Selection", input, () => true))
                VP.Controller.CopySelection(input.Answer());
        }

        private void MoveExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var input = new UIMove();
            // X and Y are passed for every method, including the ones for which Visible hides
            // them.
            if (DialogWindow.Edit("Move", input, () => true))
                VP.Controller.MoveModel(input.X, input.Y, input.Method);
        }

        private void RotateExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var input = new UIRotate();
            // The Point3D is built from the center's X and Y alone.
            if (DialogWindow.Edit("Rotate", input, () => true))
                VP.Controller.RotateModel(new Point3D(input.CenterX, input.CenterY), input.Angle, input.SelectionOnly);
        }

        private void RenameExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The rename options are copied into a list, so UIRename keeps a fixed snapshot for
            // its drop-down.
            var input = new UIRename(VP.Controller.RenameOptions.ToList());
            if (DialogWindow.Edit("Rename", input, () => true))
                VP.Controller.RenameModel(input.Answer());
        }

        /// <summary>
        /// The first of the selected beams is the one whose data is copied onto the others.
        /// </summary>
        private void BeamDataExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The order is that of the project's LineStiffeners list, so beams[0] below is the
            // earliest selected stiffener in that list.
            var beams = VP.Controller.Project.LineStiffeners.Where(m => m.IsSelected).ToList();
            // With zero or one beam selected there is nothing to copy onto, so the error shows and
            // nothing changes.
            if (beams.Count < 2)
            {
                ShowError("Select two or more beams: the data of the first is copied onto the others.");
                return;
            }
            // beams[0] is also in the list passed as the targets.
            var painter = new UIMemberPainter(beams[0], beams);
            if (DialogWindow.Edit("Copy Data of " + painter.MemberToCopy.Name, painter, () => true))
                VP.Controller.PaintLineStiffeners(painter);
        }

        /// <summary>
        /// The lines are made as they are added, each named after the lines already there.
        /// </summary>
        private void CustomColumnLinesExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // GetLines receives the existing column lines; an empty result means nothing is added.
            IEnumerable<ColumnLineXY> lines = CustomColumnLines.GetLines(VP.Controller.Project.ColumnLines);
            if (lines.Any())
                VP.Controller.AddColumnLines(lines);
        }

        //--------------------------------------------------------------------------
        // The input of the edits

        /// <summary>
        /// The copy dialog's input: the pattern and the values it takes.
        /// </summary>
        private class UICopy : UIObject
        {
            /// <summary>
            /// This backs Method so that the setter can call InvalidateCategories after storing the
            /// value, because the rows that Visible returns depend on Method.
            /// </summary>
            private CopyInformation.CopyMethod mMethod;

            [Category("Copy"), DisplayName("Pattern"), Description("Copies in a row, a grid, turned about a point, or mirrored in a line.")]
            public CopyInformation.CopyMethod Method { get => mMethod; set { mMethod = value; InvalidateCategories(); } }

            /// <summary>
            /// Copies is shared by the linear and circular patterns, and Answer writes it to both.
            /// </summary>
            [Category("Copy"), DisplayName("Copies"), Description("The number of copies."), IntValueRange(1, false)]
            public int Copies { get; set; } = 1;

            [Category("Copy"), DisplayName("Copies in X"), Description("The number of copies beside the original in X."), IntValueRange(0, false)]
            public int CopiesX { get; set; } = 1;

            [Category("Copy"), DisplayName("Copies in Y"), Description("The number of copies beside the original in Y."), IntValueRange(0, false)]
            public int CopiesY { get; set; } = 1;

            /// <summary>
            /// SpacingX and SpacingY serve both the linear and the rectangular pattern.
            /// </summary>
            [Category("Copy"), DisplayName("Spacing X"), Description("The distance in X from one copy to the next."), Units(ETUnit.LENGTH_LARGE_UNIT)]
            public double SpacingX { get; set; }

            [Category("Copy"), DisplayName("Spacing Y"), Description("The distance in Y from one copy to the next."), Units(ETUnit.LENGTH_LARGE_UNIT)]
            public double SpacingY { get; set; }

            /// <summary>
            /// PointX, PointY and Angle serve both the circular pattern and the mirror copy; for
            /// the mirror, Angle is the direction of the line, not a turn.
            /// </summary>
            [Category("Copy"), DisplayName("Point X"), Description("The center of the turn, or a point of the mirror line."), Units(ETUnit.LENGTH_LARGE_UNIT)]
            public double PointX { get; set; }

            [Category("Copy"), DisplayName("Point Y"), Description("The center of the turn, or a point of the mirror line."), Units(ETUnit.LENGTH_LARGE_UNIT)]
            public double PointY { get; set; }

            [Category("Copy"), DisplayName("Angle"), Description("The turn from one copy to the next (anticlockwise), or the angle of the mirror line from X."), Units(ETUnit.ANGLE_UNIT)]
            public double Angle { get; set; }

            /// <summary>
            /// Returns true only for the rows the current pattern reads. For example, with
            /// RectangularPattern it shows CopiesX, CopiesY, SpacingX and SpacingY and hides
            /// Copies, PointX, PointY and Angle; with MirrorCopy only PointX, PointY and Angle
            /// remain. Any other property, Method included, goes to the base rule.
            /// </summary>
            public override bool Visible(string propertyName, string categoryName)
            {
                switch (propertyName)
                {
                    case nameof(Copies):
                        return Method == CopyInformation.CopyMethod.LinearPattern || Method == CopyInformation.CopyMethod.CircularPattern;
                    case nameof(CopiesX):
                    case nameof(CopiesY):
                        return Method == CopyInformation.CopyMethod.RectangularPattern;
                    case nameof(SpacingX):
                    case nameof(SpacingY):
                        return Method == CopyInformation.CopyMethod.LinearPattern || Method == CopyInformation.CopyMethod.RectangularPattern;
                    case nameof(PointX):
                    case nameof(PointY):
                    case nameof(Angle):
                        return Method == CopyInformation.CopyMethod.CircularPattern || Method == CopyInformation.CopyMethod.MirrorCopy;
                    default:
                        return base.Visible(propertyName, categoryName);
                }
            }

            public CopyInformation Answer()
            {
                // Every pattern of the copy is filled from the inputs, whatever Method is; only
                // Method says which pattern applies, so hidden rows still carry their values, such
                // as the default 1 for CopiesX.
                var copy = new CopyInformation { Method = Method };
                copy.LinearPattern.Copies = Copies;
                copy.LinearPattern.SpacingX = SpacingX;
                copy.LinearPattern.SpacingY = SpacingY;
                copy.RectangularPattern.CopiesX = CopiesX;
                copy.RectangularPattern.CopiesY = CopiesY;
                copy.RectangularPattern.SpacingX = SpacingX;
                copy.RectangularPattern.SpacingY = SpacingY;
                copy.CircularPattern.Copies = Copies;
                copy.CircularPattern.IncrementAngle = Angle;
                copy.CircularPattern.CenterPoint.Point = new Point3D(PointX, PointY);
                // The mirror plane stands on the mirror line: its normal is across the line.
                copy.MirrorPattern.Plane = new CopyInformation.MirrorPlane(new Point3D(PointX, PointY), new Vector3D(-Math.Sin(Angle), Math.Cos(Angle), 0.0));
                return copy;
            }
        }

        /// <summary>
        /// The move dialog's input.
        /// </summary>
        private class UIMove : UIObject
        {
            /// <summary>
            /// As in UICopy, the setter invalidates the categories because X and Y are shown only
            /// for some methods.
            /// </summary>
            private StructureObject.MoveMethod mMethod;

            [Category("Move"), DisplayName("Move"), Description("The selection or the whole model by X and Y, or the whole model's center or least coordinates to the origin.")]
            public StructureObject.MoveMethod Method { get => mMethod; set { mMethod = value; InvalidateCategories(); } }

            [Category("Move"), DisplayName("X"), Description("The distance to move in X."), Units(ETUnit.LENGTH_LARGE_UNIT)]
            public double X { get; set; }

            [Category("Move"), DisplayName("Y"), Description("The distance to move in Y."), Units(ETUnit.LENGTH_LARGE_UNIT)]
            public double Y { get; set; }

            public override bool Visible(string propertyName, string categoryName)
            {
                // X and Y count only when moving by a distance, with the Selected and EntireModel
                // methods; for the other methods they stay hidden.
                if (propertyName == nameof(X) || propertyName == nameof(Y))
                    return Method == StructureObject.MoveMethod.Selected || Method == StructureObject.MoveMethod.EntireModel;
                return base.Visible(propertyName, categoryName);
            }
        }

        /// <summary>
        /// The rotate dialog's input.
        /// </summary>
        private class UIRotate : UIObject
        {
            [Category("Rotate"), DisplayName("Center X"), Description("The point turned about."), Units(ETUnit.LENGTH_LARGE_UNIT)]
            public double CenterX { get; set; }

            [Category("Rotate"), DisplayName("Center Y"), Description("The point turned about."), Units(ETUnit.LENGTH_LARGE_UNIT)]
            public double CenterY { get; set; }

            [Category("Rotate"), DisplayName("Angle"), Description("The turn, anticlockwise."), Units(ETUnit.ANGLE_UNIT)]
            public double Angle { get; set; }

            /// <summary>
            /// This defaults to true, so a rotate that leaves this row as it is turns only the
            /// selection.
            /// </summary>
            [Category("Rotate"), DisplayName("Selection Only"), Description("Turn only the selection, or the whole model."), BooleanText("Yes", "No")]
            public bool SelectionOnly { get; set; } = true;
        }

        /// <summary>
        /// The rename dialog's input.
        /// </summary>
        private class UIRename : UIObject
        {
            private readonly IReadOnlyList<string> mOptions;

            /// <summary>
            /// The first option is preselected; with an empty list, TargetName starts as null.
            /// </summary>
            public UIRename(IReadOnlyList<string> options)
            {
                mOptions = options;
                TargetName = options.FirstOrDefault();
            }

            [Category("Rename"), DisplayName("Rename"), Description("The objects to renumber."), StringComboBox]
            public string TargetName { get; set; }

            [Category("Rename"), DisplayName("Prefix"), Description("The start of each name.")]
            public string Prefix { get; set; } = string.Empty;

            [Category("Rename"), DisplayName("Start Number"), Description("The number of the first name."), IntValueRange(0, false)]
            public int StartNumber { get; set; } = 1;

            [Category("Rename"), DisplayName("Selected Only"), Description("Rename only the selected objects."), BooleanText("Yes", "No")]
            public bool SelectedOnly { get; set; }

            /// <summary>
            /// Only TargetName takes its drop-down from the list given to the constructor; other
            /// properties get the base options.
            /// </summary>
            public override IReadOnlyList<string> StringDropDownOptions(string propertyName) =>
                propertyName == nameof(TargetName) ? mOptions : base.StringDropDownOptions(propertyName);

            /// <summary>
            /// Copies the four inputs into a RenameData for RenameModel.
            /// </summary>
            public RenameData Answer() => new RenameData { TargetName = TargetName, Prefix = Prefix, StartNumber = StartNumber, SelectedOnly = SelectedOnly };
        }
    }
}
