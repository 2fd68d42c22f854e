using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.Scripting;

namespace IXRARIX.VisualPlate.Management
{
    /// <summary>
    /// What a user script names as its own: the main window (UI) and the controller.
    /// </summary>
    public sealed class ScriptGlobals
    {
        public IScriptUI UI { get; set; }

        public Controller Controller { get; set; }
    }

    /// <summary>
    /// User scripts: C# script files run against the main window and the controller.
    /// </summary>
    public partial class Controller
    {
        #region Scripts

        /// <summary>
        /// The namespaces a script uses without naming them.
        /// </summary>
        private static readonly string[] sScriptImports =
        {
            "System", "System.Collections.Generic", "System.Linq", "IXRARIX.Core.Geometry",
            "IXRARIX.VisualPlate.Data", "IXRARIX.VisualPlate.Data.Loads", "IXRARIX.VisualPlate.Management",
        };

        //--------------------------------------------------------------------------
        /// <summary>
        /// Runs the C# script file at path; its globals are the window's ui and this controller. A
        /// script that cannot be read, does not compile or throws is reported, and false is
        /// returned; the program goes on.
        /// </summary>
        public async Task<bool> RunScript(string path, IScriptUI ui)
        {
            string error;
            try
            {
                string code = File.ReadAllText(path);
                ScriptOptions options = ScriptOptions.Default.WithFilePath(path)
                    .AddReferences(AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && a.Location.Length > 0))
                    .AddImports(sScriptImports);
                await CSharpScript.RunAsync(code, options, new ScriptGlobals { UI = ui, Controller = this });
                return true;
            }
            catch (CompilationErrorException ex)
            {
                error = string.Join(Environment.NewLine, ex.Diagnostics);
            }
            catch (Exception ex)
            {
                // What the script itself throws, or the file that cannot be read.
                error = ex.Message;
            }
            UI.ShowError(string.Format("The script {0} failed:{1}{2}", path, Environment.NewLine, error));
            return false;
        }

        #endregion
    }
}
