using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Management;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace IXRARIX.VisualPlate.Controls
{
    /// <summary>
    /// The active report as a document: each table under its title, a picture for a graphic
    /// table. Clicking a table selects it. The report is generated again when what it shows
    /// changes, once the view is seen; it prints, and saves as PDF.
    /// </summary>
    public class ReportView : UserControl
    {
        private readonly FlowDocumentScrollViewer mViewer = new FlowDocumentScrollViewer();
        /// <summary>
        /// Starts stale, so the first showing generates the report.
        /// </summary>
        private bool mStale = true;

        public ReportView()
        {
            Content = mViewer;
            // Generation waits while the view is hidden and runs when it becomes visible.
            IsVisibleChanged += (s, e) =>
            {
                if (IsVisible && mStale)
                    GenerateReport();
            };
        }

        private static IProgramTextReport Report => VP.Controller.ActiveTextReport;

        public void OnChange(Change change)
        {
            // These changes leave the report's content as it is, so the document is kept.
            if (change.Type == ChangeType.ReportTableSelected || change.Type == ChangeType.Window)
                return;
            mStale = true;
            if (IsVisible)
                GenerateReport();
        }

        /// <summary>
        /// Generates the report's tables and shows them.
        /// </summary>
        public void GenerateReport()
        {
            // Cleared first, so a change during generation marks the report stale again.
            mStale = false;
            // Only a BaseTextReport is generated and shown; any other report, or none, gives an
            // empty document.
            var report = Report as BaseTextReport;
            report?.Generate();
            mViewer.Document = report == null ? new FlowDocument() : Document(report);
        }

        private static FlowDocument Document(BaseTextReport report)
        {
            // Points to WPF units at 96 per inch: 9 pt becomes 12.
            var document = new FlowDocument { FontFamily = new System.Windows.Media.FontFamily("Arial"), FontSize = BaseTextReport.TableTextFont.FontValue.Size * 96.0 / 72.0 };
            foreach (var table in report.IncludedTables)
            {
                var section = new Section { BreakPageBefore = table.PageBreakBefore };
                section.Blocks.Add(new Paragraph(new Bold(new Run(table.Title))) { FontSize = document.FontSize * 1.25 });
                if (table is GraphicTable graphic && graphic.Bitmap is System.Drawing.Bitmap bitmap)
                    section.Blocks.Add(new BlockUIContainer(new Image { Source = Picture(bitmap), Stretch = System.Windows.Media.Stretch.Uniform, MaxWidth = bitmap.Width }));
                else
                    section.Blocks.Add(TableOf(table));
                if (table.Footnote != null)
                    section.Blocks.Add(new Paragraph(new Italic(new Run(table.Footnote))));
                // A click anywhere in the section, title and footnote included, selects the table.
                section.MouseLeftButtonDown += (s, e) => VP.Controller.ActiveReportSelectTable(table);
                document.Blocks.Add(section);
            }
            return document;
        }

        private static Table TableOf(IReportTable table)
        {
            var result = new Table { CellSpacing = 0 };
            var rows = new TableRowGroup();
            result.RowGroups.Add(rows);
            if (table.ShowColumnHeaders)
            {
                rows.Rows.Add(Row(table.IncludedColumns.Select(c => c.Header), true));
                // A sub-header row is added only when some column has one.
                if (table.IncludedColumns.Any(c => !string.IsNullOrEmpty(c.SubHeader)))
                    rows.Rows.Add(Row(table.IncludedColumns.Select(c => c.SubHeader), true));
            }
            for (int r = 0; r < table.GeneratedRowCount; r++)
                rows.Rows.Add(Row(Enumerable.Range(0, table.IncludedColumns.Count).Select(c => table.GeneratedCell(r, c).Text), false));
            return result;
        }

        private static System.Windows.Documents.TableRow Row(IEnumerable<string> texts, bool header)
        {
            var row = new System.Windows.Documents.TableRow();
            foreach (string text in texts)
                row.Cells.Add(new System.Windows.Documents.TableCell(new Paragraph(header ? new Bold(new Run(text)) : new Run(text))));
            return row;
        }

        private static BitmapSource Picture(System.Drawing.Bitmap bitmap)
        {
            var image = new BitmapImage();
            image.BeginInit();
            // OnLoad reads the whole stream during EndInit, so the image does not depend on the
            // stream afterwards.
            image.CacheOption = BitmapCacheOption.OnLoad;
            // The System.Drawing bitmap reaches WPF as PNG bytes.
            image.StreamSource = new MemoryStream(Png(bitmap));
            image.EndInit();
            return image;
        }

        private static byte[] Png(System.Drawing.Bitmap bitmap)
        {
            using var stream = new MemoryStream();
            bitmap.Save(stream, ImageFormat.Png);
            return stream.ToArray();
        }

        //------------------------------------------------------------------------------------------
        public void Print()
        {
            var report = Report as BaseTextReport;
            var dialog = new PrintDialog();
            // A cancelled dialog or no report prints nothing.
            if (report == null || dialog.ShowDialog() != true)
                return;
            // Generated again for printing, apart from the document on screen.
            report.Generate();
            var document = Document(report);
            document.PageWidth = dialog.PrintableAreaWidth;
            document.PageHeight = dialog.PrintableAreaHeight;
            // A column as wide as the page keeps the FlowDocument from printing in several
            // columns.
            document.ColumnWidth = dialog.PrintableAreaWidth;
            dialog.PrintDocument(((IDocumentPaginatorSource)document).DocumentPaginator, VP.Controller.SmartProjectTitle);
        }

        /// <summary>
        /// Adds the picture on the clipboard to the report.
        /// </summary>
        public void PasteClipboard()
        {
            if (Clipboard.ContainsImage())
                VP.Controller.ActiveReportAddTable(new ClipboardGraphics("Clipboard Graphics", Clipboard.GetImage()));
        }

        //------------------------------------------------------------------------------------------
        /// <summary>
        /// Writes the report to a PDF file at path: the tables' texts in columns, the pictures
        /// scaled to the page. Returns the error, or null when the file is written.
        /// </summary>
        public string SaveAsPDF(string path)
        {
            var report = Report as BaseTextReport;
            if (report == null)
                return "No report is open.";
            try
            {
                report.Generate();
                // Set before any XFont is used, so PDFsharp finds Arial and Courier New among the
                // Windows fonts.
                GlobalFontSettings.UseWindowsFontsUnderWindows = true;
                using var pdf = new PdfDocument();
                new PdfWriter(pdf).Write(report);
                pdf.Save(path);
                return null;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is InvalidOperationException)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Lays the report out on letter pages, a line at a time.
        /// </summary>
        private sealed class PdfWriter
        {
            /// <summary>
            /// In points, 72 to the inch: half an inch on each side.
            /// </summary>
            private const double cMargin = 36.0;
            private readonly PdfDocument mPdf;
            private readonly XFont mText = new XFont("Courier New", 8);
            private readonly XFont mTitle = new XFont("Arial", 11, XFontStyleEx.Bold);
            private XGraphics mPage;
            private double mY;

            public PdfWriter(PdfDocument pdf) => mPdf = pdf;

            /// <summary>
            /// Needs at least one page; measured on the last page.
            /// </summary>
            private double Bottom => mPdf.Pages[mPdf.PageCount - 1].Height.Point - cMargin;

            private void NewPage()
            {
                // The previous page's graphics must be disposed before drawing on a new page.
                mPage?.Dispose();
                mPage = XGraphics.FromPdfPage(mPdf.AddPage());
                mY = cMargin;
            }

            private void Line(string text, XFont font)
            {
                double height = font.GetHeight();
                // The first line opens the first page; a line that would pass the margin opens
                // another.
                if (mPage == null || mY + height > Bottom)
                    NewPage();
                // Drawn at the bottom of the line's height, so the text stays inside the space it
                // takes.
                mPage.DrawString(text, font, XBrushes.Black, new XPoint(cMargin, mY + height));
                mY += height;
            }

            public void Write(BaseTextReport report)
            {
                foreach (var table in report.IncludedTables)
                {
                    // The first table opens the first page even without a page break.
                    if (mPage == null || table.PageBreakBefore)
                        NewPage();
                    // One text line of space before each title.
                    mY += mText.GetHeight();
                    Line(table.Title, mTitle);
                    if (table is GraphicTable graphic && graphic.Bitmap is System.Drawing.Bitmap bitmap)
                        Picture(bitmap);
                    else
                        Rows(table);
                    if (table.Footnote != null)
                        Line(table.Footnote, mText);
                }
                mPage?.Dispose();
            }

            private void Picture(System.Drawing.Bitmap bitmap)
            {
                using var image = XImage.FromStream(new MemoryStream(Png(bitmap)));
                // As wide as the page between margins; height keeps the aspect ratio, so an 800 by
                // 400 pixel picture is half as tall as wide.
                double width = mPdf.Pages[mPdf.PageCount - 1].Width.Point - 2 * cMargin;
                double height = width * image.PixelHeight / image.PixelWidth;
                if (mY + height > Bottom)
                    NewPage();
                mPage.DrawImage(image, cMargin, mY, width, height);
                mY += height;
            }

            /// <summary>
            /// Each row in columns as wide as their widest line; a cell of several lines takes as
            /// many lines.
            /// </summary>
            private void Rows(IReportTable table)
            {
                int count = table.IncludedColumns.Count;
                var rows = new List<string[]>();
                if (table.ShowColumnHeaders)
                {
                    rows.Add(table.IncludedColumns.Select(c => c.Header).ToArray());
                    // Added whenever headers show, even when every sub-header is empty, giving a
                    // blank line.
                    rows.Add(table.IncludedColumns.Select(c => c.SubHeader ?? string.Empty).ToArray());
                }
                rows.AddRange(Enumerable.Range(0, table.GeneratedRowCount).Select(r => Enumerable.Range(0, count).Select(c => table.GeneratedCell(r, c).Text).ToArray()));
                // Widths count characters, which aligns only because Courier New is monospaced:
                // cells "ab" and "x\nlonger" give width 6.
                var widths = Enumerable.Range(0, count).Select(c => rows.SelectMany(r => r[c].Split('\n')).Select(s => s.Length).DefaultIfEmpty(0).Max()).ToArray();
                foreach (var row in rows)
                {
                    var lines = row.Select(cell => cell.Split('\n')).ToArray();
                    // A row takes as many lines as its tallest cell; shorter cells are padded with
                    // blanks.
                    for (int l = 0; l < lines.Max(c => c.Length); l++)
                        Line(string.Join("  ", lines.Select((c, i) => (l < c.Length ? c[l] : string.Empty).PadRight(widths[i]))).TrimEnd(), mText);
                }
            }
        }
    }
}
