using System;
using System.Collections.Generic;
using IXRARIX.Core.Utility;
using Reflection = IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data;
using System.ComponentModel;
using IXRARIX.Design.Members.Concrete;
using IXRARIX.Core.Interfaces;
using System.Windows;
using IXRARIX.Core.Units;

namespace IXRARIX.Design.Plates.Concrete
{
    /// <summary>
    /// This class encapsulates the parameters of Reinforcement gotten from the UI
    /// </summary>
    public class UISlabOptimizationParams : UIObject
    {
		/// <summary>
		/// Wrapped
		/// </summary>
		[Browsable(false)]
		public SlabOptimizationSettings Wrapped { get { return mWrapped; } }

		/// <summary>
		/// Initializes a new instance of the <see cref="UISlabOptimizationParams" /> class.
		/// </summary>
        public UISlabOptimizationParams(SlabOptimizationSettings parameters, bool oneBarLayer)
        {
            // The settings object is replaced on every edit, not mutated, so callers must read
            // Wrapped after editing to get the result.
            mWrapped = parameters;
            mOneBarLayer = oneBarLayer;
        }

		#region Reinforcement Parameters

		/// <summary>
		/// Whether or not to optimize the Top X Direction
		/// </summary>
		[Category("Optimize Bar Direction"), DisplayName("Top x-bars"),
		 Reflection.BooleanText("Optimize", "Keep As-Is"),
		 Description("Search available bars configurations for optimum size and spacing?  Select \"Keep As-Is\" if you would like to keep the current bar layout.")]
		public bool OptimizeTopX
		{
			get { return mWrapped.OptimizeTopX; }
			set
			{
				// PropertyChanged is raised only when the value actually changes, which stops
				// redundant UI refreshes.
				if (OptimizeTopX != value)
				{
					mWrapped = mWrapped.WithOptimizeTopX(value);
					OnPropertyChanged(nameof(OptimizeTopX));
				}
			}
		}
		/// <summary>
		/// Whether or not to optimize the Top Y direction
		/// </summary>
		[Category("Optimize Bar Direction"), DisplayName("Top y-bars"),
		 Reflection.BooleanText("Optimize", "Keep As-Is"),
		 Description("Search available bars configurations for optimum size and spacing?  Select \"Keep As-Is\" if you would like to keep the current bar layout.")]
		public bool OptimizeTopY
		{
			get { return mWrapped.OptimizeTopY; }
			set
			{
				if (OptimizeTopY != value)
				{
					mWrapped = mWrapped.WithOptimizeTopY(value);
					OnPropertyChanged(nameof(OptimizeTopY));
				}
			}
		}
		/// <summary>
		/// Whether or not to optimize the bottom X direction
		/// </summary>
		[Category("Optimize Bar Direction"), DisplayName("Bottom x-bars"),
		 Reflection.BooleanText("Optimize", "Keep As-Is"),
		 Description("Search available bars configurations for optimum size and spacing?  Select \"Keep As-Is\" if you would like to keep the current bar layout.")]
		public bool OptimizeBottomX
		{
			get { return mWrapped.OptimizeBottomX; }
			set
			{
				if (OptimizeBottomX != value)
				{
					mWrapped = mWrapped.WithOptimizeBottomX(value);
					OnPropertyChanged(nameof(OptimizeBottomX));
				}
			}
		}
		/// <summary>
		/// Whether or not to optimize the bottom Y direction
		/// </summary>
		[Category("Optimize Bar Direction"), DisplayName("Bottom y-bars"),
		 Reflection.BooleanText("Optimize", "Keep As-Is"),
		 Description("Search available bars configurations for optimum size and spacing?  Select \"Keep As-Is\" if you would like to keep the current bar layout.")]
		public bool OptimizeBottomY
		{
			get { return mWrapped.OptimizeBottomY; }
			set
			{
				if (OptimizeBottomY != value)
				{
					mWrapped = mWrapped.WithOptimizeBottomY(value);
					OnPropertyChanged(nameof(OptimizeBottomY));
				}
			}
		}
		/// <summary>
		/// Whether or not to optimize the X single direction
		/// </summary>
		[Category("Optimize Bar Direction"), DisplayName("x-bars"),
		 Reflection.BooleanText("Optimize", "Keep As-Is"),
		 Description("Search available bars configurations for optimum size and spacing?  Select \"Keep As-Is\" if you would like to keep the current bar layout.")]
		public bool OptimizeSingleX
		{
			get { return mWrapped.OptimizeSingleX; }
			set
			{
				if (OptimizeSingleX != value)
				{
					mWrapped = mWrapped.WithOptimizeSingleX(value);
					OnPropertyChanged(nameof(OptimizeSingleX));
				}
			}
		}
		/// <summary>
		/// Whether or not to optimize the Single Y Direction
		/// </summary>
		[Category("Optimize Bar Direction"), DisplayName("y-bars"),
		 Reflection.BooleanText("Optimize", "Keep As-Is"),
		 Description("Search available bars configurations for optimum size and spacing?  Select \"Keep As-Is\" if you would like to keep the current bar layout.")]
		public bool OptimizeSingleY
		{
			get { return mWrapped.OptimizeSingleY; }
			set
			{
				if (OptimizeSingleY != value)
				{
					mWrapped = mWrapped.WithOptimizeSingleY(value);
					OnPropertyChanged(nameof(OptimizeSingleY));
				}
			}
		}
		/// <summary>
		/// Gets the maximum bar for optimization
		/// </summary>
		[Category("Reinforcement Range"), DisplayName("Max"),
		Description("Max bar size to use for the optimization of the reinforcement during design checks.")]
		public RebarSize MaxDesignBarSize
		{
			get
			{
				return mWrapped.MaxBarSize;
			}
			set
			{
				if (MaxDesignBarSize != value)
				{
					// No change notification is raised for this property or the spacing properties
					// below; only the optimize flags notify.
					mWrapped = mWrapped.WithMaxBarSize(value);
				}
			}
		}
		/// <summary>
		/// Gets the minimum bar for optimization
		/// </summary>
		[Category("Reinforcement Range"), DisplayName("Min"),
		 Description("Min bar size to use for the optimization of the reinforcement during design checks.")]
		public RebarSize MinDesignBarSize
		{
			get { return mWrapped.MinBarSize; }
			set
			{
				if (MinDesignBarSize != value)
				{
					mWrapped = mWrapped.WithMinBarSize(value);
				}
			}
		}
		/// <summary>
		/// Gets the maximum bar spacing for optimization
		/// </summary>
		[Category("Bar Spacing Limits"), DisplayName("Max"),
		Reflection.Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE),
		Description("Max bar spacing to use for the optimization of the reinforcement during design checks.")]
		public double MaxDesignBarSpacing
		{
			get
			{
				return mWrapped.MaxBarSpacing;
			}
			set
			{
				// The tolerant compare stops a round-tripped unit value from counting as an edit.
				if (!DoubleUtility.Equals(MaxDesignBarSpacing, value))
				{
					mWrapped = mWrapped.WithMaxBarSpacing(value);
				}
			}
		}
		/// <summary>
		/// Gets the minimum bar spacing for optimization
		/// </summary>
		[Category("Bar Spacing Limits"), DisplayName("Min"),
		Reflection.Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE),
		Description("Min bar spacing to use for the optimization of the reinforcement during design checks.")]
		public double MinDesignBarSpacing
		{
			get
			{
				return mWrapped.MinBarSpacing;
			}
			set
			{
				if (!DoubleUtility.Equals(MinDesignBarSpacing, value))
				{
					mWrapped = mWrapped.WithMinBarSpacing(value);
				}
			}
		}
		/// <summary>
		/// Gets the spacing increment for optimization
		/// </summary>
		[Category("Bar Spacing Limits"), DisplayName("Increment"),
		Reflection.Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE),
		Description("Value to increment the spacing by in the optimization of the reinforcement during design checks.")]
		public double DesignSpacingIncrement
		{
			get
			{
				return mWrapped.SpacingIncrement;
			}
			set
			{
				if (!DoubleUtility.Equals(DesignSpacingIncrement, value))
				{
					mWrapped = mWrapped.WithSpacingIncrement(value);
				}
			}
		}

		#endregion

		/// <summary>
		/// Gets the visibility for a reflected property of this object.
		/// </summary>
		/// <param name="propertyName">The name of the reflected property.</param>
		/// <param name="categoryName"></param>
		public override bool Visible(string propertyName, string categoryName)
		{
			// Visibility depends only on the name: names containing "top" or "bottom" show for two
			// mats, and names containing "single" show for one mat. Renaming a property changes
			// where it appears.
			if (propertyName.ToLower().Contains("top") || propertyName.ToLower().Contains("bottom"))
				return !mOneBarLayer;
			else if (propertyName.ToLower().Contains("single"))
				return mOneBarLayer;

			return base.Visible(propertyName, categoryName);
		}
		/// <summary>
		/// Gets how the properties should be converted to string on the UI
		/// </summary>
		/// <param name="propertyName">The name of the reflected property.</param>
		public override IReadOnlyDictionary<string, Enum> EnumConverter(string propertyName)
		{
			// Any property with "size" in its name gets the bar size map that matches the bar
			// system of the wrapped settings.
			if (propertyName.ToLower().Contains("size"))
			{
				if (!mWrapped.UseMetricBars)
				{
					return Rebar.ImperialSizeMap;
				}
				else
				{
					return Rebar.MetricSizeMap;
				}
			}
			return base.EnumConverter(propertyName);
		}

		#region Fields
		private SlabOptimizationSettings mWrapped;
		private bool mOneBarLayer;
		#endregion
	}
}
