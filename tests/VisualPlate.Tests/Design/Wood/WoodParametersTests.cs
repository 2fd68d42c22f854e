/*
 * Tests the binary round trip of WoodParameters.Builder and the C-factor rows of UIWoodParameters.
 * The first test sets almost every field to a value that is not its default, writes the builder,
 * and reads the record into a builder made from another load summary, so each assertion shows a
 * value that came from the stream. The final position check shows the record was read to its end.
 * The second test drives the grid: ClearTemplate(ui.Template) follows each setter before the next
 * check, and the entered value is then found on Original.
 */
using System.IO;
using IXRARIX.Design.Members;
using IXRARIX.Design.Members.Wood;
using Xunit;

namespace VisualPlate.Tests.Design.Wood
{
    /// <summary>
    /// Wood design parameters: saved and read back, and edited in the grid through
    /// UIWoodParameters (getters read the original, a setter leaves a template copied from it).
    /// </summary>
    public class WoodParametersTests
    {
        private static WoodParameters.Builder NewWood() => new WoodParameters.Builder(LoadCaseSummary.Default);

        [Fact]
        public void BuilderSavesAndReadsBackItsRecord()
        {
            var saved = NewWood();
            saved.CodeType = WoodCodes.Specification.NDS2012_ASD;
            saved.Configuration = saved.Configuration.WithBoltHoleReduction(true).WithNumBolts(3).WithNotchType(NotchType.CompressionFace).WithNotchOffset(2.5);
            saved.Lbi = 120.0;
            saved.CheckBearingAtEnd = true;
            saved.BearingForceIsVy = false;
            saved.CData = saved.CData.WithTemperature(WoodTemp.Hot)
                .WithFactors(saved.CData.Factors.WithOverride(CFactor.CM, CFactorInfo.Override(0.85)).WithOverride(CFactor.Cr, CFactorInfo.Calculate));
            saved.PolePileGroupCount = 4;
            saved.Fcp = 0.625;
            saved.Enabled = false;

            var stream = new MemoryStream();
            saved.Write(new BinaryWriter(stream));
            stream.Position = 0;
            // The reader starts from another load summary, so the code type checked below comes
            // from the stream and not from the constructor.
            var read = new WoodParameters.Builder(new LoadCaseSummary(false, false, true, false));
            read.Read(new BinaryReader(stream), null);

            Assert.Equal(stream.Length, stream.Position);
            Assert.Equal(WoodCodes.Specification.NDS2012_ASD, read.CodeType);
            Assert.Equal(3, read.Configuration.NumBolts);
            Assert.True(read.Configuration.UseBoltHoleReduction);
            // The notch offset set through the configuration reads back through the builder's
            // NotchOffset, and Lbi reads back as LengthBetweenInflections.
            Assert.Equal(2.5, read.NotchOffset);
            Assert.Equal(120.0, read.LengthBetweenInflections);
            Assert.True(read.CheckBearingAtEnd);
            Assert.False(read.BearingForceIsVy);
            Assert.Equal(WoodTemp.Hot, read.Temperature);
            Assert.Equal(0.85, read.CMOverride);
            Assert.Equal(CFactorOption.Calculate, read.CData.Factors.Info(CFactor.Cr).UseOption);
            Assert.Equal(CFactorOption.Ignore, read.CData.Factors.Info(CFactor.CT).UseOption);
            Assert.Equal(4, read.PolePileGroupCount);
            // Ft was never set, so it is still null after the round trip.
            Assert.Null(read.Ft);
            Assert.Equal(0.625, read.Fcp);
            Assert.False(read.Enabled);
        }

        [Fact]
        public void CFactorsAreIgnoredCalculatedOrOverridden()
        {
            var ui = new UIWoodParameters(NewWood(), new double[0]);
            Assert.Equal(CFactorOption.Calculate, ui.CMOption);
            // While CM is calculated, its value row is hidden.
            Assert.False(ui.Visible(nameof(ui.CM), "C-Factors"));

            ui.CMOption = CFactorOption.Override;
            // ClearTemplate follows each setter before the next check, so the edit is found on
            // Original.
            ui.ClearTemplate(ui.Template);
            Assert.True(ui.Visible(nameof(ui.CM), "C-Factors"));
            // A newly chosen override starts at 1.0.
            Assert.Equal(1.0, ui.CM);
            ui.CM = 0.85;
            ui.ClearTemplate(ui.Template);
            Assert.Equal(0.85, ((WoodParameters.Builder)ui.Original).CMOverride);

            ui.CMOption = CFactorOption.Ignore;
            ui.ClearTemplate(ui.Template);
            Assert.False(ui.Visible(nameof(ui.CM), "C-Factors"));
            // Choosing Ignore hides the row and leaves CMOverride at 1.0 instead of the 0.85
            // entered before.
            Assert.Equal(1.0, ((WoodParameters.Builder)ui.Original).CMOverride);

            // KM shows only while CT is calculated; turning an override off calculates the factor.
            Assert.False(ui.Visible(nameof(ui.KM), "C-Factors"));
            ui.CTOption = CFactorOption.Calculate;
            ui.ClearTemplate(ui.Template);
            Assert.True(ui.Visible(nameof(ui.KM), "C-Factors"));
            ui.OverrideCF = true;
            ui.ClearTemplate(ui.Template);
            Assert.True(ui.OverrideCF);
            ui.OverrideCF = false;
            ui.ClearTemplate(ui.Template);
            // Once OverrideCF is cleared, CFOverride is null, so CF goes back to being calculated.
            Assert.Null(((WoodParameters.Builder)ui.Original).CFOverride);
        }
    }
}
