/*
 * Checks that ParameterFactory saves and reads back every design type it lists, and that the load
 * summary picks the design codes. SaveAndLoad writes a builder into a memory stream with
 * ParameterFactory.Write, rewinds the stream and reads it back with ParameterFactory.Read,
 * asserting that every written byte was consumed. The first test builds each type from the same
 * criteria and changes the strong-axis bracing before the round trip. The second test compares the
 * specifications chosen under a summary with only its last flag set against those of the default
 * summary.
 */
using System.IO;
using IXRARIX.Design.Members;
using IXRARIX.Design.Members.CFS;
using IXRARIX.Design.Members.Model;
using IXRARIX.Design.Members.Steel;
using Xunit;

namespace VisualPlate.Tests.Design.Members
{
    /// <summary>
    /// ParameterFactory: a builder for each design type, saved as a type tag and its record, and
    /// read back into a builder of the same type.
    /// </summary>
    public class ParameterFactoryTests
    {
        private static ParametersBuilder SaveAndLoad(ParametersBuilder builder)
        {
            var memory = new MemoryStream();
            // leaveOpen is true, so disposing the writer flushes it but keeps the memory stream
            // open for the reader; otherwise the stream would be closed before the rewind.
            using (var writer = new BinaryWriter(memory, System.Text.Encoding.UTF8, true))
                ParameterFactory.Write(writer, builder);
            memory.Position = 0;
            using (var reader = new BinaryReader(memory))
            {
                // The caller names no type, so the builder that comes back is chosen from what the
                // stream holds, which the test then compares with the saved type.
                ParametersBuilder read = ParameterFactory.Read(reader, null);
                // Position equal to Length shows that Read took exactly the bytes Write produced
                // and left nothing behind for a following record.
                Assert.Equal(memory.Length, memory.Position);
                return read;
            }
        }

        [Fact]
        public void EveryDesignTypeIsCreatedSavedAndLoaded()
        {
            var criteria = new DesignParameterCriteria(LoadCaseSummary.Default, false);
            foreach (MemberDesignType type in ParameterFactory.Types)
            {
                ParametersBuilder builder = ParameterFactory.Create(criteria, type);
                Assert.Equal(type, builder.DesignType);
                // Strong-axis bracing is changed to ThirdPoint before saving, so the check after
                // loading proves the bracing came from the stream and is not just a default.
                builder.Bracing = builder.Bracing.WithType(BraceLocation.Strong, BraceType.ThirdPoint);
                ParametersBuilder read = SaveAndLoad(builder);
                Assert.Equal(type, read.DesignType);
                Assert.Equal(BraceType.ThirdPoint, read.Bracing.Type(BraceLocation.Strong));
                Assert.NotEmpty(type.Name());
            }
        }

        [Fact]
        public void OnlyAllowableLoadsMakeTheCodesAllowable()
        {
            var allowable = new LoadCaseSummary(false, false, false, true);
            var criteria = new DesignParameterCriteria(allowable, false);
            Assert.Equal(SteelCodes.Specification.AISC_360_22_ASD, ((SteelParameters.Builder)ParameterFactory.Create(criteria, MemberDesignType.Steel)).CodeType);
            Assert.Equal(ColdFormCodes.Specification.AISI_S100_16_ASD, ((CFSParameters.Builder)ParameterFactory.Create(criteria, MemberDesignType.ColdForm)).Specification);
            // The default summary gives LRFD, the contrast to the ASD results above.
            Assert.Equal(SteelCodes.Specification.AISC_360_22_LRFD, new SteelParameters.Builder(LoadCaseSummary.Default).CodeType);
        }
    }
}
