using System;
using System.IO;
using System.Xml.Linq;
using IXRARIX.Core;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data.Materials;
using IXRARIX.Data.Materials.Builders;

namespace IXRARIX.Design.Members.Aluminum
{
  /// <summary>
  /// Represents material overrides.
  /// </summary>
  public class AluminumMaterialOverrides
  {
    /// <summary>
    /// Gets the Ftu override.
    /// </summary>
    public double? Ftu { get { return this.ftu; } }

    /// <summary>
    /// Gets the Fty override.
    /// </summary>
    public double? Fty { get { return this.fty; } }

    /// <summary>
    /// Gets the Fcy override.
    /// </summary>
    public double? Fcy { get { return this.fcy; } }

    /// <summary>
    /// Gets the Fsu override.
    /// </summary>
    public double? Fsu { get { return this.fsu; } }

    /// <summary>
    /// Gets the FtuWeld override.
    /// </summary>
    public double? FtuWeld { get { return this.ftuWeld; } }

    /// <summary>
    /// Gets the FtyWeld override.
    /// </summary>
    public double? FtyWeld { get { return this.ftyWeld; } }

    /// <summary>
    /// Gets the FcyWeld override.
    /// </summary>
    public double? FcyWeld { get { return this.fcyWeld; } }

    /// <summary>
    /// Gets the FsuWeld override.
    /// </summary>
    public double? FsuWeld { get { return this.fsuWeld; } }

    /// <summary>
    /// The default values.
    /// </summary>
    public static AluminumMaterialOverrides Default { get { return Overrides; } }

    /// <summary>
    /// Constructor.
    /// </summary>
    AluminumMaterialOverrides(double? ftu, double? fty, double? fcy, double? fsu, double? ftuWeld, double? ftyWeld, double? fcyWeld, double? fsuWeld)
    {
      Contract.Invariant();

      this.ftu = ftu;
      this.fty = fty;
      this.fcy = fcy;
      this.fsu = fsu;
      this.ftuWeld = ftuWeld;
      this.ftyWeld = ftyWeld;
      this.fcyWeld = fcyWeld;
      this.fsuWeld = fsuWeld;
    }

    /// <summary>
    /// Determines if overrides exist.
    /// </summary>
    public bool HasOverrides
    {
      get
      {
        return Ftu != null
            || Fty != null
            || Fcy != null
            || Fsu != null
            || FtuWeld != null
            || FtyWeld != null
            || FcyWeld != null
            || FsuWeld != null;
      }
    }

    /// <summary>
    /// Converts a current <see cref="Material"/> into a new one with the override values, if applicable.
    /// </summary>
    public IXRARIX.Data.Materials.Aluminum GetDesignMaterial(Material current)
    {
      // The material must build to an AluminumBuilder; anything else is reported through the debug
      // assertion.
      AluminumBuilder builder = current.ToBuilder() as AluminumBuilder;
      Debugging.AssertObject(builder, "wrong material sent to aluminum parameters");
      // With no overrides, the material is rebuilt unchanged, so the caller still gets an Aluminum
      // back.
      if (!this.HasOverrides)
      {
        return builder.ToAluminum();
      }

      // Each strength is replaced only when its override is set, and every other value stays as
      // the material has it.
      if (this.Ftu != null)
      {
        builder.Ftu = this.Ftu.Value;
      }

      if (this.Fty != null)
      {
        builder.Fty = this.Fty.Value;
      }

      if (this.Fcy != null)
      {
        builder.Fcy = this.Fcy.Value;
      }

      if (this.Fsu != null)
      {
        builder.Fsu = this.Fsu.Value;
      }

      if (this.FtuWeld != null)
      {
        builder.Ftuw = this.FtuWeld.Value;
      }

      if (this.FtyWeld != null)
      {
        builder.Ftyw = this.FtyWeld.Value;
      }

      if (this.FcyWeld != null)
      {
        builder.Fcyw = this.FcyWeld.Value;
      }

      if (this.FsuWeld != null)
      {
        builder.Fsuw = this.FsuWeld.Value;
      }

      return builder.ToAluminum();
    }

    /// <summary>
    /// Determines if this object is valid.
    /// </summary>
    public string IsValid()
    {
      // A null value compares false here, so an override that is not set always passes. Base
      // strengths must be greater than zero.
      if (this.Ftu <= 0.0)
      {
        return "Ftu must be positive.";
      }

      if (this.Fty <= 0.0)
      {
        return "Fty must be positive.";
      }

      if (this.Fcy <= 0.0)
      {
        return "Fcy must be positive.";
      }

      if (this.Fsu <= 0.0)
      {
        return "Fsu must be positive.";
      }

      // Weld strengths may be zero but not negative, which is a looser rule than the base
      // strengths have.
      if (this.FtuWeld < 0.0)
      {
        return "Ftuw cannot be negative";
      }

      if (this.FtyWeld < 0.0)
      {
        return "Ftyw cannot be negative";
      }

      if (this.FcyWeld < 0.0)
      {
        return "Fcyw cannot be negative";
      }

      if (this.FsuWeld < 0.0)
      {
        return "Fsuw cannot be negative";
      }

      return null;
    }

    /// <summary>
    /// Returns a new object with the new Ftu value set.
    /// </summary>
    public AluminumMaterialOverrides WithFtu(double? value)
    {
      // The With methods each return a new object and never change this one, so Default and shared
      // instances stay as they are.
      return new AluminumMaterialOverrides(value, this.Fty, this.Fcy, this.Fsu, this.FtuWeld, this.FtyWeld, this.FcyWeld, this.FsuWeld);
    }

    /// <summary>
    /// Returns a new object with the new Fty value set.
    /// </summary>
    public AluminumMaterialOverrides WithFty(double? value)
    {
      return new AluminumMaterialOverrides(this.Ftu, value, this.Fcy, this.Fsu, this.FtuWeld, this.FtyWeld, this.FcyWeld, this.FsuWeld);
    }

    /// <summary>
    /// Returns a new object with the new Fcy value set.
    /// </summary>
    public AluminumMaterialOverrides WithFcy(double? value)
    {
      return new AluminumMaterialOverrides(this.Ftu, this.Fty, value, this.Fsu, this.FtuWeld, this.FtyWeld, this.FcyWeld, this.FsuWeld);
    }

    /// <summary>
    /// Returns a new object with the new Fsu value set.
    /// </summary>
    public AluminumMaterialOverrides WithFsu(double? value)
    {
      return new AluminumMaterialOverrides(this.Ftu, this.Fty, this.Fcy, value, this.FtuWeld, this.FtyWeld, this.FcyWeld, this.FsuWeld);
    }

    /// <summary>
    /// Returns a new object with the new FtuWeld value set.
    /// </summary>
    public AluminumMaterialOverrides WithFtuWeld(double? value)
    {
      return new AluminumMaterialOverrides(this.Ftu, this.Fty, this.Fcy, this.Fsu, value, this.FtyWeld, this.FcyWeld, this.FsuWeld);
    }

    /// <summary>
    /// Returns a new object with the new FtyWeld value set.
    /// </summary>
    public AluminumMaterialOverrides WithFtyWeld(double? value)
    {
      return new AluminumMaterialOverrides(this.Ftu, this.Fty, this.Fcy, this.Fsu, this.FtuWeld, value, this.FcyWeld, this.FsuWeld);
    }

    /// <summary>
    /// Returns a new object with the new FcyWeld value set.
    /// </summary>
    public AluminumMaterialOverrides WithFcyWeld(double? value)
    {
      return new AluminumMaterialOverrides(this.Ftu, this.Fty, this.Fcy, this.Fsu, this.FtuWeld, this.FtyWeld, value, this.FsuWeld);
    }

    /// <summary>
    /// Returns a new object with the new FsuWeld value set.
    /// </summary>
    public AluminumMaterialOverrides WithFsuWeld(double? value)
    {
      return new AluminumMaterialOverrides(this.Ftu, this.Fty, this.Fcy, this.Fsu, this.FtuWeld, this.FtyWeld, this.FcyWeld, value);
    }

    #region ReadFile

    /// <summary>
    /// Writes the data to the BinaryWriter.
    /// </summary>
    public void Write(BinaryWriter stream)
    {
      // Eight nullable values are written between two copies of the version, in a fixed order that
      // the reading constructor repeats.
      stream.Write(VERSION);
      ReadFile.WriteNull(this.Ftu, stream);
      ReadFile.WriteNull(this.Fty, stream);
      ReadFile.WriteNull(this.Fcy, stream);
      ReadFile.WriteNull(this.Fsu, stream);
      ReadFile.WriteNull(this.FtuWeld, stream);
      ReadFile.WriteNull(this.FtyWeld, stream);
      ReadFile.WriteNull(this.FcyWeld, stream);
      ReadFile.WriteNull(this.FsuWeld, stream);
      stream.Write(VERSION);
    }

    /// <summary>
    /// Reads the object from the BinaryReader.
    /// </summary>
    public AluminumMaterialOverrides(BinaryReader stream)
    {
      Contract.Invariant();

      int version = ReadFile.CheckVersion(stream, nameof(AluminumMaterialOverrides), VERSION);

      // Files older than VERSION_177 hold one extra nullable double before Ftu, and it is read and
      // thrown away so that the fields that follow line up.
      if (version < VERSION_177)
      {
        ReadFile.ReadNullDouble(stream);
      }

      this.ftu = ReadFile.ReadNullDouble(stream);
      this.fty = ReadFile.ReadNullDouble(stream);
      this.fcy = ReadFile.ReadNullDouble(stream);
      this.fsu = ReadFile.ReadNullDouble(stream);
      this.ftuWeld = ReadFile.ReadNullDouble(stream);
      this.ftyWeld = ReadFile.ReadNullDouble(stream);
      this.fcyWeld = ReadFile.ReadNullDouble(stream);
      this.fsuWeld = ReadFile.ReadNullDouble(stream);
      ReadFile.DoubleCheckVersion(stream, version);
    }
    #endregion

    #region CAE

    /// <summary>
    /// Reads from an xml file.
    /// </summary>
    public static AluminumMaterialOverrides Read(XElement xAluminumDesignParameters)
    {
      // Each override is chained onto Default, so any value not flagged in the XML stays null.
      return Default
        .WithFtu(ReadOverride(xAluminumDesignParameters, "OverrideFtu", "Ftu"))
        .WithFty(ReadOverride(xAluminumDesignParameters, "OverrideFty", "Fty"))
        .WithFcy(ReadOverride(xAluminumDesignParameters, "OverrideFcy", "Fcy"))
        .WithFsu(ReadOverride(xAluminumDesignParameters, "OverrideFsu", "Fsu"))
        .WithFtuWeld(ReadOverride(xAluminumDesignParameters, "OverrideFtuw", "Ftuw"))
        .WithFtyWeld(ReadOverride(xAluminumDesignParameters, "OverrideFtyw", "Ftyw"))
        .WithFcyWeld(ReadOverride(xAluminumDesignParameters, "OverrideFcyw", "Fcyw"))
        .WithFsuWeld(ReadOverride(xAluminumDesignParameters, "OverrideFsuw", "Fsuw"));
    }

    private static double? ReadOverride(XElement xAluminumDesignParameters, string overrideString, string propertyString)
    {
      // The value element is parsed only when its flag is true, so a value with no flag set is
      // ignored.
      bool overrideValue = XML.ParseBool(xAluminumDesignParameters, overrideString);
      if (overrideValue)
      {
        double value = XML.ParseDouble(xAluminumDesignParameters, propertyString);
        return value;
      }
      else
      {
        return null;
      }
    }
    #endregion

    #region Standard Overrides

    public override bool Equals(object obj)
    {
      return this.Equals(obj as AluminumMaterialOverrides);
    }

    public bool Equals(AluminumMaterialOverrides other)
    {
      return
        other != null &&
        DoubleUtility.Equals(this.Ftu, other.Ftu) &&
        DoubleUtility.Equals(this.Fty, other.Fty) &&
        DoubleUtility.Equals(this.Fcy, other.Fcy) &&
        DoubleUtility.Equals(this.Fsu, other.Fsu) &&
        DoubleUtility.Equals(this.FtuWeld, other.FtuWeld) &&
        DoubleUtility.Equals(this.FtyWeld, other.FtyWeld) &&
        DoubleUtility.Equals(this.FcyWeld, other.FcyWeld) &&
        DoubleUtility.Equals(this.FsuWeld, other.FsuWeld);
    }

    public override int GetHashCode()
    {
      // The hash is a constant because Equals uses a tolerance on every value, so any hash built
      // from the values could break the rule that equal objects hash alike.
      return 1;
    }

    public static bool operator ==(AluminumMaterialOverrides a, AluminumMaterialOverrides b)
    {
      if ((object)a == (object)b)
      {
        return true;
      }

      if ((object)a == null || (object)b == null)
      {
        return false;
      }

      return a.Equals(b);
    }

    public static bool operator !=(AluminumMaterialOverrides a, AluminumMaterialOverrides b)
    {
      return !(a == b);
    }
    #endregion

    #region Data

    // WARNING: DO NOT EVER REMOVE ANY VERSION. It can be changed, but every version must
    // always appear. This number cannot be out of date, it represents the software when
    // it was released, and represents the version of all files saved under this scheme.
    private const int VERSION_177 = 20180302;
    /// <summary>
    /// VERSION equals VERSION_177, so current files skip the extra value when they are read.
    /// </summary>
    private const int VERSION = 20180302;

    private readonly double? ftu;
    private readonly double? fty;
    private readonly double? fcy;
    private readonly double? fsu;
    private readonly double? ftuWeld;
    private readonly double? ftyWeld;
    private readonly double? fcyWeld;
    private readonly double? fsuWeld;
    /// <summary>
    /// This shared instance has every override null, so HasOverrides is false for it.
    /// </summary>
    static readonly AluminumMaterialOverrides Overrides = new(null, null, null, null, null, null, null, null);
    #endregion
  }
}
