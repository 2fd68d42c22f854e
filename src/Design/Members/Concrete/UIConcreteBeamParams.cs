/*
 * Property-grid adapter for concrete beam design, built on UIBaseConcreteParams. It adds
 * beam-specific editable fields, read-only reinforcement summaries and dialog controls. Editable
 * properties read mOriginal and, on a changed value, copy mOriginal into mTemplate through
 * UpdateTemplate before setting the field; lengths are compared with DoubleUtility.Equals. The
 * SetReinforcement overloads write whole reinforcement objects into a fresh template. Visible
 * hides the axial and deflection categories, and Category files the metric bar option under Beam
 * Details.
 */
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using System.Collections.Generic;
using System.ComponentModel;

namespace IXRARIX.Design.Members.Concrete
{
    [DisplayName("Concrete Beam Design")]
    public class UIConcreteBeamParams : UIBaseConcreteParams
    {
        public UIConcreteBeamParams(ConcreteParametersBuilder parameters, IEnumerable<double> LLReductions) : base(parameters, LLReductions)
        {
        }

        /// <summary>
        /// Replaces the longitudinal reinforcement in a fresh copy of mOriginal without comparing
        /// it to the current value, so even an unchanged object leaves a pending template.
        /// </summary>
        public void SetReinforcement(BeamReinforcement longitReinf)
        {
            UpdateTemplate();
            mTemplate.BeamReinforcement = longitReinf;
        }

        /// <summary>
        /// Works like the longitudinal overload, but sets the stirrup reinforcement held in
        /// BeamShear.
        /// </summary>
        public void SetReinforcement(ShearReinforcement shearReinf)
        {
            UpdateTemplate();
            mTemplate.BeamShear = shearReinf;
        }

        [Units(ETUnit.LENGTH_LARGE_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [Description("The distance between the centerlines (i.e. spacing) of T-Beams or Spandrels.")]
        [DisplayName("Beam Spacing")]
        [Category("Beam Details")]
        public double BeamSpacing
        {
            get => mOriginal.BeamSpacing; 
            set
            {
                // Clearing first drops any pending edit; the template is rebuilt only when the new
                // spacing differs from the committed one.
                mTemplate = null;
                if (!DoubleUtility.Equals(mOriginal.BeamSpacing, value))
                {
                    UpdateTemplate();
                    mTemplate.BeamSpacing = value;
                }
            }
        }

        [Category("Beam Details")]
        [DisplayName("Start Column Width")]
        [Description("Width of supporting columns at start of beam.  \r\nThe width is used for determining where critical shear \r\nand moment sections are at the ends of the beam.")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.NOT_NEGATIVE_VALUE)]
        public double StartFramingWidth
        {
            get => mOriginal.FramingSizeAtStart; 
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(mOriginal.FramingSizeAtStart, value))
                {
                    UpdateTemplate();
                    mTemplate.FramingSizeAtStart = value;
                }
            }
        }

        [Description("Width of supporting columns at end of beam.  \r\nThe width is used for determining where critical shear \r\nand moment sections are at the ends of the beam.")]
        [DisplayName("End Column Width")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.NOT_NEGATIVE_VALUE)]
        [Category("Beam Details")]
        public double EndFramingWidth
        {
            get => mOriginal.FramingSizeAtEnd;
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(mOriginal.FramingSizeAtEnd, value))
                {
                    UpdateTemplate();
                    mTemplate.FramingSizeAtEnd = value;
                }
            }
        }

        [Description("Calculate the critical shear \"@ d\" from the face of the supporting member?\r\nIf Yes, the shear value calculated \"@ d from the face\" of the support is used\r\nfor the shear and torsion checks when the check location is between the face of \r\nthe support and d.")]
        [DisplayName("Shear @ d from start?")]
        [Category("Beam Details")]
        [BooleanText("Yes","No")]
        public bool ShearAtDFromStart
        {
            get => mOriginal.CalcStartShearAtD;
            set
            {
                mTemplate = null;
                // The start and end flags are independent, each stored in its own builder field.
                if (mOriginal.CalcStartShearAtD != value)
                {
                    this.UpdateTemplate();
                    mTemplate.CalcStartShearAtD = value;
                }
            }
        }

        [Description("Calculate the critical shear \"@ d\" from the face of the supporting member?\r\nIf Yes, the shear value calculated \"@ d from the face\" of the support is used\r\nfor the shear and torsion checks when the check location is between the face of \r\nthe support and d.")]
        [Category("Beam Details")]
        [BooleanText("Yes","No")]
        [DisplayName("Shear @ d from end?")]
        public bool ShearAtDFromEnd
        {
            get => mOriginal.CalcEndShearAtD;
            set
            {
                mTemplate = null;
                if (mOriginal.CalcEndShearAtD != value)
                {
                    this.UpdateTemplate();
                    mTemplate.CalcEndShearAtD = value;
                }
            }
        }

        /// <summary>
        /// Fixed text for the dialog control in this category. The read-only rows that follow
        /// summarise the committed longitudinal reinforcement.
        /// </summary>
        [DialogControl]
        [Category("Reinforcement")]
        [DisplayName("Define")]
        public string LongitudinalReinforcing => "Longitudinal Bars...";

        [Description("TL = Top Left\r\nTC = Top Continuous\r\nTR = Top Right")]
        [DisplayName("  Top Bars")]
        [Category("Reinforcement")]
        public string TopReinfDetails
            => mOriginal.BeamReinforcement.Text(isBottom: false);

        [Description("BC = Bottom Continuous\r\nB = Bottom Center")]
        [Category("Reinforcement")]
        [DisplayName("  Bottom Bars")]
        public string BottomReinfDetails
            => mOriginal.BeamReinforcement.Text(isBottom: true);

        [DisplayName("  Side Bars")]
        [Category("Reinforcement")]
        public string SideReinfDetails
            => mOriginal.BeamReinforcement.BarSet(BeamBarLocation.Side).Text(isBottom: false);

        [DisplayName("  Fy")]
        [Category("Reinforcement")]
        [Units(ETUnit.STRESS_UNIT)]
        public double LongitudinalFy
            => mOriginal.BeamReinforcement.Fy;

        [DialogControl]
        [Category("Reinforcement")]
        [DisplayName("Define")]
        public string TransverseReinforcing => "Transverse Bars...";

        /// <summary>
        /// Fixed text for the transverse dialog control; the stirrup rows below show size and
        /// spacing text from the committed BeamShear.
        /// </summary>
        [DisplayName("  Stirrup Info")]
        [Category("Reinforcement")]
        public string StirrupDetails
            => mOriginal.BeamShear.SizeDisplay;

        [DisplayName("  Stirrup Spacing")]
        [Description("L = Left, C = Center, R = Right")]
        [Category("Reinforcement")]
        public string StirrupSpacingDetails
            => mOriginal.BeamShear.SpacingDisplay;

        [DisplayName("Top Cover")]
        [Description("Clear distance between the top of the beam and the stirrups.")]
        [Category("Reinforcement")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double TopCover
        {
            get => mOriginal.BeamCover.Top;
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(TopCover, value))
                {
                    UpdateTemplate();
                    // Only the top face changes. WithTop starts from the committed cover, so
                    // bottom and side keep their committed values even if one of them was edited
                    // just before.
                    mTemplate.BeamCover = mOriginal.BeamCover.WithTop(value);
                }
            }
        }

        [DisplayName("Bottom Cover")]
        [Description("Clear distance between the bottom of the beam and the stirrups.")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [Category("Reinforcement")]
        public double BottomCover
        {
            get => mOriginal.BeamCover.Bottom;
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(BottomCover, value))
                {
                    UpdateTemplate();
                    // As with the top cover, the other faces come from the committed cover.
                    mTemplate.BeamCover = mOriginal.BeamCover.WithBottom(value);
                }
            }
        }

        [Category("Reinforcement")]
        [DisplayName("Side Cover")]
        [Description("Clear distance between the sides of the beam and the stirrups.")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double SideCover
        {
            get => mOriginal.BeamCover.Side;
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(SideCover, value))
                {
                    UpdateTemplate();
                    // As with the top cover, the other faces come from the committed cover.
                    mTemplate.BeamCover = mOriginal.BeamCover.WithSide(value);
                }
            }
        }

        public override bool Visible(string propertyName, string categoryName)
        {
            // Axial settings and both deflection categories are hidden for beams before the base
            // rules run.
            if (categoryName == "Axial")
                return false;
            if(categoryName == "Deflections - Strong (dy)")
                return false;
            if (categoryName == "Deflections - Weak (dz)")
                return false;

            return base.Visible(propertyName, categoryName);
        }

        public override string Category(string propertyName)
        {
            var category = base.Category(propertyName);
            // The base class gives the metric bar option its own category; beams show it under
            // Beam Details.
            if (category == "UseMetricBars")
                return "Beam Details";
            return category;
        }
    }
}
