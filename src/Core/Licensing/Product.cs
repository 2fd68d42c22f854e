using System;

namespace IXRARIX.Core.Licensing
{
    public enum IXRARIXProduct { VP }

    /// <summary>
    /// The product information that the program sets once at start and that the libraries read,
    /// for one as the caption of their questions.
    /// </summary>
    public sealed class Product
    {
        public IXRARIXProduct Type { get; }
        public string Name { get; }
        public int MajorVersion { get; }
        public string Version { get; }
        public DateTime Date { get; }
        public string Build { get; }

        private Product(IXRARIXProduct type, string name, int majorVersion, string version, DateTime date, string build)
        {
            Type = type;
            Name = name;
            MajorVersion = majorVersion;
            Version = version;
            Date = date;
            Build = build;
        }

        public static Product Information { get; private set; } = new Product(IXRARIXProduct.VP, "IXRARIX", 0, "0", DateTime.MinValue, "0");

        public static void Construct(IXRARIXProduct type, string name, int majorVersion, string version, DateTime date, string build)
            => Information = new Product(type, name, majorVersion, version, date, build);
    }
}
