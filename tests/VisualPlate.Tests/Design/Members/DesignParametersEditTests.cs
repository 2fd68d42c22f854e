/*
 * UIColdFormParameters and UISteelParameters are driven as the grid would drive them. Getters read
 * Original; a setter builds Template from Original plus that one change; ClearTemplate(template)
 * makes the template the new Original. The size constraint sub-editor is also tested, including
 * the value it keeps while a limit is off.
 */
using IXRARIX.Core.Units;
using IXRARIX.Design.Members;
using IXRARIX.Design.Members.CFS;
using IXRARIX.Design.Members.Model;
using IXRARIX.Design.Members.Steel;
using IXRARIX.Data.Shapes.Database;
using Xunit;

namespace VisualPlate.Tests.Design.Members
{
    /// <summary>
    /// Editing member design parameters in the grid: getters read the original, a setter leaves a
    /// template copied from it, the caller applies the template and clears it.
    /// </summary>
    public class DesignParametersEditTests
    {
        /// <summary>
        /// A cold-formed builder with the default load case summary.
        /// </summary>
        private static CFSParameters.Builder NewColdForm() => new CFSParameters.Builder(LoadCaseSummary.Default);

        [Fact]
        public void ColdFormEditKeepsOnlyTheLastChangeUntilCleared()
        {
            var original = NewColdForm();
            // The array lists the live load reductions offered after "None"; 0.5 is shown as
            // "50%".
            var ui = new UIColdFormParameters(original, new[] { 0.5 });

            // R is changed first, but the template for the specification is rebuilt from Original,
            // so R is back to 1.0, and the getter still reads Original.
            ui.R = 0.6;
            ui.Specification = ColdFormCodes.Specification.AISI_S100_12_ASD;
            var template = (CFSParameters.Builder)ui.Template;
            Assert.Equal(ColdFormCodes.Specification.AISI_S100_12_ASD, template.Specification);
            Assert.Equal(1.0, template.R);
            Assert.Equal(ColdFormCodes.Specification.AISI_S100_16_LRFD, ui.Specification);

            // Setting the original value again leaves no template.
            ui.Specification = ColdFormCodes.Specification.AISI_S100_16_LRFD;
            Assert.Null(ui.Template);

            ui.ClearTemplate(template);
            Assert.Same(template, ui.Original);
            Assert.Equal(ColdFormCodes.Specification.AISI_S100_12_ASD, ui.Specification);
            Assert.Null(ui.Template);
        }

        [Fact]
        public void CommonRowsEditLoadReductionBracingAndOverrides()
        {
            var ui = new UIColdFormParameters(NewColdForm(), new[] { 0.5 });
            Assert.Equal(new[] { "None", "50%" }, ui.StringDropDownOptions(nameof(ui.LLReduction)));
            // "50%" maps back to a 0.5 reduction.
            ui.LLReduction = "50%";
            Assert.Equal(0.5, ui.Template.LiveLoadReduction);

            Assert.False(ui.Visible(nameof(ui.TopFractionsDisplay), "Bracing"));
            // The fractions row appears only once the Fraction brace type is promoted to Original.
            ui.TopBraceType = BraceType.Fraction;
            ui.ClearTemplate(ui.Template);
            Assert.True(ui.Visible(nameof(ui.TopFractionsDisplay), "Bracing"));
            // The non-number entry is dropped, leaving 0.2 and 0.7.
            ui.TopFractionsDisplay = "0.2, x, 0.7";
            ui.ClearTemplate(ui.Template);
            Assert.Equal("0.2, 0.7", ui.TopFractionsDisplay);
            Assert.Equal(BraceType.Fraction, ui.Original.Bracing.Type(BraceLocation.TopLateral));

            // Overriding Cb seeds both axes with 1.0; their rows stay hidden until the template is
            // promoted.
            ui.OverrideCb = true;
            var template = (CFSParameters.Builder)ui.Template;
            Assert.Equal(1.0, template.Cbz);
            Assert.Equal(1.0, template.Cby);
            Assert.False(ui.Visible(nameof(ui.Cbz), "Overrides"));
            ui.ClearTemplate(template);
            Assert.True(ui.Visible(nameof(ui.Cbz), "Overrides"));
        }

        [Fact]
        public void DeflectionRowsEditTheAxisLimitsAndTheirUnits()
        {
            var original = NewColdForm();
            var ui = new UIColdFormParameters(original, new double[0]);
            // By default the strong limit is 360, and the unset weak limit is unitless.
            Assert.Equal(360.0, ui.LiveDeflectionLimitStrong);
            Assert.Null(ui.LiveDeflectionLimitWeak);
            Assert.Equal(ETUnit.UNITLESS_UNIT, ui.UnitsAttribute(nameof(ui.LiveDeflectionLimitWeak)).Unit);

            ui.WeakDeflectionType = DeflectionType.TotalDeflection;
            // Both the total-deflection type and the 0.5 limit reach the template, and the weak
            // limit now takes a small length unit.
            ui.LiveDeflectionLimitWeak = 0.5;
            Assert.Equal(ETUnit.LENGTH_SMALL_UNIT, ui.UnitsAttribute(nameof(ui.LiveDeflectionLimitWeak)).Unit);
            Assert.False(ui.Visible("WeakLimit", "Misc"));

            var template = ui.Template;
            Assert.Equal(0.5, template.WeakLimit.Live);
            Assert.Equal(DeflectionType.TotalDeflection, template.WeakLimit.Type);
            // The untouched strong limit is shared with Original, and Original's weak limit stays
            // unset.
            Assert.Same(original.StrongLimit, template.StrongLimit);
            Assert.Null(original.WeakLimit.Live);

            ui.ClearTemplate(template);
            Assert.Null(ui.Template);
            Assert.Equal(0.5, ui.LiveDeflectionLimitWeak);
        }

        [Fact]
        public void SizeConstraintBoundsShowAndApplyOnlyWhileLimited()
        {
            var ui = new UIColdFormParameters(NewColdForm(), new double[0]);
            UISizeConstraint constraints = ui.Constraints;
            // MaxDepth shows only while depth is limited.
            Assert.False(constraints.Visible(nameof(constraints.MaxDepth), UISizeConstraint.CAT));

            constraints.LimitDepth = true;
            // Only the maximum is set; the minimum stays null.
            constraints.MaxDepth = 24.0;
            Assert.True(constraints.Visible(nameof(constraints.MaxDepth), UISizeConstraint.CAT));
            Assert.Equal(24.0, ui.Template.SizeConstraints.MaximumDepth);
            Assert.Null(ui.Template.SizeConstraints.MinimumDepth);

            // Turning the limit off clears the maximum from Wrapped; turning it on again restores
            // the 24.0 entered before.
            constraints.LimitDepth = false;
            Assert.Null(constraints.Wrapped.MaximumDepth);
            constraints.LimitDepth = true;
            Assert.Equal(24.0, constraints.Wrapped.MaximumDepth);
        }

        [Fact]
        public void SteelCompositeEditStartsFromThePreferredSlabAndTakesADeck()
        {
            var ui = new UISteelParameters(new SteelParameters.Builder(LoadCaseSummary.Default), new double[0]);
            Assert.Equal("Steel", ui.Category(nameof(ui.CodeType)));
            // Slab rows are hidden until the beam is composite.
            Assert.False(ui.Visible(nameof(ui.Fc), "Concrete Slab"));

            // Once promoted, the composite parameters are the preferred instance, and the category
            // names change to composite ones.
            ui.IsCompositeBeam = true;
            ui.ClearTemplate(ui.Template);
            Assert.Same(CompositeBeamParameters.GetPrefered(), ((SteelParameters.Builder)ui.Original).CompositeBeamParameters);
            Assert.Equal("Composite Beam", ui.Category(nameof(ui.CodeType)));
            Assert.Equal("Bracing (Pre-composite)", ui.Category(nameof(ui.TopBraceType)));
            Assert.True(ui.Visible(nameof(ui.Fc), "Concrete Slab"));
            Assert.False(ui.Visible(nameof(ui.LiveDeflectionLimitWeak), "Deflections - Weak (dz)"));

            ui.SlabThickness = 6.0;
            // Applying the deck sets the rib height to 3.0, and the slab thickness reads 5.5
            // rather than the 6.0 set before.
            ui.SetDeckProperties(new SteelDeck("3VLI", 3.0, 6.0, 12.0, 0.0000174));
            var composite = ((SteelParameters.Builder)ui.Template).CompositeBeamParameters;
            Assert.Equal(3.0, composite.DeckRibHeight);
            Assert.Equal(5.5, composite.SlabThickness);
            Assert.Contains("3/4 in Headed Stud", ui.StudText);
        }

        [Fact]
        public void SteelRyShowsFor2022OnlyWithDuctileMembers()
        {
            var ui = new UISteelParameters(new SteelParameters.Builder(LoadCaseSummary.Default), new double[0]);
            // The default code is AISC 2022, and with ordinary ductility the Ry row is hidden.
            Assert.True(SteelCodes.IsAISC2022(ui.CodeType));
            Assert.Equal("Ordinary (No Requirements)", ui.DisplayValue(nameof(ui.SeismicCompact2010), false));
            Assert.False(ui.Visible(nameof(ui.MaterialRy), "Steel"));

            // Moderate ductility shows Ry and hides the older compactness row.
            ui.SeismicCompact2010 = SeismicDuctility2010.Moderate;
            ui.ClearTemplate(ui.Template);
            Assert.True(ui.Visible(nameof(ui.MaterialRy), "Steel"));
            Assert.False(ui.Visible(nameof(ui.SeismicCompact), "Steel"));
        }
    }
}
