/*
 * Immutable flexible-building gust input holding the natural frequency n1 and the damping ratio
 * beta, paired with a mutable Builder for editing and binary persistence. ToBuilder copies both
 * values into a new Builder, and Builder.ToImmutable makes a fresh instance from the Builder's
 * current values, so edits never change an existing instance. Equality compares both values with
 * DoubleUtility.Equals.
 */
using System;
using System.ComponentModel;
using System.IO;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data.Load.Building_Codes.ASCE7;

namespace IXRARIX.Data.Load.ASCE7.Wind
{
  public class GustFlexible : BaseGust, IASCE7Data
  {
    /// <summary>
    /// Built once by the static constructor with n1 = 0.9 and beta = 0.02. This passes IsValid,
    /// because 0.9 is below 1.0 and 0.02 lies in (0, 1].
    /// </summary>
    private static readonly GustFlexible mDefault;
    private readonly double mNaturalFrequency;
    private readonly double mDampingRatio;

    // Properties
    public static GustFlexible Default
    {
      get
      {
        return GustFlexible.mDefault;
      }
    }
    public double n1
    {
      get
      {
        return this.mNaturalFrequency;
      }
    }
    public double beta
    {
      get
      {
        return this.mDampingRatio;
      }
    }

    // Constructors
    public GustFlexible(double naturalFrequency, double dampingRatio)
    {
      this.mNaturalFrequency = naturalFrequency;
      this.mDampingRatio = dampingRatio;
    }

    static GustFlexible()
    {
      GustFlexible.mDefault = new GustFlexible(0.9, 0.02);
    }

    // Methods
    public GustFlexible.Builder ToBuilder()
    {
      return new GustFlexible.Builder(this);
    }
    UIObject IASCE7Data.ToBuilder()
    {
      return this.ToBuilder();
    }
    /// <summary>
    /// Rules are checked in order and the first failure is returned. n1 is tested only against the
    /// 1.0 Hz bound, and beta must lie in (0, 1], so beta = 1.0 passes while beta = 0.0 fails as
    /// not positive.
    /// </summary>
    public override string IsValid()
    {
      if (this.n1 >= 1.0)
      {
        return "Flexible buildings should have a natural frequency less than 1.0 Hz.";
      }
      if (this.beta <= 0.0)
      {
        return "The damping ratio must be positive.";
      }
      if (this.beta > 1.0)
      {
        return "The damping ratio should not exceed 1.0";
      }
      return null;
    }
    public override bool Equals(object obj)
    {
      return this.Equals(obj as GustFlexible);
    }
    /// <summary>
    /// Every instance hashes to 1, which stays consistent with Equals for whatever
    /// DoubleUtility.Equals treats as equal.
    /// </summary>
    public override int GetHashCode()
    {
      return 1;
    }
    public bool Equals(GustFlexible other)
    {
      return (object) other != null && DoubleUtility.Equals(this.n1, other.n1) && DoubleUtility.Equals(this.beta, other.beta);
    }

    /// <summary>
    /// The casts to object make these comparisons by reference, so the operator does not call
    /// itself. Two nulls or the same instance are equal, and a single null is not.
    /// </summary>
    public static bool operator ==(GustFlexible a, GustFlexible b)
    {
      if ((object) a == (object) b)
        return true;
      if ((object) a == null || (object) b == null)
        return false;
      return a.Equals(b);
    }

    public static bool operator !=(GustFlexible a, GustFlexible b)
    {
      return !(a == b);
    }

    // Nested Types
    [DisplayName("Gust Factor - Flexible Building")]
    public class Builder : UIObject, IReadWrite
    {
      private double mN1;
      private double mBeta;

      // Constants
      public const string CAT = "Gust Factor - Flexible Building";


      // Properties
      [DisplayName("Fundamental natural frequency, η1 (Hz)")]
      [Description("The fundamental natural frequency of the building in the wind direction under consideration.")]
      [Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
      public double N1
      {
        get
        {
          return this.mN1;
        }
        set
        {
          this.mN1 = value;
        }
      }
      [DisplayName("Damping ratio, β")]
      [Units(ETUnit.UNITLESS_UNIT, ETUnitRange.SPECIFIED_RANGE, 0.0, 1.0)]
      [Description("The damping ratio, percent critical for the building in the wind direction under consideration.\r\n(e.g. for 2% damping, enter 0.02)")]
      public double Beta
      {
        get
        {
          return this.mBeta;
        }
        set
        {
          this.mBeta = value;
        }
      }

      // Constructors
      public Builder(GustFlexible data)
      {
        this.N1 = data.n1;
        this.Beta = data.beta;
      }

      // Methods
      public override string Category(string propertyName)
      {
        return "Gust Factor - Flexible Building";
      }
      /// <summary>
      /// Performs no validation; call IsValid on the result.
      /// </summary>
      public GustFlexible ToImmutable()
      {
        return new GustFlexible(this.N1, this.Beta);
      }
      /// <summary>
      /// Record layout: the int marker 20210216, then N1 and Beta as doubles, then the marker
      /// again.
      /// </summary>
      public void Write(BinaryWriter stream)
      {
        stream.Write(20210216);
        stream.Write(this.N1);
        stream.Write(this.Beta);
        stream.Write(20210216);
      }
      public void Read(BinaryReader stream)
      {
        // Read mirrors Write. CheckVersion handles the leading marker, N1 then Beta follow, and
        // the value CheckVersion returns goes to DoubleCheckVersion with the trailing marker.
        // Reordering fields in one method without the other misreads the stream.
        int num = ReadFile.CheckVersion(stream, "Builder", 20210216);
        this.N1 = stream.ReadDouble();
        this.Beta = stream.ReadDouble();
        ReadFile.DoubleCheckVersion(stream, num);
      }
    }
  }
}
