/*
 * Holds the read-only outcome of a gust-effect factor calculation for display, together with the
 * abstract base of the gust inputs. Every result value is set once by a constructor and only read
 * afterward. The rigid result keeps each intermediate value nullable and shows a value only when
 * it is present. The flexible result extends it with resonant-response values and its own category
 * name.
 */
using System.ComponentModel;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data.Load.Building_Codes.ASCE7;

namespace IXRARIX.Data.Load.ASCE7.Wind
{
  public abstract class BaseGustResult : UIObject
  {
    /// <summary>
    /// Set once by the constructor and read by both G and GDisplay. Browsable(false) hides G from
    /// property grids, while GDisplay shows G's Display text under the name G.
    /// </summary>
    private readonly CodeValue mG;

    // Properties
    [Browsable(false)]
    public CodeValue G
    {
      get
      {
        return this.mG;
      }
    }
    [Description("The gust-effect factor used when determining the design wind pressures.")]
    [DisplayName("G")]
    public string GDisplay
    {
      get
      {
        return this.G.Display;
      }
    }

    // Constructors
    protected BaseGustResult(CodeValue g)
    {
      this.mG = g;
    }
  }
  public class GustRigidResult : BaseGustResult
  {
    private readonly double? mC;
    private readonly double? mZBar;
    private readonly double? mIz;
    private readonly double? mLz;
    private readonly double? mQ;

    // Properties
    [Description("The turbulence intensity factor.")]
    [DisplayName("c")]
    [Units(ETUnit.UNITLESS_UNIT)]
    public double? c
    {
      get
      {
        return this.mC;
      }
    }
    [DisplayName("z-bar")]
    [Description("The equivalent height of the structure.")]
    [Units(ETUnit.LENGTH_LARGE_UNIT)]
    public double? zBar
    {
      get
      {
        return this.mZBar;
      }
    }
    [DisplayName("Iz-bar")]
    [Description("The intensity of turbulence at height z-bar.")]
    [Units(ETUnit.UNITLESS_UNIT)]
    public double? Iz
    {
      get
      {
        return this.mIz;
      }
    }
    [DisplayName("Lz-bar")]
    [Description("The integral length scale of turbulence at height z-bar.")]
    [Units(ETUnit.LENGTH_LARGE_UNIT)]
    public double? Lz
    {
      get
      {
        return this.mLz;
      }
    }
    [DisplayName("Q")]
    [Description("The background response.")]
    [Units(ETUnit.UNITLESS_UNIT)]
    public double? Q
    {
      get
      {
        return this.mQ;
      }
    }

    // Constructors
    protected GustRigidResult(CodeValue g, double? _c, double? _zbar, double? iz, double? lz, double? q)
      : base(g)
    {
      // A null argument marks a value that was not produced, and Visible hides that property. For
      // example, a result built with q null shows c, zBar, Iz and Lz but not Q.
      this.mC = _c;
      this.mZBar = _zbar;
      this.mIz = iz;
      this.mLz = lz;
      this.mQ = q;
    }

    // Methods
    public override string Category(string propertyName)
    {
      // Every property of a rigid result falls under this one category, whatever name is asked
      // for.
      return "Gust Factor (Rigid)";
    }
    /// <summary>
    /// Each of the five nullable values is shown exactly when it has a value. Any other property
    /// name, such as GDisplay, gets the base class decision.
    /// </summary>
    public override bool Visible(string propertyName, string categoryName)
    {
      if (!(propertyName == "c"))
      {
        if (!(propertyName == "zBar"))
        {
          if (!(propertyName == "Iz"))
          {
            if (!(propertyName == "Lz"))
            {
              if (!(propertyName == "Q"))
              {
                return base.Visible(propertyName, categoryName);
              }
              else
              {
                return this.Q.HasValue;
              }
            }
            else
            {
              return this.Lz.HasValue;
            }
          }
          else
          {
            return this.Iz.HasValue;
          }
        }
        else
        {
          return this.zBar.HasValue;
        }
      }
      else
      {
        return this.c.HasValue;
      }
    }
  }
  /// <summary>
  /// The constructor takes plain doubles for c, zBar, Iz, Lz and Q, so in a flexible result all
  /// five have values and the inherited Visible shows every one of them.
  /// </summary>
  public class GustFlexibleResult : GustRigidResult
  {
    /// <summary>
    /// These fields are non-nullable, so they carry no shown-or-hidden state. Rn, Rh, RB and RL
    /// have no DisplayName or Description attributes.
    /// </summary>
    private readonly double mGR;
    private readonly double mVbarZbar;
    private readonly double mRn;
    private readonly double mRh;
    private readonly double mRB;
    private readonly double mRL;
    private readonly double mR;

    // Properties
    [Description("Peak factor for resonant response.")]
    [Units(ETUnit.UNITLESS_UNIT)]
    public double gR
    {
      get
      {
        return this.mGR;
      }
    }
    [Description("Mean hourly wind speed at height z-bar.")]
    [DisplayName("Vz-bar")]
    [Units(ETUnit.VELOCITY_UNIT)]
    public double VbarZbar
    {
      get
      {
        return this.mVbarZbar;
      }
    }
    [Units(ETUnit.UNITLESS_UNIT)]
    public double Rn
    {
      get
      {
        return this.mRn;
      }
    }
    [Units(ETUnit.UNITLESS_UNIT)]
    public double Rh
    {
      get
      {
        return this.mRh;
      }
    }
    [Units(ETUnit.UNITLESS_UNIT)]
    public double RB
    {
      get
      {
        return this.mRB;
      }
    }
    [Units(ETUnit.UNITLESS_UNIT)]
    public double RL
    {
      get
      {
        return this.mRL;
      }
    }
    [Description("The resonant response factor.")]
    [Units(ETUnit.UNITLESS_UNIT)]
    public double R
    {
      get
      {
        return this.mR;
      }
    }

    // Constructors
    public GustFlexibleResult(CodeValue g, double _c, double _zbar, double iz, double lz, double q, double _gR, double _VbarZbar, double _Rn, double _Rh, double _RB, double _RL, double _R)
      : base(g, _c, _zbar, iz, lz, q)
    {
      this.mGR = _gR;
      this.mVbarZbar = _VbarZbar;
      this.mRn = _Rn;
      this.mRh = _Rh;
      this.mRB = _RB;
      this.mRL = _RL;
      this.mR = _R;
    }

    // Methods
    public override string Category(string propertyName)
    {
      // Returns one flexible category name for every property, the inherited rigid values
      // included.
      return "Gust Factor (Flexible)";
    }
  }
}

namespace IXRARIX.Data.Load.ASCE7.Wind
{
  /// <summary>
  /// Base class of the gust-factor inputs (rigid and flexible buildings).
  /// </summary>
  public abstract class BaseGust
  {
    /// <summary>
    /// Null when the input is valid, else the reason it is not.
    /// </summary>
    public abstract string IsValid();
  }
}
