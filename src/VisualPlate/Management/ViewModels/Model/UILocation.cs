/*
 * Shows a 2D point's position as X and Y, or as R and Theta under a polar or spherical project
 * setting, without changing the point. Each setter compares the new value with the current one; if
 * they differ, it stores in Template a clone of the wrapped point with the change applied, and if
 * they are equal it leaves Template null. R and Theta are turned back into X and Y through the
 * cylindrical axis picked from the open project's coordinate system. Visible hides whichever set
 * of fields does not fit that system. The load point and point support views each hold one of
 * these and read its Template to build their own copies.
 */
namespace IXRARIX.VisualPlate.Management.ViewModels.Model
{
    using System.ComponentModel;

    using IXRARIX.Core.Interfaces;
    using IXRARIX.Core.Utility;
    using IXRARIX.Core.Units;
    using IXRARIX.Core.Utility.Reflection;
    using IXRARIX.Data;
    using IXRARIX.VisualPlate.Data.Structure;

    public class UILocation : IXRARIX.Data.UIObject
    {
        /// <summary>
        /// The point whose coordinates are shown; it is only read and cloned here, never assigned
        /// to.
        /// </summary>
        private IMutablePoint2D mWrappedNode;

        /// <summary>
        /// A clone holding the one pending coordinate edit, or null when there is none. It is
        /// cleared by Wrapped's setter and, from outside, through the Template setter.
        /// </summary>
        private IMutablePoint2D mTemplate;

        /// <summary>
        /// The lower-cased object name used inside description text, for example "load point" from
        /// "Load Point".
        /// </summary>
        private string mObjectName;

        /// <summary>
        /// The name as given, returned by Category for every property when it is not empty.
        /// </summary>
        private string mCategoryName;

        public UILocation(IMutablePoint2D node, string objectName)
        {
            Debugging.AssertObject(node, "Node sent to UILocation");
            mWrappedNode = node;
            mCategoryName = objectName;
            // objectName must not be null here, because ToLower is called on it.
            mObjectName = objectName.ToLower();
            
            mTemplate = null;
        }

        [ Browsable( false)]
        public IMutablePoint2D Wrapped
        {
            get
            {
                return mWrappedNode;
            }

            set
            {
                Debugging.AssertObject(value, "Value sent to UILocation.Wrapped");
                mWrappedNode = value;
                // Any pending edit was cloned from the old point, so it is dropped together with
                // it.
                mTemplate = null;
            }
        }

        [Browsable(false)]
        public IMutablePoint2D Template
        {
            get
            {
                return mTemplate;
            }

            set 
            {
                mTemplate = value;
            }
        }

        [Category("Location")]
        [DisplayName("X")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.ANY_VALUE)]
        public double X
        {
            get
            {
                return mWrappedNode.X;
            }

            set
            {
                // The template is cleared before the check, so setting X back to its current value
                // cancels any pending edit, including one made through Y, R or Theta.
                mTemplate = null;
                if (!DoubleUtility.Equals(value, X))
                {
                    mTemplate = mWrappedNode.Clone();
                    mTemplate.X = value;
                }
            }
        }

        [Category("Location")]
        [DisplayName("Y")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.ANY_VALUE)]
        public double Y
        {
            get
            {
                return mWrappedNode.Y;
            }

            set
            {
                // Each setter keeps at most one edit. Setting X to 5 and then Y to 3 leaves a
                // clone with the original X and Y = 3.
                mTemplate = null;
                if (!DoubleUtility.Equals(value, Y))
                {
                    mTemplate = mWrappedNode.Clone();
                    mTemplate.Y = value;
                }
            }
        }

        [Category("Location")]
        [DisplayName("R")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.ANY_VALUE)]
        public double R
        {
            get
            {
                // Every system other than Spherical, Cartesian included, uses the cylindrical
                // radius about CylindricalAxis.
                if (System != DefaultCoordinateSystem.Spherical)
                {
                    return mWrappedNode.CylindricalRadius(CylindricalAxis);
                }
                else
                {
                    return mWrappedNode.SphericalRho();
                }
            }

            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(value, R))
                {
                    mTemplate = mWrappedNode.Clone();
                    // The new point is built from the new radius and the current Theta read from
                    // the wrapped point, with the current axial coordinate as the third argument;
                    // only its X and Y are kept. The equality check above compares against R as
                    // displayed, which is rho in spherical mode.
                    IPoint3D result = CylindricalAxis.SetCylindrical(value, Theta, Axial);
                    mTemplate.X = result.X;
                    mTemplate.Y = result.Y;
                }
            }
        }

        [Category("Location")]
        [DisplayName("Theta")]
        [Units(ETUnit.ANGLE_UNIT, ETUnitRange.ANY_VALUE)]
        public double Theta
        {
            get
            {
                if (System != DefaultCoordinateSystem.Spherical)
                {
                    return mWrappedNode.CylindricalTheta(CylindricalAxis);
                }
                else
                {
                    return mWrappedNode.SphericalTheta();
                }
            }

            set
            {
                mTemplate = null;
                // In spherical mode Theta is compared against SphericalTheta, but the new point is
                // still built from cylindrical coordinates.
                if (!DoubleUtility.Equals(value, Theta))
                {
                    mTemplate = mWrappedNode.Clone();
                    // Uses R as it is displayed and the current axial coordinate, so only the
                    // angle changes.
                    IPoint3D result = CylindricalAxis.SetCylindrical(R, value, Axial);
                    mTemplate.X = result.X;
                    mTemplate.Y = result.Y;
                }
            }
        }

        /// <summary>
        /// With no project open this falls back to Cartesian, so X and Y are shown and R and Theta
        /// are hidden.
        /// </summary>
        private DefaultCoordinateSystem System
        {
            get
            {
                if (VP.Controller.IsProjectOpen)
                {
                    return VP.Controller.Project.Criteria.CoordinateSystem;
                }
                else
                {
                    return DefaultCoordinateSystem.Cartesian;
                }
            }
        }

        private Cartesian CylindricalAxis
        {
            get
            {
                // Cartesian, Spherical and any other unlisted value fall through to the X axis.
                switch (this.System)
                {
                    case DefaultCoordinateSystem.PolarX:
                        return Cartesian.X;
                    case DefaultCoordinateSystem.PolarY:
                        return Cartesian.Y;
                    case DefaultCoordinateSystem.PolarZ:
                        return Cartesian.Z;
                }
                return Cartesian.X;
            }
        }

        /// <summary>
        /// The wrapped point's coordinate along the cylindrical axis, which R and Theta keep; 0 for
        /// the Z axis, which the point does not hold.
        /// </summary>
        private double Axial
        {
            get { return CylindricalAxis == Cartesian.X ? mWrappedNode.X : (CylindricalAxis == Cartesian.Y ? mWrappedNode.Y : 0); }
        }

        /// <summary>
        /// Each case returns a fixed answer for the names it knows and breaks out to the base for
        /// any other name. For example, under PolarX the X, R and Theta fields are shown and Y is
        /// hidden, while under PolarZ and Spherical only R and Theta are shown.
        /// </summary>
        public override bool Visible(string propertyName, string categoryName)
        {
            switch (System)
            {
                case DefaultCoordinateSystem.Cartesian:
                    {
                        if (propertyName == "X" || propertyName == "Y")
                        {
                            return true;
                        }
                        if (propertyName == "R" || propertyName == "Theta")
                        {
                            return false;
                        }
                        break;
                    }
                case DefaultCoordinateSystem.PolarX:
                    {
                        if (propertyName == "X" || propertyName == "R" || propertyName == "Theta")
                        {
                            return true;
                        }
                        if (propertyName == "Y")
                        {
                            return false;
                        }
                        break;
                    }
                case DefaultCoordinateSystem.PolarY:
                    {
                        if (propertyName == "Y" || propertyName == "R" || propertyName == "Theta")
                        {
                            return true;
                        }
                        // Only this case names Phi; under every other system a request for Phi
                        // goes to the base.
                        if (propertyName == "X" || propertyName == "Phi")
                        {
                            return false;
                        }
                        break;
                    }
                case DefaultCoordinateSystem.PolarZ:
                    {
                        if (propertyName == "R" || propertyName == "Theta")
                        {
                            return true;
                        }
                        if (propertyName == "X" || propertyName == "Y")
                        {
                            return false;
                        }
                        break;
                    }
                case DefaultCoordinateSystem.Spherical:
                    {
                        if (propertyName == "R" || propertyName == "Theta")
                        {
                            return true;
                        }
                        if (propertyName == "X" || propertyName == "Y")
                        {
                            return false;
                        }
                        break;
                    }
            }
            return base.Visible(propertyName, categoryName);
        }

        public override string Category(string propertyName)
        {
            // A null or empty name falls back to the base category.
            if (mCategoryName != null && mCategoryName.Length > 0)
            {
                return mCategoryName;
            }
            return base.Category(propertyName);
        }

        public override string Description(string propertyName)
        {
            // With the object name "Point Support" this yields "The global X coordinate of the
            // point support."
            if (propertyName == "X")
            {
                return string.Format("The global X coordinate of the {0}.", mObjectName);
            }

            if (propertyName == "Y")
            {
                return string.Format("The global Y coordinate of the {0}.", mObjectName);
            }

            if (propertyName == "R")
            {
                return string.Format("The radial coordinate of the {0}.", mObjectName);
            }

            if (propertyName == "Theta")
            {
                return string.Format("The theta coordinate of the {0}.", mObjectName);
            }

            return base.Description(propertyName);
        }
    }
}
