using System;
using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;
using IXRARIX.Data.Report;

namespace IXRARIX.VisualPlate.Data.Reporting
{
    /// <summary>
    /// A table that can display an image (entire plot, graph, etc.)
    /// </summary>
    public class GraphicTable : BaseReportTable
    {
        #region Properties

        private BitmapSource mSource;

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Default Contructor
        /// </summary>
        public GraphicTable()
            : this("Graphic Table", null)
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        public GraphicTable(string title, TableGroup group)
            : base(title, group, false)
        {
            // A table built this way has no image and produces no rows until a derived class calls
            // SetSource.
            mSource = null;
            ResetTableDefaults();

            // Disable column titles
            ShowColumnHeaders = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public GraphicTable(string title, BitmapSource source, TableWidthType width = TableWidthType.Full)
            : base(title, TableGroup.Graphic, false)
        {
            // A copy of the source's current value is stored, so later changes to the caller's
            // bitmap do not alter the report. A null source leaves the table empty.
            mSource = source?.CloneCurrentValue();
            ResetTableDefaults();

            // Disable column titles
            ShowColumnHeaders = false;
            // The default width is full page. FullReport's project plot uses this default.
            WidthType = width;
        }

        #endregion Constructors

        #region Methods and Properties

        /// <summary>
        /// Override for IReportTable.Description
        /// </summary>
        public override string Description
        {
            get
            {
                return @"Displays a graphic image.";
            }
        }

        /// <summary>
        /// Clone (deep copy) myself into a new instance
        /// </summary>
        public override ReportTable CloneDefault()
        {
            // The clone keeps the title, image and current width, not a blank default.
            return new GraphicTable(Title, mSource, mWidthType);
        }

        /// <summary>
        /// The type of object represented by the table (if the table were converted to a GraphicTable)
        /// </summary>
        public override Type DataType { get { return typeof(string); } }

        /// <summary>
        /// Should this table produce any rows?  (can be eg. empty based on values)
        /// </summary>
        public override bool WouldGenerateRows(ITextReport report)
        {
            return mSource != null;
        }

        /// <summary>
        /// Actually generate the table
        /// </summary>
        protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
        {
            // No rows are actually added. Success depends only on whether an image is present.
            return WouldGenerateRows(report);
        }

        /// <summary>
        /// Returns true if this table could produce a valid report when run with data from the given project.
        /// if (returns true or throws an exception)
        ///     graphics tables throw GraphicsNotLoadedException when not loaded (running
        ///     in headless mode) and trying to generate the table
        /// else
        ///     if (returns false)
        ///         the requested data needed for the table is not present.
        /// </summary>
        public override bool IsAvailableForProject(IReadOnlyProject project)
        {
            return true;
        }

        /// <summary>
        /// The graphic.  WPF applications can also use Source to get this (BitmapSource)
        /// </summary>
        public virtual Bitmap Bitmap { get { return GetFromSource(mSource); } }

        /// <summary>
        /// convert a graphic in a BitmapSource into a Bitmap
        /// </summary>
        protected Bitmap GetFromSource(BitmapSource source)
        {
            // Conversion goes through a PNG held in memory, because System.Drawing cannot read a
            // WPF BitmapSource directly.
            if (source != null)
            {
                // create an encode for writing to a stream
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(source));

                // write the new file to the stream
                using (MemoryStream outStream = new MemoryStream())
                {
                    encoder.Save(outStream);
                    // create a Bitmap from the stream
                    using (Bitmap streamBitmap = new Bitmap(outStream))
                    {
                        // The result is copied into a new Bitmap before the stream is closed,
                        // since a Bitmap built from a stream depends on that stream staying open.
                        return new Bitmap(streamBitmap);
                    }
                }
            }
            else
            {
                // Without an image, the Bitmap property returns null.
                return null;
            }
        }
        #endregion Methods and Properties
        #region Protected Members, can be used by child classes (or properties)
        /// <summary>
        /// Called by child classes (or can create GraphicTable()), then specify what gets put in this table
        /// </summary>
        protected void SetSource(BitmapSource source)
        {
            // As in the constructor, the source's current value is copied and null clears the
            // image.
            mSource = source?.CloneCurrentValue();
        }

        #endregion Protected Members, can be used by child classes (or properties)
    }
}
