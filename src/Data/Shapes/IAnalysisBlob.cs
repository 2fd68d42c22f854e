/*
 * Gives the section properties that an analysis needs for a cross section: area, principal moments
 * of inertia, torsion and warping constants, and section moduli on each side of both principal
 * axes. It also gives optional shear areas and the principal axis angle. Each property carries
 * Category, DisplayName, Description and Units metadata, and all of them are grouped under
 * Cross-Section Properties.
 */
using IXRARIX.Core.Engineering;
using System.ComponentModel;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Shapes
{
    public interface IAnalysisBlob
    {
        /// <summary>
        /// Area and the principal moments of inertia are tagged as positive, so a section with zero
        /// area or zero stiffness falls outside their ranges.
        /// </summary>
        [Description("Cross-sectional area, length^2 units")]
        [Category("Cross-Section Properties")]
        [DisplayName("Area")]
        [Units(ETUnit.AREA_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Area { get; }
        [Units(ETUnit.INERTIA_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [Category("Cross-Section Properties")]
        [Description("Moment of inertia about the major principal axis, length^4 units")]
        [DisplayName("I1")]
        double I1 { get; }
        [Units(ETUnit.INERTIA_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [Description("Moment of inertia about the minor principal axis, length^4 units")]
        [DisplayName("I2")]
        [Category("Cross-Section Properties")]
        double I2 { get; }
        /// <summary>
        /// J and Cw are nullable, so an implementer can leave them without a value. Cw's range also
        /// allows zero, while J's range is positive.
        /// </summary>
        [DisplayName("J")]
        [Category("Cross-Section Properties")]
        [Description("Torsional moment of inertia, length^4 units")]
        [Units(ETUnit.INERTIA_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double? J { get; }
        [Category("Cross-Section Properties")]
        [Units(ETUnit.WARPING_CONSTANT_UNIT, ETUnitRange.NOT_NEGATIVE_VALUE)]
        [DisplayName("Cw")]
        [Description("Warping constant or warping moment of inertia, length^6 units.")]
        double? Cw { get; }
        /// <summary>
        /// Plus and minus moduli are kept apart because S = I / c, where c is the distance to the
        /// extreme fiber on that side. For example, I1 of 100 with distances of 4 on the positive
        /// side and 5 on the negative side gives S1Plus of 25 and S1Minus of 20.
        /// </summary>
        [DisplayName("S1plus")]
        [Category("Cross-Section Properties")]
        [Description("Elastic Section Modulus about the major principal axis in the positive minor principal direction, length^3 units.")]
        [Units(ETUnit.SECTION_MODULUS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double S1Plus { get; }
        [DisplayName("S1minus")]
        [Category("Cross-Section Properties")]
        [Description("Elastic Section Modulus about the major principal axis in the negative minor principal direction, length^3 units.")]
        [Units(ETUnit.SECTION_MODULUS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double S1Minus { get; }
        [DisplayName("S2plus")]
        [Category("Cross-Section Properties")]
        [Description("Elastic Section Modulus about the minor principal axis in the positive major principal direction, length^3 units.")]
        [Units(ETUnit.SECTION_MODULUS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double S2Plus { get; }
        [Units(ETUnit.SECTION_MODULUS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [DisplayName("S2minus")]
        [Description("Elastic Section Modulus about the minor principal axis in the negative major principal direction, length^3 units.")]
        [Category("Cross-Section Properties")]
        double S2Minus { get; }
        /// <summary>
        /// Shear areas allow zero, which the Description says means shear deformation is ignored.
        /// </summary>
        [Category("Cross-Section Properties")]
        [Description("Optional, Area of the cross section that is effective in resisting shear deformation in the major principal direction, generally 0 (ignored), length^2 units")]
        [DisplayName("SA1")]
        [Units(ETUnit.AREA_SMALL_UNIT, ETUnitRange.NOT_NEGATIVE_VALUE)]
        double ShearArea1 { get; }
        [Units(ETUnit.AREA_SMALL_UNIT, ETUnitRange.NOT_NEGATIVE_VALUE)]
        [DisplayName("SA2")]
        [Category("Cross-Section Properties")]
        [Description("Optional, Area of the cross section that is effective in resisting shear deformation in the minor principal direction, generally 0 (ignored), length^2 units")]
        double ShearArea2 { get; }
        /// <summary>
        /// PrincipalAngle's Units attribute gives only the angle unit with no range argument,
        /// unlike every other property here.
        /// </summary>
        [Description("Orientation of the major principal axis, counterclockwise from the x axis, angle units.")]
        [Category("Cross-Section Properties")]
        [Units(ETUnit.ANGLE_UNIT)]
        [DisplayName("α")]
        double PrincipalAngle { get; }
    }
}
