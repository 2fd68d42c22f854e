using System;
using System.IO;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;

namespace IXRARIX.Design.Members.Aluminum
{
  /// <summary>
  /// Represents the part of the member that is heat affected.
  /// </summary>
  public sealed class HeatAffectedZone
  {
    /// <summary>
    /// Gets a None instance.
    /// </summary>
    public static HeatAffectedZone None { get { return none; } }

    /// <summary>
    /// Gets a Full instance.
    /// </summary>
    public static HeatAffectedZone Full { get { return full; } }

    /// <summary>
    /// Gets the zone type.
    /// </summary>
    public ZoneType Type { get { return type; } }

    /// <summary>
    /// Gets the start fraction.
    /// </summary>
    public double StartFraction { get { return startFraction; } }

    /// <summary>
    /// Gets the end fraction.
    /// </summary>
    public double EndFraction { get { return endFraction; } }

    /// <summary>
    /// Determines if the ratio is heat affected.
    /// </summary>
    public bool IsHeatAffected(double ratio)
    {
      // StartFraction measures from the start of the member, but EndFraction measures back from
      // the end, so it is turned into a ratio from the start. Example: EndFraction 0.2 gives end =
      // 0.8, so ratios from 0.8 to 1.0 count as heat affected.
      var start = this.StartFraction;
      var end = 1 - this.EndFraction;
      // FullLength ignores both fractions, and None always returns false. With Fractions, a zero
      // fraction turns its end off entirely, so a zone of 0 and 0 heats nothing, not even the
      // points at ratio 0 or 1.
      return
        this.Type == ZoneType.FullLength ||
        this.Type == ZoneType.Fractions && (start > 0 && ratio <= start || end < 1 && ratio >= end);
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="type">The zone type.</param>
    /// <param name="startFraction">The start fraction.</param>
    /// <param name="endFraction">The end fraction.</param>
    private HeatAffectedZone(ZoneType type, double startFraction, double endFraction)
    {
      // The constructor does no range checks; callers run IsValid to find fractions that are
      // negative or add to more than 1.0.
      Contract.Invariant();

      this.type = type;
      this.startFraction = startFraction;
      this.endFraction = endFraction;
    }

    #region Convenience Routines

    /// <summary>
    /// Returns a copy with a new zone type.
    /// </summary>
    public HeatAffectedZone WithRegion(ZoneType type)
    {
      // The fractions are kept even when the new type does not use them, so switching back to
      // Fractions brings the earlier values back.
      return new HeatAffectedZone(type, this.StartFraction, this.EndFraction);
    }

    /// <summary>
    /// Returns a new fraction.
    /// </summary>
    public HeatAffectedZone WithFraction(double fraction, bool isStart)
    {
      // The isStart flag picks which fraction is replaced, and the other one is copied unchanged.
      return !isStart ? new HeatAffectedZone(this.Type, this.StartFraction, fraction) : new HeatAffectedZone(this.Type, fraction, this.EndFraction);
    }

    /// <summary>
    /// Returns a string telling why the object is not valid or null if nothing is wrong.
    /// </summary>
    public string IsValid()
    {
      if (this.StartFraction < 0.0)
      {
        return "Start fraction cannot be negative.";
      }

      if (this.EndFraction < 0.0)
      {
        return "End fraction cannot be negative.";
      }

      // Example: 0.6 at the start plus 0.5 at the end gives 1.1, so the two zones would overlap.
      if (this.StartFraction + this.EndFraction > 1.0)
      {
        return "Start and end fractions cannot add to greater than 1.0";
      }

      return null;
    }
    #endregion

    #region ReadFile

    /// <summary>
    /// Writes the data to the BinaryWriter.
    /// </summary>
    public void Write(BinaryWriter stream)
    {
      // The version is written both before and after the fields, so a read that lands out of step
      // with the fields can be caught at the end.
      stream.Write(VERSION);
      // The type is stored as a 16-bit integer, so the numbers of the ZoneType members must stay
      // fixed for saved files to read back.
      stream.Write((Int16)this.Type);
      stream.Write(this.StartFraction);
      stream.Write(this.EndFraction);
      stream.Write(VERSION);
    }

    /// <summary>
    /// Reads the object from the BinaryReader.
    /// </summary>
    public HeatAffectedZone(BinaryReader stream)
    {
      Contract.Invariant();

      // The fields must be read in the same order and widths that Write uses.
      int version = ReadFile.CheckVersion(stream, nameof(HeatAffectedZone), VERSION);
      this.type = (ZoneType)stream.ReadInt16();
      this.startFraction = stream.ReadDouble();
      this.endFraction = stream.ReadDouble();
      ReadFile.DoubleCheckVersion(stream, version);
    }
    #endregion

    #region Standard Overrides

    public override bool Equals(object obj)
    {
      return this.Equals(obj as HeatAffectedZone);
    }

    public override int GetHashCode()
    {
      // Only the type goes into the hash, because the fractions are compared with a tolerance and
      // could hash apart while still counting as equal.
      return this.Type.GetHashCode();
    }

    public bool Equals(HeatAffectedZone other)
    {
      return
        other != null &&
        this.Type == other.Type &&
        DoubleUtility.Equals(this.StartFraction, other.StartFraction) &&
        DoubleUtility.Equals(this.EndFraction, other.EndFraction);
    }

    public static bool operator ==(HeatAffectedZone a, HeatAffectedZone b)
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

    public static bool operator !=(HeatAffectedZone a, HeatAffectedZone b)
    {
      return !(a == b);
    }
    #endregion

    #region Data

    // WARNING: DO NOT EVER REMOVE ANY VERSION. It can be changed, but every version must
    // always appear. This number cannot be out of date, it represents the software when
    // it was released, and represents the version of all files saved under this scheme.
    private const int VERSION = 20170306;

    static readonly HeatAffectedZone none = new(ZoneType.None, 0.0, 0.0);
    /// <summary>
    /// Full starts with 0.5 and 0.5, so if it is switched to Fractions it covers the whole length
    /// and still passes IsValid.
    /// </summary>
    static readonly HeatAffectedZone full = new(ZoneType.FullLength, 0.5, 0.5);

    private readonly ZoneType type;
    private readonly double startFraction;
    private readonly double endFraction;

    public enum ZoneType
    {
      None,
      FullLength,
      Fractions
    }
    #endregion
  }
}
