/*
 * Shows analysis results as 3D visuals sorted into child layers: stiffener, plate, point support
 * and line support results. Colour contour bars drive the colouring of stiffener and plate
 * visuals. The constructor assigns factory hooks on the result types, so a result that needs a
 * visual gets one from a name-keyed cache, created under the matching child layer on first use.
 * Filter property changes arrive at visiblePropertyChanged, which routes them to the
 * displaced-shape factor, legend visibility or a per-kind diagram refresh. SetResultCaseLayer must
 * supply a case first, because most refresh methods return early while none is set. Brush-change
 * handlers on the bars turn each visual's sampled result values into normalised texture
 * coordinates.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using IXRARIX.UI.Graphics;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Units;
using IXRARIX.Core.Engineering.Results;
using IXRARIX.UI.Filters;
using IXRARIX.UI.Controls;
using IXRARIX.UI.Utility;
using IXRARIX.UI.Utility.Diagram.ContourBar;
using Point3D = IXRARIX.Core.Geometry.Point3D;

using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Management;

using IXRARIX.VisualPlate.Filters;
using IXRARIX.VisualPlate.Data.Meshing;
using IXRARIX.VisualPlate.Data.Structure;

using IXRARIX.VisualPlate.Data;

using static IXRARIX.VisualPlate.Filters.ResultFilter;

namespace IXRARIX.VisualPlate.Graphics.Layers.Results
{
    public class ResultLayers : GraphicObjectLayer
    {
        /// <summary>
        /// Child layers, each created with this layer as parent. The Make...Visual methods create
        /// visuals under them, and the refresh methods walk their Children to recolour or update
        /// those visuals.
        /// </summary>
        private readonly GraphicObjectLayer mNodalResultLayer;
        private readonly GraphicObjectLayer mMeshedNodalResultLayer;
        private readonly GraphicObjectLayer mLineStiffenerResultLayer;
        private readonly GraphicObjectLayer mMeshedPlateResultLayer;
        private readonly GraphicObjectLayer mPointSupportResultLayer;
        private readonly GraphicObjectLayer mLineSupportResultLayer;
        /// <summary>
        /// Public colour bars, one each for stiffener, plate and point support results. The
        /// constructor subscribes their GradientBrushChanged events to the matching
        /// RangeSliderChanged handlers.
        /// </summary>
        public ColorContourBar mBeamColorBar;
        public VerticalColorContourBar mPlateColorBar;
        public ColorContourBar mPointSupportColorBar;

        /// <summary>
        /// The result case on show. It is null until SetResultCaseLayer runs and again after
        /// ClearLayers, and most update paths return early while it is null.
        /// </summary>
        private ResultCase mResultCase;
        /// <summary>
        /// The scale applied to displacements when drawing the deformed shape. The
        /// DisplacementAmplificationFactor setter recomputes it, and
        /// OverrideDisplacementAmplification sets it directly.
        /// </summary>
        private double mDisplacementAmplification;
        /// <summary>
        /// Cache key for the amplification: the filter factor last used, taken as 0 when
        /// ShowDisplaced is off.
        /// </summary>
        private double mLastFilterDisplacementAmplification;
        /// <summary>
        /// Second cache key: the FullName of the case the amplification was last computed for. It
        /// is null at start and after ClearLayers, so the next setter call always recomputes.
        /// </summary>
        private string mLastDisplacementAmplificationCase;

        /// <summary>
        /// Visual caches keyed by model object, stiffener or point support name. A later result
        /// with the same name gets the existing visual back rather than a new one.
        /// </summary>
        private Dictionary<string, LineSupportResultVisual> mWallResultVisuals;
        private Dictionary<string, LineStiffenerResultVisual> mLineStiffenerResultVisuals;
        private Dictionary<string, PlateResultVisual> mPlateResultVisuals;
        private Dictionary<string, PointSupportResultVisual> mPointSupportResultVisuals;

        /// <summary>
        /// Set by SetBeamResultBounds when it accepts a range. The next beam brush change then
        /// recomputes every stiffener's texture values and extreme label once and clears the flag;
        /// while it is false, a brush change only swaps brushes.
        /// </summary>
        private bool mNeedColorTextureValues;


        /// <summary>
        /// The delegate instances subscribed to the three colour bars' GradientBrushChanged events
        /// in the constructor.
        /// </summary>
        LinearGradientBrushChangedEventHandler mBeamBrushHandler;
        LinearGradientBrushChangedEventHandler mPlateBrushHandler;
        LinearGradientBrushChangedEventHandler mPointSupportBrushHandler;

        /// <summary>
        /// The layers of the result objects, with the colour bars of the stiffener, plate and
        /// point support results; the results' GraphicsFactory hooks make their visuals here.
        /// </summary>
        public ResultLayers() : base("Results", null, Filter)
        {
            // The child layers pass Filter on; the last four also pass the name of a filter
            // visibility property.
            mNodalResultLayer = new GraphicObjectLayer("Nodal Results", this, Filter);
            mMeshedNodalResultLayer = new GraphicObjectLayer("Meshed Nodal Results", this, Filter);
            mLineStiffenerResultLayer = new GraphicObjectLayer("Line Stiffener Results", this, Filter, "ShowLineStiffeners");
            mMeshedPlateResultLayer = new GraphicObjectLayer("Plate Results", this, Filter, "ShowSlab");
            mPointSupportResultLayer = new GraphicObjectLayer("Point Support Results", this, Filter, "ShowPointSupports");
            mLineSupportResultLayer = new GraphicObjectLayer("Line Support Results", this, Filter, "ShowLineSupports");

            // The bars are built before their handlers are attached, so no brush event reaches
            // this layer until the subscriptions below are in place.
            mBeamColorBar = new ColorContourBar();
            mPlateColorBar = new VerticalColorContourBar();
            mPointSupportColorBar = new ColorContourBar();
            mBeamBrushHandler = BeamRangeSliderChanged;
            mPlateBrushHandler = PlateRangeSliderChanged;
            mPointSupportBrushHandler = PointSupportRangeSliderChanged;
            mBeamColorBar.GradientBrushChanged += mBeamBrushHandler;
            mPlateColorBar.GradientBrushChanged += mPlateBrushHandler;
            mPointSupportColorBar.GradientBrushChanged += mPointSupportBrushHandler;

            // The caches start empty; visuals are added only when the result types call back
            // through the factory hooks below.
            mWallResultVisuals = new Dictionary<string, LineSupportResultVisual>();
            mLineStiffenerResultVisuals = new Dictionary<string, LineStiffenerResultVisual>();
            mPlateResultVisuals = new Dictionary<string, PlateResultVisual>();
            mPointSupportResultVisuals = new Dictionary<string, PointSupportResultVisual>();

            // The hooks are set through the type names, so they are shared by every result of each
            // type, and the most recently constructed ResultLayers supplies all visuals.
            LineSupportResult.GraphicsFactory = SetWallResultVisual;
            LineStiffenerResult.GraphicsFactory = SetLineStiffenerResultVisual;
            PointSupportResult.GraphicsFactory = SetPointSupportResultVisual;
            PlateResult.GraphicsFactory = SetPlateResultVisual;
        }

        /// <summary>
        /// Routes filter property changes by name. Case and displacement changes are handled here,
        /// and anything else goes to Filter_PropertyChanged once a case is loaded, or to the base
        /// layer before then.
        /// </summary>
        protected override void visiblePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "VisibleResultCase")
            {
                SetResultCaseLayer(Filter.VisibleResultCase);
            }
            else if ((e.PropertyName == "DisplacementFactor") || (e.PropertyName == "ShowDisplaced"))
            {
                // The setter reads mResultCase.FullName, so it can only run once a case exists.
                if (mResultCase != null)
                {
                    // The setter ignores the value given and reads Filter itself; the assignment
                    // only starts its cache check and possible recalculation.
                    if (Filter.ShowDisplaced) DisplacementAmplificationFactor = Filter.DisplacementFactor;
                    else DisplacementAmplificationFactor = 0.0;
                }
            }
            else if (e.PropertyName == "LineStiffenerResultLegend")
            {
                UpdateBeamLegends();
            }
            else if (e.PropertyName == "SlabResultLegend")
            {
                UpdatePlateLegends();
            }
            else
            {
                if (mResultCase != null)
                {
                    this.Filter_PropertyChanged(sender, e);
                }
                else
                {
                    base.visiblePropertyChanged(sender, e);
                }
            }
        }

        /// <summary>
        /// The plate legend is visible only when plates are shown, the project has areas, a plate
        /// result is chosen and the legend option is on; any other combination hides it.
        /// </summary>
        private void UpdatePlateLegends()
        {
            if (NeedsVerticalContourBar)
            {
                if (Filter.SlabResultLegend)
                {
                    mPlateColorBar.Visibility = Visibility.Visible;
                }
                else
                {
                    mPlateColorBar.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                mPlateColorBar.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Same rule as the plate legend, using the stiffener visibility, the stiffener count, the
        /// stiffener result type and the stiffener legend option.
        /// </summary>
        private void UpdateBeamLegends()
        {
            if (NeedsHorizontalContourBar)
            {
                if (Filter.LineStiffenerResultLegend)
                {
                    mBeamColorBar.Visibility = Visibility.Visible;
                }
                else
                {
                    mBeamColorBar.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                mBeamColorBar.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Makes rc the displayed case and brings visuals, displacement scale and legends up to
        /// date. It does nothing for a null case or one equal to the current case.
        /// </summary>
        public void SetResultCaseLayer(ResultCase rc)
        {
            if (rc == null) return;
            if (mResultCase == rc) return;

            mResultCase = rc;

            // update all derived results
            foreach (Result r in mResultCase.Results)
            {
                VPBaseVisual3D uiVis = r.Visual as VPBaseVisual3D;
                if (uiVis != null && uiVis.DataObject != r) uiVis.UpdateResult(r);
            }
            // A new case can change the cache key (the case FullName), so the amplification is
            // recomputed here.
            if (Filter.ShowDisplaced) DisplacementAmplificationFactor = Filter.DisplacementFactor;
            else DisplacementAmplificationFactor = 0.0;

            UpdateAllLegendsAndDiagrams();
        }

        /// <summary>
        /// Refreshes stiffener, plate and point support colouring in that order, and does nothing
        /// without a case.
        /// </summary>
        public void UpdateAllLegendsAndDiagrams()
        {
            if (mResultCase == null) return;

            UpdateBeamDiagrams();
            UpdatePlateDiagrams();
            UpdatePointSupportDiagrams();
        }


        /// <summary>
        /// Returns the cached line support visual for the model object's name, or creates one in
        /// the line support layer and caches it. Both Source branches follow the same steps.
        /// </summary>
        private LineSupportResultVisual MakeWallResultVisual(LineSupportResult nr)
        {
            LineSupportResultVisual vis = null;
            if (nr.ModelObject.Source == MemberSource.LineSupport)
            {
                if (mWallResultVisuals.ContainsKey(nr.ModelObject.Name)) vis = mWallResultVisuals[nr.ModelObject.Name];
                else
                {
                    vis = new LineSupportResultVisual(nr, mLineSupportResultLayer);
                    mWallResultVisuals.Add(nr.ModelObject.Name, vis);
                }
            }
            else
            {
                if (mWallResultVisuals.ContainsKey(nr.ModelObject.Name)) vis = mWallResultVisuals[nr.ModelObject.Name];
                else
                {
                    vis = new LineSupportResultVisual(nr, mLineSupportResultLayer);
                    mWallResultVisuals.Add(nr.ModelObject.Name, vis);
                }
            }
            return vis;
        }

        // set the displacementamplification factor through this  (no undo, no threads)
        public double DisplacementAmplificationFactor
        {
            get { return mDisplacementAmplification; }
            set
            {
                double dispFactor = Filter.DisplacementFactor;
                if (!Filter.ShowDisplaced) dispFactor = 0;
                if (mLastFilterDisplacementAmplification != dispFactor || mLastDisplacementAmplificationCase != mResultCase.FullName)
                {
                    mDisplacementAmplification = CalculateDisplacementAmplification();
                    BaseVisual3D.CreateVisualGeometry(BaseVisual3D.VisualObjectType.RESULT_OBJECT); // just need to create this layer
                    mLastFilterDisplacementAmplification = dispFactor;
                    mLastDisplacementAmplificationCase = mResultCase.FullName;
                }
            }
        }

        // override the display factor (no undo, no threads)
        public void OverrideDisplacementAmplification(double factor)
        {
            if (mDisplacementAmplification != factor)
            {
                mDisplacementAmplification = factor;
                // Geometry is rebuilt only when the value actually changes.
                BaseVisual3D.CreateVisualGeometry(BaseVisual3D.VisualObjectType.RESULT_OBJECT); // just need to create this layer
            }
        }

        // remove all layers
        public void ClearLayers()
        {
            RemoveAllVisuals();
            ClearVisuals();
            mResultCase = null;
            mLastFilterDisplacementAmplification = 0.0;
            mLastDisplacementAmplificationCase = null;
        }


        /// <summary>
        /// Only empties the name caches; visuals already in the child layers stay there.
        /// Afterwards, the factory hooks make new visuals for names seen before.
        /// </summary>
        public void ClearVisuals()
        {
            mWallResultVisuals.Clear();
            mLineStiffenerResultVisuals.Clear();
            mPlateResultVisuals.Clear();
            mPointSupportResultVisuals.Clear();
        }


        /// <summary>
        /// An iff wrapper to determine if the contour bar should be visible
        /// </summary>
        public bool NeedsHorizontalContourBar
        {
            get
            {
                if (!Filter.ShowLineStiffeners) return false;
                if (VP.Controller.Project.LineStiffeners.Count() < 1) return false;
                if (Filter.LineStiffenerResult == LineStiffenerResultType.NoResults) return false;
                return true;
            }
        }

        /// <summary>
        /// An iff wrapper to determine if the contour bar should be visible
        /// </summary>
        public bool NeedsVerticalContourBar
        {
            get
            {
                if (!Filter.ShowSlab) return false;
                if (VP.Controller.Project.Areas.Count() < 1) return false;
                if (Filter.SlabResult == PlateResultType.NoResults) return false;
                return true;
            }
        }

        /// <summary>
        /// Maps each filter property to the refresh of the result kind it affects. Names outside
        /// these groups are ignored.
        /// </summary>
        public void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "LineStiffenerResult" || e.PropertyName == "ShowLineStiffeners"
                || e.PropertyName == "LineStiffenerResultExtremeLabels" || e.PropertyName == "LineStiffenerResultLegend"
                || e.PropertyName == "UseLineStiffenerResultColorBands" || e.PropertyName == "LineStiffenerResultColorBands")
            {
                UpdateBeamDiagrams();
            }
            else if (e.PropertyName == "ShowAreas" || e.PropertyName == "ShowSlab" || e.PropertyName == "SlabResultLegend"
                || e.PropertyName == "UseSlabResultColorBands" || e.PropertyName == "SlabResultColorBands" || e.PropertyName == "SlabResult")
            {
                UpdatePlateDiagrams();
            }
            else if (e.PropertyName == "ShowFxReaction" || e.PropertyName == "ShowFyReaction" || e.PropertyName == "ShowLineSupportFZReaction"
                || e.PropertyName == "ShowLineSupportMomentReaction" || e.PropertyName == "ShowMyReaction" || e.PropertyName == "ShowMzReaction"
                || e.PropertyName == "ShowNodeDisplacements" || e.PropertyName == "ShowNodalReactions")
            {
                // Reaction and displacement toggles only need each line support visual to rebuild
                // itself.
                ResetLineSupportResults();
            }
            else if (e.PropertyName == "PointSupportResult" || e.PropertyName == "PointSupportResultDisplay" || e.PropertyName == "ShowPointSupports"
                || e.PropertyName == "PointSupportResultExtremeLabels" || e.PropertyName == "PointSupportResultLegend"
                || e.PropertyName == "UsePointSupportResultColorBands" || e.PropertyName == "PointSupportResultColorBands")
            {
                UpdatePointSupportDiagrams();
            }
            else if (e.PropertyName == "ShowLineStiffenerShrink")
            {
                // Filters the children by type, so any non-stiffener child in this layer is
                // skipped rather than failing the cast.
                IEnumerable<LineStiffenerResultVisual> beamVis = mLineStiffenerResultLayer.Children.Where(v => v is LineStiffenerResultVisual).Cast<LineStiffenerResultVisual>();
                foreach (LineStiffenerResultVisual vis in beamVis)
                {
                    // Reset comes before Update, so the shrink setting is applied to freshly reset
                    // geometry.
                    vis.Reset();
                    vis.Update();
                }
            }
            else if (e.PropertyName == "ShowSlabShrink")
            {
                foreach (PlateResultVisual vis in mMeshedPlateResultLayer.Children)
                {
                    vis.Update();
                }
            }
        }

        /// <summary>
        /// Updates the legend first, so the bar is hidden or shown even when the project has no
        /// stiffeners. Brushes are then cleared, so choosing NoResults leaves the stiffeners
        /// uncoloured. Otherwise the bar gets the case-wide range for the chosen result type.
        /// </summary>
        private void UpdateBeamDiagrams()
        {
            if (mResultCase == null) return;

            UpdateBeamLegends();

            if (VP.Controller.Project.LineStiffeners.Count() < 1) return;

            ResetBeamResults();

            if (Filter.LineStiffenerResult == LineStiffenerResultType.NoResults) return;

            // Finds the display label for the selected result type. If several keys map to the
            // same value, the last one wins; if none matches, the label stays empty.
            string fullExtremeString = "";
            foreach (KeyValuePair<string, Enum> pair in mLineStiffenerResultConverter)
            {
                if ((LineStiffenerResultType)pair.Value == Filter.LineStiffenerResult) fullExtremeString = pair.Key;
            }

            // Placeholder kept if the selected type matches none of the cases below.
            ResultRange r = new ResultRange(0.0, ETUnit.MOMENT_UNIT, "test"); // for dummy, will be replaced
            // Uses the case-wide extremes over all stiffeners, so every stiffener shares one
            // colour scale.
            switch (Filter.LineStiffenerResult)
            {
                case LineStiffenerResultType.Displacement:
                    {
                        r = mResultCase.Extremes.Beam.Displacement;
                        break;
                    }
                case LineStiffenerResultType.M:
                    {
                        r = mResultCase.Extremes.Beam.Moment;
                        break;
                    }
                case LineStiffenerResultType.V:
                    {
                        r = mResultCase.Extremes.Beam.Shear;
                        break;
                    }
                case LineStiffenerResultType.Torsion:
                    {
                        r = mResultCase.Extremes.Beam.Torsion;
                        break;
                    }
                case LineStiffenerResultType.Fbmz:
                    {
                        r = mResultCase.Extremes.Beam.Fbmz;
                        break;
                    }
                case LineStiffenerResultType.Fbpz:
                    {
                        r = mResultCase.Extremes.Beam.Fbpz;
                        break;
                    }
                case LineStiffenerResultType.Fbmy:
                    {
                        r = mResultCase.Extremes.Beam.Fbmy;
                        break;
                    }
                case LineStiffenerResultType.Fbpy:
                    {
                        r = mResultCase.Extremes.Beam.Fbpy;
                        break;
                    }
            }

            // Band steps of 0 give the bar a smooth gradient rather than discrete bands.
            if (Filter.UseLineStiffenerResultColorBands) mBeamColorBar.SetColorBandSteps(Filter.LineStiffenerResultColorBands);
            else mBeamColorBar.SetColorBandSteps(0);
            // Passes Min and Max in bar order. SetBeamResultBounds raises mNeedColorTextureValues
            // so the next brush change recomputes the textures.
            SetBeamResultBounds(r.Min, r.Max, fullExtremeString, r.Unit);
        }

        /// <summary>
        /// Clears all plate brushes and stops when no plate bar is needed. Otherwise it labels the
        /// bar and loads the case-wide range for the chosen plate result type, with red as the last
        /// colour.
        /// </summary>
        private void UpdatePlateDiagrams()
        {
            if (mResultCase == null) return;

            UpdatePlateLegends();
            if (!NeedsVerticalContourBar)
            {
                foreach (PlateResultVisual vis in mMeshedPlateResultLayer.Children)
                {
                    vis.ReplaceNormalBrush(null);
                }
                return;
            }
            string fullExtremeString = "";
            // Uses the converter that includes bearing pressure, so that result type also gets a
            // label.
            foreach (KeyValuePair<string, Enum> pair in mSlabResultConverterWithBearing)
            {
                if ((PlateResultType)pair.Value == Filter.SlabResult)
                {
                    fullExtremeString = pair.Key;
                }
            }
            // Placeholder kept if the selected type matches none of the cases below.
            ResultRange r = new ResultRange(0.0, ETUnit.MOMENT_UNIT, "test"); // dummy range
            PlateResultExtremes mid = mResultCase.Extremes.Plates.MiddleGlobal;
            PlateResultExtremes ml = mResultCase.Extremes.Plates.MiddleLocal;
            PlateResultExtremes mp = mResultCase.Extremes.Plates.MiddlePrincipal;
            switch (Filter.SlabResult)
            {
                case PlateResultType.dz:
                    {
                        r = mResultCase.Extremes.Plates.LocalDisplacements;
                        break;
                    }
                case PlateResultType.MX:
                    {
                        r = mResultCase.Extremes.Plates.GlobalForces.MomentX;
                        break;
                    }
                case PlateResultType.MY:
                    {
                        r = mResultCase.Extremes.Plates.GlobalForces.MomentY;
                        break;
                    }
                case PlateResultType.MXY:
                    {
                        r = mResultCase.Extremes.Plates.GlobalForces.MomentXY;
                        break;
                    }
                case PlateResultType.VX:
                    {
                        r = mResultCase.Extremes.Plates.GlobalForces.ShearX;
                        break;
                    }
                case PlateResultType.VY:
                    {
                        r = mResultCase.Extremes.Plates.GlobalForces.ShearY;
                        break;
                    }
                // Sigma and von Mises ranges come from the bottom plane, matching the BottomPlane
                // values PlateTextureValues samples, so colours and bar refer to the same surface.
                case PlateResultType.SigmaX:
                    {
                        r = mResultCase.Extremes.Plates.BottomGlobal.Sigma_X;
                        break;
                    }
                case PlateResultType.SigmaY:
                    {
                        r = mResultCase.Extremes.Plates.BottomGlobal.Sigma_Y;
                        break;
                    }
                case PlateResultType.VonMises:
                    {
                        r = mResultCase.Extremes.Plates.BottomPrincipal.VonMises;
                        break;
                    }
                case PlateResultType.BearingPressure:
                    {
                        r = mResultCase.Extremes.Plates.BearingPressure;
                        break;
                    }
            }
            // Band steps of 0 give a smooth gradient rather than discrete bands.
            if (Filter.UseSlabResultColorBands) mPlateColorBar.SetColorBandSteps(Filter.SlabResultColorBands);
            else mPlateColorBar.SetColorBandSteps(0);
            SetPlateResultBounds(r.Min, r.Max, fullExtremeString, r.Unit, Colors.Red);
        }

        /// <summary>
        /// Point supports are coloured through SetMaterial rather than a texture from the bar. The
        /// method returns early without a case or when the project has no point supports.
        /// </summary>
        private void UpdatePointSupportDiagrams()
        {
            if (mResultCase == null) return;
            if (VP.Controller.Project.PointSupports.Count() < 1) return;
            foreach (PointSupportResultVisual vis in mPointSupportResultLayer.Children)
            {
                vis.SetMaterial(false);
            }
        }

        /// <summary>
        /// Runs the same three refreshes in the same order as UpdateAllLegendsAndDiagrams.
        /// </summary>
        public void UpdateDiagrams()
        {
            if (mResultCase == null) return;

            UpdateBeamDiagrams();
            UpdatePlateDiagrams();
            UpdatePointSupportDiagrams();
        }


        /// <summary>
        /// Calculate the displacement amplification to use.  This value is based off the displace factor set
        /// by the user in the filters panel. It returns 0 when no displacement should be shown.
        /// </summary>
        /// <returns> A value to represent the amplification factor</returns>
        private double CalculateDisplacementAmplification()
        {
            // The magnitude is used for the scaling, and the sign is restored on return, so a
            // negative factor draws the deformation reversed.
            double fac = Math.Abs(Filter.DisplacementFactor);

            if (Filter.ShowDisplaced && VP.Controller.IsProjectOpen && mResultCase != null && fac > 0)
            {
                // using sizing of project to squash displacements to the
                // thickness of structure or half size of longest part of structure
                // take the lower value, because we only want to displace the smallest part of the structure to be visible
                double largestDisplaceFactor = double.MaxValue;

                // Takes the project's largest extent over X, Y and Z.
                Point3D size = VP.Controller.Project.Size;

                double projX = size.X;
                if (size.Y > projX) projX = size.Y;
                if (size.Z > projX) projX = size.Z;

                // The case's most extreme vertical displacement sets the scale; its sign is
                // dropped.
                double displacementResult = Math.Abs(mResultCase.Extremes.DZ.MostExtreme);

                // Below tolerance, largestDisplaceFactor stays at double.MaxValue and is turned
                // into 0 below, so a case with no vertical displacement is not amplified.
                if (displacementResult > DoubleUtility.Tolerance)
                {
                    // Thin structures (depth under 1% of the largest extent) scale to the largest
                    // extent; deeper ones scale to their Z depth.
                    if (size.Z / projX < 0.01) largestDisplaceFactor = Math.Min(largestDisplaceFactor, fac * projX / displacementResult);
                    else largestDisplaceFactor = Math.Min(largestDisplaceFactor, fac * size.Z / displacementResult);
                }

                // Values at or above 9.99e9, including the untouched MaxValue, mean no usable
                // scale and give 0.
                if (largestDisplaceFactor >= 9.99e9) largestDisplaceFactor = 0.0;

                return largestDisplaceFactor * Math.Sign(Filter.DisplacementFactor);
            }
            else
            {
                return 0.0;
            }
        }

        #region BeamResults

        /// <summary>
        /// Returns the cached stiffener visual for StiffenerName, or creates one in the stiffener
        /// layer and caches it.
        /// </summary>
        private LineStiffenerResultVisual MakeLineStiffenerVisual(LineStiffenerResult nr)
        {
            LineStiffenerResultVisual vis = null;
            if (mLineStiffenerResultVisuals.ContainsKey(nr.StiffenerName)) vis = mLineStiffenerResultVisuals[nr.StiffenerName];
            else
            {
                vis = new LineStiffenerResultVisual(nr, mLineStiffenerResultLayer);
                mLineStiffenerResultVisuals.Add(nr.StiffenerName, vis);
            }
            return vis;
        }

        /// <summary>
        /// A null brush takes the result colouring off every stiffener visual.
        /// </summary>
        private void ResetBeamResults()
        {
            foreach (LineStiffenerResultVisual vis in mLineStiffenerResultLayer.Children)
            {
                vis.ReplaceNormalBrush(null);
            }
        }

        #endregion

        #region WallResults

        /// <summary>
        /// Each line support visual rebuilds itself against the current filter settings.
        /// </summary>
        private void ResetLineSupportResults()
        {
            foreach (LineSupportResultVisual vis in mLineSupportResultLayer.Children)
            {
                vis.Update();
            }
        }
        #endregion

        #region PointSupportResults

        /// <summary>
        /// Returns the cached point support visual for PointSupportName, or creates one in the
        /// point support layer and caches it.
        /// </summary>
        private PointSupportResultVisual MakePointSupportResultVisual(PointSupportResult nr)
        {
            PointSupportResultVisual vis = null;
            if (mPointSupportResultVisuals.ContainsKey(nr.PointSupportName)) vis = mPointSupportResultVisuals[nr.PointSupportName];
            else
            {
                vis = new PointSupportResultVisual(nr, mPointSupportResultLayer);
                mPointSupportResultVisuals.Add(nr.PointSupportName, vis);
            }
            return vis;
        }


        private void ResetPointSupportResults()
        {
            foreach (PointSupportResultVisual vis in mPointSupportResultLayer.Children)
            {
                vis.ReplaceNormalBrush(null);
            }
        }

        #endregion

        #region AreaResults

        /// <summary>
        /// Only meshed plates get a visual, cached by model object name; for any other model object
        /// it returns null, and that null is passed to SetVisual.
        /// </summary>
        private PlateResultVisual MakePlateResultVisual(PlateResult nr)
        {
            PlateResultVisual vis = null;
            if (nr.ModelObject is MeshedPlate)
            {
                if (mPlateResultVisuals.ContainsKey(nr.ModelObject.Name)) vis = mPlateResultVisuals[nr.ModelObject.Name];
                else
                {
                    vis = new PlateResultVisual(nr, mMeshedPlateResultLayer);
                    mPlateResultVisuals.Add(nr.ModelObject.Name, vis);
                }
            }
            return vis;
        }

        // What we do when we get a coloar bar slider change for beam
        public void BeamRangeSliderChanged(object sender, LinearGradientBrushChangedEventArgs e)
        {
            // The brush is cloned, so visuals hold their own copy rather than the bar's event
            // brush.
            Brush newBrush = e.NewGradientBrush.Clone();
            if (Filter.LineStiffenerResult != LineStiffenerResultType.NoResults)
            {
                if (mNeedColorTextureValues)
                {
                    foreach (LineStiffenerResultVisual vis in mLineStiffenerResultLayer.Children)
                    {
                        ETUnit units;
                        ResultRange range;
                        // handle the bar color points without touching the normalized visuals until the end
                        double[] textureValues = BeamTextureValues(vis, out units, out range);
                        LineStiffenerResult lr = (LineStiffenerResult)vis.DataObject;
                        vis.SetExtreme(range.MostExtreme, units);
                        vis.SetTexture(textureValues, newBrush);
                    }
                    // Cleared after the loop, so the full recalculation runs once per new set of
                    // bounds.
                    mNeedColorTextureValues = false;
                }
                else
                {
                    foreach (LineStiffenerResultVisual vis in mLineStiffenerResultLayer.Children)
                    {
                        vis.ReplaceNormalBrush(newBrush);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the beam handler, this recomputes texture values for every plate visual on each
        /// brush change while a plate result is selected.
        /// </summary>
        public void PlateRangeSliderChanged(object sender, LinearGradientBrushChangedEventArgs e)
        {
            Brush newBrush = e.NewGradientBrush.Clone();
            if (Filter.SlabResult != PlateResultType.NoResults)
            {
                foreach (PlateResultVisual vis in mMeshedPlateResultLayer.Children)
                {
                    double[] textureValues = PlateTextureValues(vis);
                    vis.SetTexture(textureValues, newBrush);
                }
            }
        }

        /// <summary>
        /// Takes no action on a point support bar change; point support visuals are updated through
        /// SetMaterial in UpdatePointSupportDiagrams.
        /// </summary>
        public void PointSupportRangeSliderChanged(object sender, LinearGradientBrushChangedEventArgs e)
        {
        }


        /// <summary>
        /// Picks the stiffener's values for the filter's result type, with their unit and this
        /// stiffener's own range. When normalize is true, the values are mapped onto the current
        /// bar range.
        /// </summary>
        private double[] BeamTextureValues(LineStiffenerResultVisual vis, out ETUnit unit, out ResultRange range, bool normalize = true)
        {
            // Force and displacement results are sampled at nDivisions + 1 points, which covers
            // both ends of the stiffener. The stress types below call Values without a division
            // count.
            int divisions = LineStiffenerResultVisual.nDivisions + 1;
            LineStiffenerResult sr = (LineStiffenerResult)vis.DataObject;
            unit = ETUnit.UNITLESS_UNIT;
            range = null;
            IReadOnlyList<double> stresses;
            switch (Filter.LineStiffenerResult)
            {
                case LineStiffenerResultType.Displacement:
                    {
                        stresses = sr.Values(MemberDisplacement.GlobalDZ, divisions);
                        unit = ETUnit.LENGTH_SMALL_UNIT;

                        // The label range comes from the stiffener's global displacements, not
                        // from the sampled texture values.
                        IReadOnlyList<double> displacements = sr.GlobalDisplacements();
                        range = new ResultRange(displacements.Max(), displacements.Min(), unit, sr.ModelObject.Name);
                        break;
                    }
                case LineStiffenerResultType.M:
                    {
                        stresses = sr.GlobalMoments(divisions);
                        unit = ETUnit.MOMENT_UNIT;

                        IReadOnlyList<double> moments = sr.GlobalMoments();
                        range = new ResultRange(moments.Max(), moments.Min(), unit, sr.ModelObject.Name);
                        break;
                    }

                case LineStiffenerResultType.V:
                    {
                        stresses = sr.GlobalShears(divisions);
                        unit = ETUnit.FORCE_UNIT;

                        IReadOnlyList<double> Shears = sr.GlobalShears();
                        range = new ResultRange(Shears.Max(), Shears.Min(), unit, sr.ModelObject.Name);
                        break;
                    }
                case LineStiffenerResultType.Torsion:
                    {
                        stresses = sr.Values(MemberForce.Mx, divisions);
                        unit = ETUnit.MOMENT_UNIT;
                        range = sr.GetRange(MemberForce.Mx);
                        break;
                    }
                case LineStiffenerResultType.Fbmy:
                    {
                        stresses = sr.Values(MemberStress.Fbmy);
                        unit = ETUnit.STRESS_UNIT;
                        range = sr.GetRange(MemberStress.Fbmy);
                        break;
                    }
                case LineStiffenerResultType.Fbpy:
                    {
                        stresses = sr.Values(MemberStress.Fbpy);
                        unit = ETUnit.STRESS_UNIT;
                        range = sr.GetRange(MemberStress.Fbpy);
                        break;
                    }
                case LineStiffenerResultType.Fbmz:
                    {
                        stresses = sr.Values(MemberStress.Fbmz);
                        unit = ETUnit.STRESS_UNIT;
                        range = sr.GetRange(MemberStress.Fbmz);
                        break;
                    }
                case LineStiffenerResultType.Fbpz:
                    {
                        stresses = sr.Values(MemberStress.Fbpz);
                        unit = ETUnit.STRESS_UNIT;
                        range = sr.GetRange(MemberStress.Fbpz);
                        break;
                    }
                // NoResults and any type not listed end here. BeamRangeSliderChanged rules out
                // NoResults before calling.
                default:
                    {
                        throw new IXRARIXException("Add new VAResultFilter.BeamResultType?");
                    }
            }

            // Maps each value v to (v - RangeStart) / (RangeEnd - RangeStart). With a bar range of
            // -20 to 30, a value of 5 gives 25 / 50 = 0.5; values outside the bar range fall below
            // 0 or above 1. A zero-width range or an empty list returns the raw values.
            if (normalize && (mBeamColorBar.RangeEnd - mBeamColorBar.RangeStart) > 0 && stresses.Count() > 0)
            {
                double[] stressArr = new double[stresses.Count()];
                for (int i = 0; i < stresses.Count(); ++i)
                {
                    stressArr[i] = (stresses[i] - mBeamColorBar.RangeStart) / (mBeamColorBar.RangeEnd - mBeamColorBar.RangeStart);
                }
                return stressArr;
            }
            else
            {
                return stresses.ToArray();
            }
        }

        /// <summary>
        /// Accepts any range with Max &gt;= Min, including Max == Min, and marks textures for
        /// recalculation. If Max &lt; Min, each stiffener label is set to 0 and the bar is hidden.
        /// </summary>
        private void SetBeamResultBounds(double _wMin, double _wMax, string _resultName, ETUnit _units)
        {
            if ((_wMax - _wMin) >= 0)
            {
                mNeedColorTextureValues = true;
                mBeamColorBar.SetData(_wMin, _wMax, _resultName, _units, Colors.Red);
            }
            else
            {
                foreach (LineStiffenerResultVisual vis in mLineStiffenerResultLayer.Children)
                {
                    vis.SetExtreme(0.0, _units);
                }
                mBeamColorBar.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Picks the plate's values for the filter's plate result type and normalises them to the
        /// bar range the same way as BeamTextureValues, always normalising.
        /// </summary>
        private double[] PlateTextureValues(PlateResultVisual vis)
        {
            PlateResult pr = (PlateResult)vis.DataObject;
            IReadOnlyList<double> stresses;
            switch (Filter.SlabResult)
            {
                case PlateResultType.dz:
                    {
                        stresses = pr.Displacements(PlateDisplacement.LocalZ);

                        break;
                    }
                case PlateResultType.MX:
                    {
                        stresses = pr.Forces(PlateGlobalForce.MomentX);

                        break;
                    }
                case PlateResultType.MY:
                    {
                        stresses = pr.Forces(PlateGlobalForce.MomentY);

                        break;
                    }
                case PlateResultType.MXY:
                    {
                        stresses = pr.Forces(PlateGlobalForce.MomentXY);

                        break;
                    }
                case PlateResultType.VX:
                    {
                        stresses = pr.Forces(PlateGlobalForce.ShearX);

                        break;
                    }
                case PlateResultType.VY:
                    {
                        stresses = pr.Forces(PlateGlobalForce.ShearY);

                        break;
                    }
                case PlateResultType.SigmaX:
                    {
                        stresses = pr.Stresses(PlateGlobalStress.SigmaX, PlatePlane.BottomPlane);
                        break;
                    }
                case PlateResultType.SigmaY:
                    {
                        stresses = pr.Stresses(PlateGlobalStress.SigmaY, PlatePlane.BottomPlane);
                        break;
                    }
                case PlateResultType.VonMises:
                    {
                        stresses = pr.Stresses(PlatePrincipalStress.VonMises, PlatePlane.BottomPlane);
                        break;
                    }
                case PlateResultType.BearingPressure:
                    {
                        stresses = pr.BearingPressures();
                        break;
                    }
                // We are not going to handle these in a textured way
                case PlateResultType.BearingMesh:
                case PlateResultType.MaxDefNormal:
                case PlateResultType.MinDefNormal:
                case PlateResultType.MDir:
                case PlateResultType.VDir:
                case PlateResultType.SigNormal:
                case PlateResultType.SigDir:
                case PlateResultType.SigmaShear:
                case PlateResultType.Tresca:
                case PlateResultType.Reactions:
                default:
                    {
                        throw new IXRARIXException("Add new VAResultFilter.PlateResultType?");
                    }
            }
            // Example: with a bar range of 0 to 40, a value of 10 maps to 0.25. A zero-width bar
            // or no values leaves the raw values unchanged.
            if (mPlateColorBar.RangeEnd - mPlateColorBar.RangeStart > 0 && stresses.Count() > 0)
            {
                double[] stressArr = new double[stresses.Count()];
                for (int i = 0; i < stresses.Count(); ++i)
                {
                    stressArr[i] = (stresses[i] - mPlateColorBar.RangeStart) / (mPlateColorBar.RangeEnd - mPlateColorBar.RangeStart);
                }
                return stressArr;
            }
            else
            {
                return stresses.ToArray();
            }
        }

        /// <summary>
        /// Passes the range and the last colour to the plate bar when Max &gt;= Min, and otherwise
        /// hides the bar. No recalculation flag is set, because PlateRangeSliderChanged recomputes
        /// textures on every brush change.
        /// </summary>
        private void SetPlateResultBounds(double _wMin, double _wMax, string _resultName, ETUnit _units, Color lastColor)
        {
            if ((_wMax - _wMin) >= 0)
            {
                mPlateColorBar.SetData(_wMin, _wMax, _resultName, _units, lastColor);
            }
            else
            {
                mPlateColorBar.Visibility = Visibility.Hidden;
            }
        }
        #endregion

        /// <summary>
        /// The four hook targets assigned in the constructor: each gets or creates the visual for
        /// its result and attaches it through the result's SetVisual.
        /// </summary>
        private void SetWallResultVisual(LineSupportResult nr)
        {
            nr.SetVisual(MakeWallResultVisual(nr));
        }

        private void SetLineStiffenerResultVisual(LineStiffenerResult mr)
        {
            mr.SetVisual(MakeLineStiffenerVisual(mr));
        }

        private void SetPointSupportResultVisual(PointSupportResult cr)
        {
            cr.SetVisual(MakePointSupportResultVisual(cr));
        }

        private void SetPlateResultVisual(PlateResult mr)
        {
            mr.SetVisual(MakePlateResultVisual(mr));
        }
    }
}
