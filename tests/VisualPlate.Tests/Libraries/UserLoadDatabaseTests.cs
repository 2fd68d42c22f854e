using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using IXRARIX.Core.Utility;
using IXRARIX.Data;
using IXRARIX.Data.Load;
using IXRARIX.Data.Load.ASCE7;
using Xunit;

namespace VisualPlate.Tests.Libraries
{
    [CollectionDefinition("Library statics", DisableParallelization = true)]
    public class LibraryStatics
    {
    }

    [Collection("Library statics")]
    public class UserLoadDatabaseTests : IDisposable
    {
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), "vp-userloads-" + Guid.NewGuid().ToString("N"));
        private readonly string mOldUserDirectory = BaseDatabase.UserDirectory;
        private readonly Func<string, string, bool> mOldAsk = MessageBoxLink.AskYesOrNoLink;

        public UserLoadDatabaseTests()
        {
            Directory.CreateDirectory(mFolder);
            BaseDatabase.UserDirectory = mFolder;
        }

        public void Dispose()
        {
            BaseDatabase.UserDirectory = mOldUserDirectory;
            MessageBoxLink.AskYesOrNoLink = mOldAsk;
            Directory.Delete(mFolder, true);
        }

        private static XElement Load(string name, string source, double total, params (string, double)[] parts) =>
            new XElement("UserLoad",
                new XElement("Name", name),
                new XElement("Source", source),
                new XElement("TotalLoad", total),
                new XElement("ContributingLoads", parts.Select(p => new XElement("Load", new XElement("Name", p.Item1), new XElement("Magnitude", p.Item2)))));

        private static UserLoad NewLoad(string name, string source, double total, params (string, double)[] parts) =>
            new UserLoad(Load(name, source, total, parts), false);

        private string FilePath => Path.Combine(mFolder, "UserLoads.xml");

        [Fact]
        public void TheLibraryIsReadChangedAndRewrittenOnEachChange()
        {
            new XElement("UserLoads", new XElement("Version", 20201105),
                Load("Office", "Dead", 0.0001, ("Ceiling", 0.00004), ("Mechanical", 0.00006)),
                Load("Office", "Live", 0.0003),
                Load("Office", "Live", 0.0003)).Save(FilePath);

            Assert.Empty(UserLoadDatabase.LoadDatabase());
            UserLoadDatabase db = UserLoadDatabase.DB;
            Assert.Equal(2, db.ItemCount);
            Assert.Equal(2, db.DeadLoads.Single().Components.Count);
            Assert.Same(db.LiveLoads.Single(), db.FindLoadByName(LoadSource.Live_Loads, "OFFICE"));
            Assert.Empty(db.LoadsBySource(LoadSource.Snow_Loads));

            Assert.Null(db.AddLoad(NewLoad("Roof", "Snow", 0.0002)));
            Assert.Equal("A load with the same definition already exists.", db.AddLoad(NewLoad("Other roof", "Snow", 0.0002)));
            Assert.True(db.DeleteLoad(db.LiveLoads.Single()));

            var saved = XElement.Load(FilePath);
            Assert.Equal(new[] { "Office", "Roof" }, saved.Elements("UserLoad").Select(l => (string)l.Element("Name")));
            Assert.Equal("Snow", (string)saved.Elements("UserLoad").Last().Element("Source"));
            Assert.Equal(2, saved.Elements("UserLoad").First().Element("ContributingLoads").Elements("Load").Count());
        }

        [Fact]
        public void AddingALoadOfAnExistingNameReplacesItOnlyIfTheUserAgrees()
        {
            new XElement("UserLoads", new XElement("Version", 20201105), Load("Office", "Dead", 0.0001)).Save(FilePath);
            UserLoadDatabase.LoadDatabase();
            UserLoadDatabase db = UserLoadDatabase.DB;

            string question = null;
            MessageBoxLink.AskYesOrNoLink = (q, caption) => { question = q; return false; };
            Assert.Equal("Please change the name or delete the corresponding load before adding a load with the same name.",
                db.AddLoad(NewLoad("office", "Dead", 0.0002)));
            Assert.Equal("A load with this name already exists. Would you like to replace it?", question);
            Assert.Equal(0.0001, db.DeadLoads.Single().Magnitude);

            MessageBoxLink.AskYesOrNoLink = (q, caption) => true;
            Assert.Null(db.AddLoad(NewLoad("office", "Dead", 0.0002)));
            Assert.Equal(0.0002, db.DeadLoads.Single().Magnitude);
            Assert.Equal("office", (string)XElement.Load(FilePath).Element("UserLoad").Element("Name"));
        }

        [Fact]
        public void AFileWithoutVersionIsReadWithEnumSourceNames()
        {
            new XElement("UserLoads", Load("Storage", "Live_Loads", 0.001)).Save(FilePath);
            UserLoadDatabase.LoadDatabase();

            Assert.Equal("Storage", UserLoadDatabase.DB.LiveLoads.Single().Name);
        }
    }
}
