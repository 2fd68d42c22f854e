using IXRARIX.Core.Interfaces;

namespace IXRARIX.Data
{
    /// <summary>
    /// What filters, reports and templates read of a project object.
    /// </summary>
    public interface IBaseData : IID
    {
        string Name { get; }

        bool IsSelected { get; }
    }
}
