/*
 * Identifies a solid wood timber material by species, grade and a timber size label.
 */
using IXRARIX.Core.Utility;
using System.ComponentModel;
using IXRARIX.Core.Engineering;

namespace IXRARIX.Data.Materials
{
    public interface ITimber : ISolidWood
    {
        string Species { get; }
        string Grade { get; }
        [DisplayName("Timber Size")]
        string TimberSize { get; }
    }
}
