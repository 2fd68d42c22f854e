/*
 * Holds the project's one load manager and passes its service cases, factored combinations and
 * loads through; the manager writes and reads the project file's Loads part itself.
 */
using System.Collections.Generic;
using System.IO;
using IXRARIX.VisualPlate.Data.Loads;

namespace IXRARIX.VisualPlate.Data
{
    /// <summary>
    /// The project's loads: the load manager on the project's model, kept in the project file's
    /// Loads part.
    /// </summary>
    public partial class Project
    {
        private LoadManager mLoadManager;

        public LoadManager LoadManager
        {
            get
            {
                // Made on first read from the model's area load geometry generator; later reads,
                // and a read of a file into this project, use the same manager.
                if (mLoadManager == null)
                    mLoadManager = new LoadManager(Model.AreaLoadGeometryGenerator);
                return mLoadManager;
            }
        }

        public IReadOnlyList<ServiceCase> ServiceCases => LoadManager.ServiceCases;

        public IReadOnlyList<FactoredCombination> FactoredCombinations => LoadManager.FactoredCombinations;

        public IEnumerable<Load> Loads => LoadManager.AllLoads;

        partial void WriteLoads(BinaryWriter writer) => LoadManager.Write(writer);

        partial void ReadLoads(BinaryReader reader, ReadReference references) => LoadManager.Read(reader, references);
    }
}
