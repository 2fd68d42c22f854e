/*
 * Exposes the project's coordinate system as a string drop-down property. mOptions maps each
 * supported system to its label. GetRawValue turns the project's current system into a label, and
 * SetValue maps a chosen label back, applies it to a copy of the criteria through the controller,
 * then runs the modified callback. Without an open project, reads give the Cartesian label and
 * writes are ignored.
 */
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;
using IXRARIX.Data;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Management;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXRARIX.VisualPlate.Inspectors.Model
{
    public class CoordinateProperty : IXRARIXPropertyInfo
    {
        /// <summary>
        /// Starts as a no-op in the constructor, so SetValue can call it without a null check.
        /// </summary>
        private Action mOnModified;

        public void SetModifiedDelegate(Action a)
        {
            Debugging.AssertObject(a, "action passed to CoordinateProperty");
            mOnModified = a;
        }

        #region IXRARIXPropertyInfo
        public bool IsDialogControl => false;
        public bool IsStringComboBox => true;
        public bool HasUnits => false;
        public double Parse(string var, out string error)
        {
            error = "Not a double";
            return 0;
        }

        public string UnitLabel => null;
        public Core.Utility.Reflection.IntValueRange IntRange => null;
        public Type PropertyType => typeof(string);
        public string ID => "CoordinateSystem";
        public bool IsSameProperty(IXRARIXPropertyInfo otherProp) => false;
        public string DisplayName => "System";
        public string Description => "Choose the coordinate system to use for your data.";
        public string Category => "Location";
        public bool IsPropertyReadOnly => false;
        public IReadOnlyDictionary<string, Enum> DropDownOptions => null;
        /// <summary>
        /// Static and shared by all instances; labels must stay distinct, since SetValue looks up a
        /// key by its label.
        /// </summary>
        private static IReadOnlyDictionary<Core.Interfaces.DefaultCoordinateSystem, string> mOptions = new Dictionary<Core.Interfaces.DefaultCoordinateSystem, string>()
        {
            { Core.Interfaces.DefaultCoordinateSystem.Cartesian, "Cartesian" },
            { Core.Interfaces.DefaultCoordinateSystem.PolarX, "Polar X" },
            { Core.Interfaces.DefaultCoordinateSystem.PolarY, "Polar Y" },
            { Core.Interfaces.DefaultCoordinateSystem.PolarZ, "Polar Z" },
            { Core.Interfaces.DefaultCoordinateSystem.Spherical, "Spherical" }
        };
        public IReadOnlyList<string> StringDropDownOptions => mOptions.Values.ToList();
        public bool IsVisible => true;

        public void ShowDialog()
        {
        }

        public string DisplayBoolean()
        {
            return null;
        }
        #endregion

        public CoordinateProperty()
        {
            mOnModified = () => { };
        }
        public object GetValue() => GetRawValue();

        public object GetRawValue()
        {
            if (VP.Controller.IsProjectOpen)
            {
                var coordSys = VP.Controller.Project.Criteria.CoordinateSystem;
                // The indexer throws KeyNotFoundException if the project's system is not one of
                // the five keys.
                return mOptions[coordSys];
            }
            else
                return mOptions[DefaultCoordinateSystem.Cartesian];
        }

        public void SetValue(object value)
        {
            if (VP.Controller.IsProjectOpen)
            {
                var controller = VP.Controller;
                var project = controller.Project;
                var original = project.Criteria;
                // The criteria are copied rather than edited in place, so the controller receives
                // both the old and the new object.
                var newCriteria = new Criteria(original);
                // Single throws if the value's text matches no label or more than one; for
                // example, "Polar Y" maps to PolarY. A null value throws on ToString.
                var coordSys = mOptions.Single(e => e.Value == value.ToString()).Key;
                newCriteria.CoordinateSystem = coordSys;
                controller.ModifyCriteria(original, newCriteria);
                mOnModified();
            }
        }
    }
}
