using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace IXRARIX.Data.Report
{
    /// <summary>
    /// The saved report styles: IXRARIX styles from the system file and the customer's own from
    /// the user file, each an ElementName element as BaseTextReport.WriteStyle writes it. The
    /// customer styles are written back to the user file by SaveChanges once changed.
    /// </summary>
    public abstract class BaseReportStyleManager : BaseDatabase
    {
        protected const string ElementName = "ReportStyle";

        protected readonly List<BaseTextReport> mCustomerReports = new List<BaseTextReport>();
        protected readonly List<BaseTextReport> mIXRARIXReports = new List<BaseTextReport>();
        protected FileInfo mUserPath;
        protected bool mIsDirty;

        protected BaseReportStyleManager(string databaseFolder)
            : base(databaseFolder)
        {
        }

        public override int ItemCount => mCustomerReports.Count + mIXRARIXReports.Count;

        /// <summary>
        /// The customer styles, then the IXRARIX styles.
        /// </summary>
        public IReadOnlyList<BaseTextReport> Styles => mCustomerReports.Concat(mIXRARIXReports).ToList();

        /// <summary>
        /// Adds style as a customer style, or replaces the customer style of its name; returns an
        /// error message, or null on success.
        /// </summary>
        public abstract string AddOrUpdateStyle(ITextReport style);

        /// <summary>
        /// The style of that name (any case), customer styles first; null if there is none.
        /// </summary>
        public BaseTextReport FindStyleByName(string name)
        {
            return Styles.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Puts replacement in the place of the customer style existing; returns an error message,
        /// or null on success.
        /// </summary>
        protected string ModifyStyle(BaseTextReport existing, BaseTextReport replacement)
        {
            int index = mCustomerReports.IndexOf(existing);
            if (index < 0)
                return "Only a customer style can be changed.";
            mCustomerReports[index] = replacement;
            mIsDirty = true;
            return null;
        }

        /// <summary>
        /// Writes the customer styles to the user file, if they changed since they were read.
        /// </summary>
        public void SaveChanges()
        {
            if (!mIsDirty)
                return;
            if (mUserPath == null)
                mUserPath = new FileInfo(Path.Combine(GetDirectory(true).FullName, FileName));
            Directory.CreateDirectory(mUserPath.DirectoryName);
            new XElement("ReportStyles", mCustomerReports.Select(r => r.WriteStyle(ElementName))).Save(mUserPath.FullName);
            mIsDirty = false;
        }
    }
}
