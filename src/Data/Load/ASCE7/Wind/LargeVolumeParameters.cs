/*
 * Immutable inputs for the large volume factor Ri: a FactorInfo saying how Ri is obtained, an
 * optional area of openings Aog, and the internal volume Vi. A null Aog stands for taking Aog from
 * the Enclosure method. The Builder shows this as the AogFromEnclosure flag and converts between
 * the two forms in its constructor and in ToImmutable. The Builder also turns RiOption into a
 * FactorInfo, decides which fields are shown for each option, and saves its fields as a marked
 * binary record.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Properties;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;

namespace IXRARIX.Data.Load.ASCE7.Wind
{
  public class LargeVolumeParameters
  {
    private static readonly LargeVolumeParameters mDefault;
    private readonly FactorInfo mOption;
    private readonly double? mAog;
    private readonly double mVi;

    // Properties
    public static LargeVolumeParameters Default
    {
      get
      {
        return LargeVolumeParameters.mDefault;
      }
    }
    public FactorInfo Option
    {
      get
      {
        return this.mOption;
      }
    }
    public double? Aog
    {
      get
      {
        return this.mAog;
      }
    }
    public double Vi
    {
      get
      {
        return this.mVi;
      }
    }

    // Constructors
    public LargeVolumeParameters(FactorInfo option, double? aog, double vi)
    {
      this.mOption = option;
      this.mAog = aog;
      this.mVi = vi;
    }

    static LargeVolumeParameters()
    {
      // The default ignores Ri and has a null Aog, so a Builder made from it starts with
      // AogFromEnclosure set.
      LargeVolumeParameters.mDefault = new LargeVolumeParameters(FactorInfo.Ignore, null, 3.93984e+07);
    }

    // Methods
    public LargeVolumeParameters.Builder ToBuilder()
    {
      return new LargeVolumeParameters.Builder(this);
    }
    /// <summary>
    /// Checks run in order and the first failure is returned: first the option itself, then Vi &gt;
    /// 0, then Aog, which if present must be non-negative and smaller than Vi. A null Aog skips
    /// both Aog checks. For example, Vi = 100 with Aog = 100 fails with the volume message, while
    /// Aog = 99 passes.
    /// </summary>
    public string IsValid()
    {
      string result;
      if ((result = this.Option.IsValid("Ri")) == null)
      {
        if (this.Vi <= 0.0)
        {
          result = "Vi must be positive";
        }
        else
        {
          double? aog = this.Aog;
          if (!aog.HasValue)
          {
            result = null;
          }
          else
          {
            if (aog.GetValueOrDefault() < 0.0)
            {
              result = "Aog cannot be negative";
            }
            else
            {
              result = this.Vi <= aog.GetValueOrDefault() ? "Volume must be greater than area of openings." : (string)null;
            }
          }
        }
      }
      return result;
    }
    public override bool Equals(object obj)
    {
      return this.Equals(obj as LargeVolumeParameters);
    }
    public override int GetHashCode()
    {
      return 1;
    }
    public bool Equals(LargeVolumeParameters other)
    {
      // Option is compared with FactorInfo's == operator, and the nullable Aog and Vi go through
      // DoubleUtility.Equals.
      if ((object) other != null)
      {
        if (this.Option == other.Option)
        {
          if (DoubleUtility.Equals(this.Aog, other.Aog) && DoubleUtility.Equals(this.Vi, other.Vi))
          {
            return true;
          }
        }
      }
      return false;
    }

    public static bool operator ==(LargeVolumeParameters a, LargeVolumeParameters b)
    {
      if ((object) a == (object) b)
        return true;
      if ((object) a == null || (object) b == null)
        return false;
      return a.Equals(b);
    }

    public static bool operator !=(LargeVolumeParameters a, LargeVolumeParameters b)
    {
      return !(a == b);
    }

    // Nested Types
    [DisplayName("Large Volume Information")]
    public class Builder : UIObject, IReadWrite
    {
      private UseOption mRiOption;
      private double mRiValue;
      private bool mAogFromEnclosure;
      private double mAog;
      private double mVi;
      /// <summary>
      /// Built lazily on first use from Utilities.UseOptions, naming each option with
      /// Utilities.Name. EnumConverter hands it out for RiOption.
      /// </summary>
      private static readonly Lazy<IReadOnlyDictionary<string, Enum>> mUseOptionMap;


      // Properties
      [Description("Select how to use the large volume factor, Ri.\r\nWhen set to 'Ignore', Ri = 1.0")]
      [DisplayName("Large Volume Factor, Ri")]
      public UseOption RiOption
      {
        get
        {
          return this.mRiOption;
        }
        set
        {
          this.mRiOption = value;
        }
      }
      [DisplayName("Ri Override")]
      [Description("The value to use for the large volume factor, Ri")]
      [Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
      public double RiValue
      {
        get
        {
          return this.mRiValue;
        }
        set
        {
          this.mRiValue = value;
        }
      }
      [BooleanText("Yes", "No")]
      [DisplayName("Aog from Enclosure?")]
      [Description("Should the value of Aog from the Enclosure method be used to calculate the Large Volume Factor?")]
      public bool AogFromEnclosure
      {
        get
        {
          return this.mAogFromEnclosure;
        }
        set
        {
          this.mAogFromEnclosure = value;
        }
      }
      [Units(ETUnit.AREA_LARGE_UNIT, ETUnitRange.NOT_NEGATIVE_VALUE)]
      [DisplayName("Aog Override")]
      [Description("The total area of openings in the building envelope.")]
      public double Aog
      {
        get
        {
          return this.mAog;
        }
        set
        {
          this.mAog = value;
        }
      }
      [Units(ETUnit.VOLUME_UNIT, ETUnitRange.POSITIVE_VALUE)]
      [DisplayName("Vi")]
      [Description("The unpartitioned internal volume.")]
      public double Vi
      {
        get
        {
          return this.mVi;
        }
        set
        {
          this.mVi = value;
        }
      }

      // Constructors
      public Builder(LargeVolumeParameters data)
      {
        // Fills the editable fields when the data lacks them. RiValue becomes 1.0 when the option
        // holds no value, and a null Aog sets AogFromEnclosure and puts 144.0 in Aog. Round trip:
        // a null Aog gives AogFromEnclosure = true, and ToImmutable then returns null again,
        // discarding the 144.0.
        this.RiOption = data.Option.UseOption;
        double? nullable = data.Option.Value;
        this.RiValue = nullable ?? 1.0;
        nullable = data.Aog;
        this.AogFromEnclosure = !nullable.HasValue;
        nullable = data.Aog;
        this.Aog = nullable ?? 144.0;
        this.Vi = data.Vi;
      }

      // Methods
      public override string Category(string propertyName)
      {
        return ReflectionUtility.DisplayName(this.GetType());
      }
      public override IReadOnlyDictionary<string, Enum> EnumConverter(string propertyName)
      {
        if (propertyName == "RiOption")
        {
          return LargeVolumeParameters.Builder.mUseOptionMap.Value;
        }
        return base.EnumConverter(propertyName);
      }
      /// <summary>
      /// RiValue is shown only for Override. AogFromEnclosure and Vi are shown only for Calculate,
      /// and Aog only for Calculate when it is not taken from the enclosure.
      /// </summary>
      public override bool Visible(string propertyName, string categoryName)
      {
        if (propertyName == "RiValue")
        {
          return this.RiOption == UseOption.Override;
        }
        if (propertyName == "Aog")
        {
          if (this.RiOption == UseOption.Calculate)
          {
            return !this.AogFromEnclosure;
          }
          return false;
        }
        if (propertyName == "AogFromEnclosure" || propertyName == "Vi")
        {
          return this.RiOption == UseOption.Calculate;
        }
        return base.Visible(propertyName, categoryName);
      }
      /// <summary>
      /// Override carries RiValue into the FactorInfo. A RiOption outside the three listed members,
      /// such as one read from a stream, throws ArgumentOutOfRangeException.
      /// </summary>
      private FactorInfo RiFactor()
      {
        switch (this.RiOption)
        {
          case UseOption.Ignore:
            return FactorInfo.Ignore;
          case UseOption.Calculate:
            return FactorInfo.Calculate;
          case UseOption.Override:
            return FactorInfo.Override(this.RiValue);
          default:
            throw new ArgumentOutOfRangeException("RiOption", this.RiOption, Resources.AddedANewEnumValue);
        }
      }
      /// <summary>
      /// Aog and Vi are carried even when hidden, except that AogFromEnclosure replaces the typed
      /// Aog with null. Nothing here is validated.
      /// </summary>
      public LargeVolumeParameters ToImmutable()
      {
        FactorInfo option = this.RiFactor();
        double? nullable;
        if (this.AogFromEnclosure)
        {
          nullable = new double?();
        }
        else
        {
          nullable = new double?(this.Aog);
        }
        return new LargeVolumeParameters(option, nullable, this.Vi);
      }

      static Builder()
      {
        LargeVolumeParameters.Builder.mUseOptionMap = UIObject.MakeLazyMap(Utilities.UseOptions, (UseOption i) => Utilities.Name(i));
      }
      /// <summary>
      /// Record layout: marker 20210216, RiOption as an int, RiValue, AogFromEnclosure, Aog, Vi,
      /// then the marker. Every field is written whatever the option, so hidden values survive a
      /// save.
      /// </summary>
      public void Write(BinaryWriter stream)
      {
        stream.Write(20210216);
        stream.Write((int) this.RiOption);
        stream.Write(this.RiValue);
        stream.Write(this.AogFromEnclosure);
        stream.Write(this.Aog);
        stream.Write(this.Vi);
        stream.Write(20210216);
      }
      public void Read(BinaryReader stream)
      {
        int num = ReadFile.CheckVersion(stream, "Builder", 20210216);
        // The int is cast without a range check, so an unknown value is kept as is and only fails
        // later in RiFactor.
        this.RiOption = (UseOption) stream.ReadInt32();
        this.RiValue = stream.ReadDouble();
        this.AogFromEnclosure = stream.ReadBoolean();
        this.Aog = stream.ReadDouble();
        this.Vi = stream.ReadDouble();
        ReadFile.DoubleCheckVersion(stream, num);
      }
    }
  }
}
