/*
 * Immutable rigid-building gust input holding the single flag UsePoint85, with a mutable Builder
 * that edits it, persists it and turns it back into an instance through ToImmutable. Equality
 * compares the flag only, and IsValid has no rule to apply.
 */
using System;
using System.ComponentModel;
using System.IO;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data.Load.Building_Codes.ASCE7;

namespace IXRARIX.Data.Load.ASCE7.Wind
{
  public class GustRigid : BaseGust, IASCE7Data
  {
    private static readonly GustRigid mDefault;
    private readonly bool mUsePoint85;

    // Properties
    public static GustRigid Default
    {
      get
      {
        return GustRigid.mDefault;
      }
    }
    public bool UsePoint85
    {
      get
      {
        return this.mUsePoint85;
      }
    }

    // Constructors
    public GustRigid(bool usePoint85)
    {
      this.mUsePoint85 = usePoint85;
    }

    static GustRigid()
    {
      // The default instance has UsePoint85 set to true.
      GustRigid.mDefault = new GustRigid(true);
    }

    // Methods
    public GustRigid.Builder ToBuilder()
    {
      return new GustRigid.Builder(this);
    }
    UIObject IASCE7Data.ToBuilder()
    {
      return this.ToBuilder();
    }
    public override string IsValid()
    {
      return null;
    }
    public override bool Equals(object obj)
    {
      return this.Equals(obj as GustRigid);
    }
    public override int GetHashCode()
    {
      // Constant hash; equal instances trivially share it, since Equals compares only UsePoint85.
      return 1;
    }
    public bool Equals(GustRigid other)
    {
      return (object) other != null && this.UsePoint85 == other.UsePoint85;
    }

    /// <summary>
    /// The reference checks through object come first, so two nulls give true and a single null
    /// gives false without calling Equals.
    /// </summary>
    public static bool operator ==(GustRigid a, GustRigid b)
    {
      if ((object) a == (object) b)
        return true;
      if ((object) a == null || (object) b == null)
        return false;
      return a.Equals(b);
    }

    public static bool operator !=(GustRigid a, GustRigid b)
    {
      return !(a == b);
    }

    // Nested Types
    [DisplayName("Gust Factor - Rigid Building")]
    public class Builder : UIObject, IReadWrite
    {
      // Constants
      public const string CAT = "Gust Factor - Rigid Building";

      private bool mUsePoint85;

      // Properties
      [BooleanText("Yes", "No")]
      [DisplayName("Use G = 0.85")]
      [Description("Should the gust factor be set to 0.85?\r\nOtherwise, the gust factor for rigid buildings will be calculated per ASCE 7 Section 26.11.4")]
      public bool UsePoint85
      {
        get
        {
          return this.mUsePoint85;
        }
        set
        {
          this.mUsePoint85 = value;
        }
      }

      // Constructors
      public Builder(GustRigid data)
      {
        this.UsePoint85 = data.UsePoint85;
      }

      // Methods
      public override string Category(string propertyName)
      {
        return "Gust Factor - Rigid Building";
      }
      public GustRigid ToImmutable()
      {
        return new GustRigid(this.UsePoint85);
      }
      public void Write(BinaryWriter stream)
      {
        // Record layout: the int marker 20210216, the flag as one boolean, then the marker again.
        // Read must consume them in the same order.
        stream.Write(20210216);
        stream.Write(this.UsePoint85);
        stream.Write(20210216);
      }
      public void Read(BinaryReader stream)
      {
        // CheckVersion handles the leading marker, and its returned value is passed to
        // DoubleCheckVersion once the boolean is read.
        int version = ReadFile.CheckVersion(stream, "Builder", 20210216);
        this.UsePoint85 = stream.ReadBoolean();
        ReadFile.DoubleCheckVersion(stream, version);
      }
    }
  }
}
