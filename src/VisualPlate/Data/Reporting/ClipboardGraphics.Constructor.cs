using IXRARIX.Data.Report;

namespace IXRARIX.VisualPlate.Data.Reporting
{
    public partial class ClipboardGraphics
    {
        #region Constructor

        /// <summary>
        /// A table without a picture, which CloneDefault gives its title and bitmap.
        /// </summary>
        public ClipboardGraphics()
            : base(mName, TableGroup.Graphic)
        {
        }

        #endregion
    }
}
