/*
 * Exposes an immutable AluminumMaterialOverrides to a property grid through a pair of properties
 * for each of the eight strengths: a Yes/No toggle, and a value row. Every setter replaces AMO
 * with a new instance built by the matching With method rather than changing it in place, so
 * callers must read AMO again after edits to get the result. Visible shows a value row only while
 * its toggle is on, and Category puts every row under one heading. AMO must be non-null before any
 * property is read, because every getter dereferences it.
 */
using System;
using System.ComponentModel;
using IXRARIX.Core;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data;

namespace IXRARIX.Design.Members.Aluminum
{
  /// <summary>
  /// Represents the UI aluminum material overrides.
  /// </summary>   
  public class UIAluminumMaterialOverrides : UIObject
  {
    /// <summary>
    /// Gets the aluminum material overrides this is currently wrapping.
    /// </summary>
    [Browsable(false)]
    public AluminumMaterialOverrides AMO { get; private set; }

    /// <summary>
    /// Constructor.
    /// </summary>
    public UIAluminumMaterialOverrides(AluminumMaterialOverrides amo)
    {
      Contract.Invariant();

      // Construction and later resets go through the same assignment, so a wrapper can be pointed
      // at another overrides object without rebuilding it.
      this.ResetTemplate(amo);
    }

    /// <summary>
    /// Resets the template with a new amo.
    /// </summary>
    internal void ResetTemplate(AluminumMaterialOverrides amo)
    {
      // Nothing else is cached, so every getter and Visible reflect the new object at once.
      this.AMO = amo;
    }

    #region Override Ftu

    [DisplayName("Override Ftu?")]
    [Description("This option allows you to override the Ultimate Tensile Stress (Ftu) of the member.")]
    [BooleanText("Yes", "No")]
    public bool OverrideFtu
    {
      get
      {
        return this.AMO.Ftu != null;
      }
      set
      {
        // The toggle compares against the current state, so setting it to its existing value keeps
        // the stored number. For example, with Ftu at 65.0, setting OverrideFtu to true again
        // leaves 65.0 rather than reseeding 59.0.
        if (this.OverrideFtu != value)
        {
          // Turning the override on seeds Ftu with 59.0. Turning it off stores null, which removes
          // this value from what GetDesignMaterial applies.
          this.AMO = this.AMO.WithFtu(value ? 59.0 : (double?)null);
        }
      }
    }

    [DisplayName("  Ftu")]
    [Description("Ultimate Tensile Stress (Ftu) of the material.")]
    [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
    public double Ftu
    {
      get
      {
        // With no override, 1.0 is shown as a placeholder. Visible hides this row in that case.
        return this.AMO.Ftu ?? 1.0;
      }
      set
      {
        // Any accepted value is stored as an override, so this setter also turns the override on.
        // For example, with Ftu null the getter returns 1.0: setting 1.0 compares equal and does
        // nothing, while setting 2.0 stores 2.0 and makes OverrideFtu true.
        if (!DoubleUtility.Equals(this.Ftu, value))
        {
          this.AMO = this.AMO.WithFtu(value);
        }
      }
    }
    #endregion

    #region Override Fty

    [DisplayName("Override Fty?")]
    [Description("This option allows you to override the Tensile Yield Stress (Fty) of the member.")]
    [BooleanText("Yes", "No")]
    public bool OverrideFty
    {
      get
      {
        return this.AMO.Fty != null;
      }
      set
      {
        if (this.OverrideFty != value)
        {
          // Turning this override on seeds 1.0, not the 59.0 used for Ftu.
          this.AMO = this.AMO.WithFty(value ? 1.0 : (double?)null);
        }
      }
    }

    [DisplayName("  Fty")]
    [Description("Tensile Yield Stress (Fty) of the material.")]
    [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
    public double Fty
    {
      get
      {
        // Same placeholder pattern as Ftu: 1.0 is shown while no override exists.
        return this.AMO.Fty ?? 1.0;
      }
      set
      {
        if (!DoubleUtility.Equals(this.Fty, value))
        {
          // As with Ftu, assigning a value that differs from the placeholder creates the override
          // even if the toggle was off.
          this.AMO = this.AMO.WithFty(value);
        }
      }
    }
    #endregion

    #region Override Fcy

    [DisplayName("Override Fcy?")]
    [Description("This option allows you to override the Compression Yield Stress (Fcy) of the member.")]
    [BooleanText("Yes", "No")]
    public bool OverrideFcy
    {
      get
      {
        return this.AMO.Fcy != null;
      }
      set
      {
        if (this.OverrideFcy != value)
        {
          this.AMO = this.AMO.WithFcy(value ? 1.0 : (double?)null);
        }
      }
    }

    [DisplayName("  Fcy")]
    [Description("Compression Yield Stress (Fcy) of the material.")]
    [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
    public double Fcy
    {
      get
      {
        return this.AMO.Fcy ?? 1.0;
      }
      set
      {
        if (!DoubleUtility.Equals(this.Fcy, value))
        {
          this.AMO = this.AMO.WithFcy(value);
        }
      }
    }
    #endregion

    #region Override Fsu

    [DisplayName("Override Fsu?")]
    [Description("This option allows you to override the Ultimate Shear Stress (Fsu) of the member.")]
    [BooleanText("Yes", "No")]
    public bool OverrideFsu
    {
      get
      {
        return this.AMO.Fsu != null;
      }
      set
      {
        if (this.OverrideFsu != value)
        {
          this.AMO = this.AMO.WithFsu(value ? 1.0 : (double?)null);
        }
      }
    }

    [DisplayName("  Fsu")]
    [Description("Ultimate Shear Stress (Fsu) of the material.")]
    [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
    public double Fsu
    {
      get
      {
        return this.AMO.Fsu ?? 1.0;
      }
      set
      {
        if (!DoubleUtility.Equals(this.Fsu, value))
        {
          this.AMO = this.AMO.WithFsu(value);
        }
      }
    }
    #endregion

    #region Override Ftuw

    [DisplayName("Override Ftuw?")]
    [Description("This option allows you to override the heat-affected Ultimate Tensile Stress (Ftuw) of the member.")]
    [BooleanText("Yes", "No")]
    public bool OverrideFtuw
    {
      get
      {
        return this.AMO.FtuWeld != null;
      }
      set
      {
        if (this.OverrideFtuw != value)
        {
          // Turning the heat-affected tensile override on seeds 24.0. The other three weld toggles
          // seed 1.0.
          this.AMO = this.AMO.WithFtuWeld(value ? 24.0 : (double?)null);
        }
      }
    }

    [DisplayName("  Ftuw")]
    [Description("Heat-affected Ultimate Tensile Stress (Ftuw) of the material.")]
    [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
    public double Ftuw
    {
      get
      {
        return this.AMO.FtuWeld ?? 1.0;
      }
      set
      {
        if (!DoubleUtility.Equals(this.Ftuw, value))
        {
          // Writes to FtuWeld, which GetDesignMaterial copies to the builder's Ftuw.
          this.AMO = this.AMO.WithFtuWeld(value);
        }
      }
    }
    #endregion

    #region Override Ftyw

    [DisplayName("Override Ftyw?")]
    [Description("This option allows you to override the heat-affected Tensile Yield Stress (Ftyw) of the member.")]
    [BooleanText("Yes", "No")]
    public bool OverrideFtyw
    {
      get
      {
        return this.AMO.FtyWeld != null;
      }
      set
      {
        if (this.OverrideFtyw != value)
        {
          this.AMO = this.AMO.WithFtyWeld(value ? 1.0 : (double?)null);
        }
      }
    }

    [DisplayName("  Ftyw")]
    [Description("Heat-affected Tensile Yield Stress (Ftyw) of the material.")]
    [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
    public double Ftyw
    {
      get
      {
        return this.AMO.FtyWeld ?? 1.0;
      }
      set
      {
        if (!DoubleUtility.Equals(this.Ftyw, value))
        {
          this.AMO = this.AMO.WithFtyWeld(value);
        }
      }
    }
    #endregion

    #region Override Fcyw

    [DisplayName("Override Fcyw?")]
    [Description("This option allows you to override the heat-affected Compression Yield Stress (Fcyw) of the member.")]
    [BooleanText("Yes", "No")]
    public bool OverrideFcyw
    {
      get
      {
        return this.AMO.FcyWeld != null;
      }
      set
      {
        if (this.OverrideFcyw != value)
        {
          this.AMO = this.AMO.WithFcyWeld(value ? 1.0 : (double?)null);
        }
      }
    }

    [DisplayName("  Fcyw")]
    [Description("Heat-affected Compression Yield Stress (Fcyw) of the material.")]
    [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
    public double Fcyw
    {
      get
      {
        return this.AMO.FcyWeld ?? 1.0;
      }
      set
      {
        if (!DoubleUtility.Equals(this.Fcyw, value))
        {
          this.AMO = this.AMO.WithFcyWeld(value);
        }
      }
    }
    #endregion

    #region Override Fsuw

    [DisplayName("Override Fsuw?")]
    [Description("This option allows you to override the heat-affected Ultimate Shear Stress (Fsuw) of the member.")]
    [BooleanText("Yes", "No")]
    public bool OverrideFsuw
    {
      get
      {
        return this.AMO.FsuWeld != null;
      }
      set
      {
        if (this.OverrideFsuw != value)
        {
          // Turning the toggle off stores null. If all eight values are null, HasOverrides is
          // false, and GetDesignMaterial returns the material unchanged.
          this.AMO = this.AMO.WithFsuWeld(value ? 1.0 : (double?)null);
        }
      }
    }

    [DisplayName("  Fsuw")]
    [Description("Heat-affected Ultimate Shear Stress (Fsuw) of the material.")]
    [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
    public double Fsuw
    {
      get
      {
        return this.AMO.FsuWeld ?? 1.0;
      }
      set
      {
        if (!DoubleUtility.Equals(this.Fsuw, value))
        {
          // Setting a value equal to the current one skips the With call, so no new overrides
          // object is created.
          this.AMO = this.AMO.WithFsuWeld(value);
        }
      }
    }
    #endregion

    #region Standard Overrides

    /// <summary>
    /// The property name is ignored, so every row lands in the same "Overrides" category.
    /// </summary>
    public override string Category(string propertyName)
    {
      return "Overrides";
    }

    public override bool Visible(string propertyName, string categoryName)
    {
      // Each value row's visibility follows the same null test as its toggle getter. Names are
      // matched with nameof, so renaming a property keeps the match.
      if (propertyName == nameof(Ftu))
      {
        return this.AMO.Ftu != null;
      }

      if (propertyName == nameof(Fty))
      {
        return this.AMO.Fty != null;
      }

      if (propertyName == nameof(Fcy))
      {
        return this.AMO.Fcy != null;
      }

      if (propertyName == nameof(Fsu))
      {
        return this.AMO.Fsu != null;
      }

      if (propertyName == nameof(Ftuw))
      {
        return this.AMO.FtuWeld != null;
      }

      if (propertyName == nameof(Ftyw))
      {
        return this.AMO.FtyWeld != null;
      }

      if (propertyName == nameof(Fcyw))
      {
        return this.AMO.FcyWeld != null;
      }

      if (propertyName == nameof(Fsuw))
      {
        return this.AMO.FsuWeld != null;
      }

      // Toggle rows and any other name fall through to the base class's rule.
      return base.Visible(propertyName, categoryName);
    }
    #endregion
  }
}
