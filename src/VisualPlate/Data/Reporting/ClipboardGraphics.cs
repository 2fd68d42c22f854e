/*
 * Wraps a bitmap taken from a WPF BitmapSource as a graphic report table. Whether it is available
 * or generates anything depends only on whether the system clipboard holds an image at that
 * moment, checked on every call, not on the stored bitmap.
 */
using IXRARIX.Data;
using IXRARIX.Data.Report;
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Media.Imaging;

namespace IXRARIX.VisualPlate.Data.Reporting {

   public partial class ClipboardGraphics : GraphicTable {

      private Bitmap mBitmap;

      /// <summary>
      /// Static, so each constructor call overwrites the one name shared by all instances, and
      /// CloneDefault titles its copy with the most recently passed name.
      /// </summary>
      private static string mName = "Clipboard Graphics";

      public ClipboardGraphics(string name, BitmapSource source) : base(name, TableGroup.Graphic) {
         mName = name;
         mBitmap = GetFromSource(source);
      }

      public override string Description => "Displays the graphic image placed on the cliboard.";

      public override ReportTable CloneDefault() => new ClipboardGraphics {
         Title = mName,
         mBitmap = mBitmap
      };

      public override Type DataType {
         get {
            return typeof(ClipboardGraphics);
         }
      }

      protected bool HaveClipboardImage => Clipboard.ContainsImage();

      protected override bool GenerateTable(IProgramTextReport report, bool testOnly) => IsAvailableForProject(report.Project) && HaveClipboardImage;

      public override bool IsAvailableForProject(IReadOnlyProject project) => HaveClipboardImage;

      public override bool WouldGenerateRows(ITextReport report) => HaveClipboardImage;

      public override Bitmap Bitmap => mBitmap;

   }

}
