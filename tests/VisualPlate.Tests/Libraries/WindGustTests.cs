using System.IO;
using System.Linq;
using IXRARIX.Data.Load.ASCE7;
using IXRARIX.Data.Load.ASCE7.Wind;
using Xunit;

namespace VisualPlate.Tests.Libraries
{
    [Collection("Library statics")]
    public class WindGustTests
    {
        private static byte[] Save(IXRARIX.Core.Interfaces.IReadWrite builder)
        {
            var memory = new MemoryStream();
            using (var writer = new BinaryWriter(memory))
                builder.Write(writer);
            return memory.ToArray();
        }

        private static void Load(IXRARIX.Core.Interfaces.IReadWrite builder, byte[] data)
        {
            using (var reader = new BinaryReader(new MemoryStream(data)))
                builder.Read(reader);
        }

        [Fact]
        public void GustInputsValidateCompareAndRoundTripThroughTheirBuilders()
        {
            Assert.Null(GustFlexible.Default.IsValid());
            Assert.Equal("Flexible buildings should have a natural frequency less than 1.0 Hz.", new GustFlexible(1.0, 0.02).IsValid());
            Assert.Equal("The damping ratio must be positive.", new GustFlexible(0.5, 0.0).IsValid());
            Assert.True(new GustFlexible(0.5, 0.02) == new GustFlexible(0.5, 0.02 + 1e-12));
            Assert.True(new GustFlexible(0.5, 0.02) != new GustFlexible(0.5, 0.03));

            var flexible = new GustFlexible(0.7, 0.05).ToBuilder();
            var beta = flexible.BrowsableProperties().Single(p => p.ID == nameof(flexible.Beta));
            beta.Parse("1.5", out string error);
            Assert.Equal("The value must be between 0 and 1.", error);
            var readFlexible = GustFlexible.Default.ToBuilder();
            Load(readFlexible, Save(flexible));
            Assert.True(readFlexible.ToImmutable() == new GustFlexible(0.7, 0.05));

            var rigid = new GustRigid(false).ToBuilder();
            var readRigid = GustRigid.Default.ToBuilder();
            Load(readRigid, Save(rigid));
            Assert.True(readRigid.ToImmutable() == new GustRigid(false));
            Assert.True(GustRigid.Default != new GustRigid(false));
        }

        [Fact]
        public void LargeVolumeParametersValidateAndTheirBuilderShowsTheFieldsOfTheOption()
        {
            Assert.Null(LargeVolumeParameters.Default.IsValid());
            Assert.Equal("Volume must be greater than area of openings.", new LargeVolumeParameters(FactorInfo.Calculate, 100.0, 100.0).IsValid());
            Assert.Equal("Aog cannot be negative", new LargeVolumeParameters(FactorInfo.Calculate, -1.0, 100.0).IsValid());
            Assert.Equal("Ri must be greater than zero.", new LargeVolumeParameters(FactorInfo.Override(0.0), null, 100.0).IsValid());

            var builder = new LargeVolumeParameters(FactorInfo.Calculate, null, 1000.0).ToBuilder();
            Assert.True(builder.AogFromEnclosure);
            Assert.Equal(144.0, builder.Aog);
            Assert.True(builder.Visible(nameof(builder.Vi), null));
            Assert.False(builder.Visible(nameof(builder.Aog), null));
            Assert.False(builder.Visible(nameof(builder.RiValue), null));

            // The grid picks the option by its display name and types Ri in.
            var rows = builder.BrowsableProperties().ToDictionary(p => p.ID);
            Assert.Equal(new[] { "Ignore", "Calculate", "Override" }, rows[nameof(builder.RiOption)].DropDownOptions.Keys);
            rows[nameof(builder.RiOption)].SetValue("Override");
            rows[nameof(builder.RiValue)].SetValue("0.8");
            Assert.True(rows[nameof(builder.RiValue)].IsVisible);
            Assert.Equal("Large Volume Information", rows[nameof(builder.Vi)].Category);
            Assert.True(builder.ToImmutable().Option == FactorInfo.Override(0.8));
            Assert.Null(builder.ToImmutable().Aog);

            var read = LargeVolumeParameters.Default.ToBuilder();
            Load(read, Save(builder));
            Assert.True(read.ToImmutable() == builder.ToImmutable());
        }

        [Fact]
        public void ReadingRefusesARecordWhoseStampsDoNotMatch()
        {
            byte[] data = Save(new GustFlexible(0.7, 0.05).ToBuilder());
            data[data.Length - 1] ^= 0x01;
            Assert.Throws<IOException>(() => Load(GustFlexible.Default.ToBuilder(), data));

            byte[] newer = Save(new GustRigid(true).ToBuilder());
            System.BitConverter.GetBytes(20990101).CopyTo(newer, 0);
            Assert.Throws<IOException>(() => Load(GustRigid.Default.ToBuilder(), newer));
        }
    }
}
