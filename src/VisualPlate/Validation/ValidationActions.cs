using System.IO;
using System.Linq;
using IXRARIX.UI.Validation.Validator;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Management;

namespace IXRARIX.VisualPlate.Validation
{
    /// <summary>
    /// What a validation run (Process) does with VisualPlate's project files.
    /// </summary>
    public static class ValidationActions
    {
        //--------------------------------------------------------------------------
        public static void AddCommands() => Process.AddCommand("Save", SavesWhatItRead);

        //--------------------------------------------------------------------------
        public static bool Open(string path) => VP.Controller.OpenProject(path);

        //--------------------------------------------------------------------------
        /// <summary>
        /// The open project, written, read back and written again, gives the same file.
        /// </summary>
        private static string SavesWhatItRead()
        {
            byte[] written = VP.Controller.Project.ToBytes();
            using (BinaryReader reader = new BinaryReader(new MemoryStream(written)))
            {
                return written.SequenceEqual(Project.Read(reader).ToBytes()) ? null : "the project reads back different from what it wrote";
            }
        }
    }
}
