// Stand-in for the IXRARIX licensing library and its licence server, which are outside code.
// The stand-in server refuses every request, so the program tells the user and ends at start;
// nothing here grants a licence.
using System;
using System.Windows;
using IXRARIX.Core.Licensing;
using IXRARIX.Core.Utility;

namespace IXRARIX.Licensing
{
    public static class LicensingServices
    {
        //--------------------------------------------------------------------------
        /// <summary>
        /// Asks the licence server for a commercial licence of Product.Information; the meaning of
        /// the flag belongs to the outside library.
        /// </summary>
        public static void CommercialStartup(bool flag) => Refuse();

        //--------------------------------------------------------------------------
        /// <summary>
        /// Shows the licence status over the main window once the program runs.
        /// </summary>
        public static void ShowStartupUI(Window owner) => Refuse();

        //--------------------------------------------------------------------------
        /// <summary>
        /// Hands the licence back at exit; the stand-in holds none.
        /// </summary>
        public static void OnExit()
        {
        }

        //--------------------------------------------------------------------------
        private static void Refuse()
        {
            string name = Product.Information.Name;
            Log.Error("Licence refused for " + name);
            MessageBoxLink.ShowWarning(string.Format("{0} has no licence: the licence server refused the request. {0} will close.", name), name);
            Environment.Exit(1);
        }
    }
}
