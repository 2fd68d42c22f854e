/*
 * Shows a SizeConstraint in an attribute-driven property editor, with a yes/no toggle plus minimum
 * and maximum values for each of depth and width. Every setter replaces Wrapped with the value
 * returned by the matching With... method, so callers read Wrapped back to get the edited
 * constraint. Visible hides the min/max rows while their toggle is off, and Category puts every
 * property under the one CAT heading.
 */
using System.ComponentModel;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;

namespace IXRARIX.Design.Members
{
    // A UI class for size constraints.
    public class UISizeConstraint : IXRARIX.Data.UIObject
    {
        #region Background
        // Fields...
        SizeConstraint mWrapped;
        
        // Data handler category...
        public const string CAT = "Size Constraints";
        #endregion
        
        /// <summary>
        /// Hidden from the editor; this is where the edited constraint is read back out.
        /// </summary>
        [Browsable(false)]
        public SizeConstraint Wrapped
        {
            get{ return mWrapped; }
            set{ mWrapped = value; }
        }
        
        public UISizeConstraint(SizeConstraint constraint)
        {
            Debugging.AssertObject(constraint, "constraint sent to UISizeConstraint");
            // Sets the property rather than the field, which keeps every assignment of the wrapped
            // constraint on one path.
            Wrapped = constraint;
        }
        
        #region Properties
        // UI stuff...
        [Description("Enables or disables the depth constraint values. Check to limit design searches to a specific depth range.")]
        [DisplayName("Limit Depth?")]
        [BooleanText("Yes", "No")]
        public bool LimitDepth
        {
            get {return Wrapped.HasDepthConstraint;}
            set 
            {
                // Toggling swaps in the constraint returned by the With... call instead of
                // changing a flag in place.
                Wrapped = value ? Wrapped.WithConstrainedDepth() : Wrapped.WithUnConstrainedDepth();
            }
        }
        
        [Description("Minimum depth. Shapes shallower than this are not considered in a design search.")]
        [DisplayName("  Min Depth")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double MinDepth
        {
            // GetValueOrDefault shows 0 when no minimum depth is set, rather than an empty value.
            get {return Wrapped.MinimumDepth.GetValueOrDefault();}
            // An edit goes through WithMinimumDepth, and its result replaces Wrapped.
            set {Wrapped = Wrapped.WithMinimumDepth(value);}
        }
        
        [Description("Maximum depth. Shapes deeper than this are not considered in a design search.")]
        [DisplayName("  Max Depth")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double MaxDepth
        {
            // Shows 0 when no maximum depth is set.
            get {return Wrapped.MaximumDepth.GetValueOrDefault();}
            set {Wrapped = Wrapped.WithMaximumDepth(value);}
        }
        
        [Description("Enables or disables the width constraint values. Check to limit design searches to a specific width range.")]
        [DisplayName("Limit Width?")]
        [BooleanText("Yes", "No")]
        public bool LimitWidth
        {
            get {return Wrapped.HasWidthConstraint;}
            set 
            {
                Wrapped = value ? Wrapped.WithConstrainedWidth() : Wrapped.WithUnConstrainedWidth();
            }
        }
        
        [Description("Minimum width. Shapes narrower than this are not considered in a design search.")]
        [DisplayName("  Min Width")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double MinWidth
        {
            // Shows 0 when no minimum width is set.
            get {return Wrapped.MinimumWidth.GetValueOrDefault();}
            set {Wrapped = Wrapped.WithMinimumWidth(value);}
        }
        
        [Description("Maximum width. Shapes wider than this are not considered in a design search.")]
        [DisplayName("  Max Width")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double MaxWidth
        {
            // Shows 0 when no maximum width is set.
            get {return Wrapped.MaximumWidth.GetValueOrDefault();}
            set {Wrapped = Wrapped.WithMaximumWidth(value);}
        }
        #endregion
        
        #region Data Handler
        /// <summary>
        /// Property names are matched as literal strings, so renaming a property means changing
        /// them here too. Example: with LimitDepth false, MinDepth and MaxDepth are hidden while
        /// the width rows follow LimitWidth.
        /// </summary>
        public override bool Visible(string propertyName, string categoryName)
        {
            if (propertyName == "MaxDepth" || propertyName == "MinDepth")
                return LimitDepth;
                
            else if (propertyName == "MaxWidth" || propertyName == "MinWidth")
                return LimitWidth;
                
            else
                return base.Visible(propertyName, categoryName);
        }
        
        /// <summary>
        /// Ignores the property name, so every property lands in the same category.
        /// </summary>
        public override string Category(string propertyName)
        {
            return CAT;
        }
        #endregion
    }
}
