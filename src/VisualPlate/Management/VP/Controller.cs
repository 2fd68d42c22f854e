using System.IO;
using IXRARIX.VisualPlate.Data;

namespace IXRARIX.VisualPlate.Management
{
    /// <summary>
    /// VisualPlate's controller (VP.Controller): the framework's controller on VisualPlate's
    /// project and change.
    /// </summary>
    public partial class Controller : IXRARIX.Data.Management.Controller<Project, Change>
    {
        protected override Project ReadProject(BinaryReader reader) => Data.Project.Read(reader);

        protected override Change ProjectChange => new Change(ChangeType.Project);
    }
}
