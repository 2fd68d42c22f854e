using System.ComponentModel;
using IXRARIX.Data;

namespace IXRARIX.UI.Filters
{
    /// <summary>
    /// What the graphics read of a view's filter: which objects it shows. It tells of a changed
    /// setting by PropertyChanged, named after the setting.
    /// </summary>
    public interface IBaseFilter : INotifyPropertyChanged
    {
        bool Visible(IBaseData dataObject);

        /// <summary>
        /// Only the selected objects are drawn in full.
        /// </summary>
        bool HighLightViewMode { get; }
    }
}
