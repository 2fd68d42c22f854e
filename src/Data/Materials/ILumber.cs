/*
 * Describes sawn lumber as a solid wood material identified by species, grade and grading
 * procedure. It bounds the cross-section sizes the values apply to with minimum and maximum depth
 * and thickness, given in small length units.
 */
using System;
using System.ComponentModel;
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Materials
{
    public interface ILumber : ISolidWood
    {
        string Species { get; }
        string Grade { get; }
        [DisplayName("Grade Type")]
        [Description("The procedure used to grade the material.")]
        string GradeType { get; }
        /// <summary>
        /// Dmin to Dmax and Tmin to Tmax give the size ranges these values are valid for, and each
        /// bound is tagged as a positive length.
        /// </summary>
        [Description("Minimum valid element Depth (Width)")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE) ]
        double Dmin { get; }
        [Description("Maximum valid element Depth (Width)")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Dmax { get; }
        [Description("Minimum valid element thickness")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Tmin { get; }
        [Description("Maximum valid element thickness")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Tmax { get; }
    }
}
