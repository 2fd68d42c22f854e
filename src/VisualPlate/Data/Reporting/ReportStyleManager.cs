using IXRARIX.Core.Utility;
using IXRARIX.Data;
using IXRARIX.Data.Report;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace IXRARIX.VisualPlate.Data.Reporting
{
    /// <summary>
    /// Provides methods to read, write, and update standard and custom styles
    /// </summary>
    public class ReportStyleManager : BaseReportStyleManager
    {
        #region Fields

        //load on app start
        private static ReportStyleManager mDB;

        #endregion Fields

        #region Public Methods

        /// <summary>
        /// Loads the report styles.
        /// </summary>
        /// <param name="productName">product name, used to identify the report standard folder.</param>
        public static IReadOnlyList<BaseDataError> LoadDatabase(string productName)
        {
            // Must be called exactly once, before any use of Instance. A second call trips the
            // assertion rather than reloading.
            Debugging.AssertString(productName, "product name must be specified");
            Debugging.AssertCondition(mDB == null, "LoadDatabase should only be called once.");

            // The style folder name is the product name followed by " Reports".
            mDB = new ReportStyleManager(productName + " Reports");
            return mDB.ReadDatabase();
        }

        #endregion Public Methods

        #region Statics

        /// <summary>
        /// By calling <see cref="LoadDatabase(string)"/> method once at the program initialization,
        /// <see cref="Instance"/> is set and can be used to search and retrieve available report styles.
        /// </summary>
        public static ReportStyleManager Instance
        {
            get
            {
                Debugging.AssertObject(mDB, "Must load report styles before using them.");
                return mDB;
            }
        }

        #endregion Statics

        #region Constructor

        private ReportStyleManager(string databaseFolder)
            : base(databaseFolder)
        { }

        protected override void SetData(bool user, XElement parent, FileInfo fileInfo)
        {
            // Only user files set the user path, so later saves of customer styles are written to
            // the last user file read.
            if (user) mUserPath = fileInfo;
            foreach (XElement e in parent.Elements(ElementName))
            {
                // Each style element becomes a report with no project attached, marked as a
                // customer or system style according to its source.
                TextReport t = new TextReport(null,
                    user ? ReportStatus.CustomerStyle : ReportStatus.IXRARIXStyle);
                t.ReadStyle(e);
                if (user) mCustomerReports.Add(t); else mIXRARIXReports.Add(t);
            }
        }
        #endregion Constructor

        #region Methods
        /// <summary>
        /// add style to the collection of customer's reports.  If an update is needed to an existing style,
        /// that is done also.  This method can return an error message string if the style cannot be added/updated.
        /// </summary>
        /// <param name="style">new style to add</param>
        /// <returns>error message, if the style cannot be added/updated, null indicates success</returns>
        public override string AddOrUpdateStyle(ITextReport style)
        {
            // The incoming style is copied into a new customer-style report, so built-in status is
            // never carried over from the argument.
            BaseTextReport toBeAdded = new TextReport(null, ReportStatus.CustomerStyle, style);

            // If there is already a style by that name
            var alreadyThere = FindStyleByName(style.Name);
            string updateError = null;
            // A new name is appended, an existing customer style is modified in place, and a
            // built-in style name is refused with an error message.
            if (alreadyThere == null)
                mCustomerReports.Add(toBeAdded);
            else if (alreadyThere.IsCustomerStyle)
                updateError = ModifyStyle(alreadyThere, toBeAdded);
            else
                updateError = "This name is already used for a built-in style, please use a different name.";
            // The manager is marked dirty even when an error is returned.
            mIsDirty = true;
            return updateError;
        }
        #endregion Methods
    }
}
