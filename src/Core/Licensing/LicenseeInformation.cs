namespace IXRARIX.Core.Licensing
{
    public enum LicenseType { None }

    /// <summary>
    /// Who the program is licensed to, as the licensing service found it at start; shown in the
    /// project settings and in plot titles. Empty while no licence has been granted.
    /// </summary>
    public static class LicenseeInformation
    {
        public static string Engineer { get; } = "";
        public static string Company { get; } = "";
        public static LicenseType License { get; } = LicenseType.None;

        public static string LicenseText(LicenseType license) => license == LicenseType.None ? "Unlicensed" : license.ToString();
    }
}
