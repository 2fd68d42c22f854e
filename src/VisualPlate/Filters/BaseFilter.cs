/*
 * Holds the window display options (title, axes, fly-by tips, view cube), tells listeners when one
 * changes, and saves and loads them as a versioned binary record. Each setter stores a new value
 * only when it differs, then calls OnFilterPropertyChanged. That method raises the local
 * property-changed event and passes a FilterChange to the delegate set through SetChangeDelegate.
 * The option values live in static fields, so every filter instance reads and writes the same four
 * flags, and Read replaces them for all instances. Derived classes supply PassesNameFilter, which
 * Visible uses to decide whether a data object is shown.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;
using System.IO;
using System.Diagnostics;

using IXRARIX.UI.Filters;
using IXRARIX.VisualPlate.Data;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Interfaces;


namespace IXRARIX.VisualPlate.Filters
{
  public abstract class BaseFilter : IXRARIX.Data.UIObject, IBaseFilter
  {
    protected const string NAME_FILTER_DESCRIPTION = "Enter a list of names or prefix values to show only those items \r\nmatching the prefix. Examples:\r\n     A, B = Show if name starts with A or B\r\n     !C, D = Hide if name starts with C or D\r\nFor full 'regular expression syntax' prefix with @";

    /// <summary>
    /// Write puts this value at both ends of the record, and Read compares the stored value against
    /// it to decide which older layout to parse.
    /// </summary>
    private const int cVERSION = 20190206;

    public BaseFilter()
    {
        // Starts with a no-op broadcaster so setters and Read can run before SetChangeDelegate is
        // called.
        mBroadCaster = x => { };
    }

    /// <summary>
    /// Sets the defaults once per process; the instance constructors leave the shared flags alone,
    /// so a new filter keeps whatever values earlier filters set.
    /// </summary>
    static BaseFilter()
    {
        mShowProjectTitle = false;
        mShowAxes = true;
        mFlyByTips = false;
        mViewCube = true;
    }

    public BaseFilter(BaseFilter f)
    {
        mBroadCaster = x => { };
    }

    #region properties

    #region debugging
    [Browsable(false)]
    public GraphicQuality DrawingQuality { get { return GraphicQuality.LINE_VIEW; } }

    [Browsable(false)]
    public ColorMode ColorMode { get { return mColorMode; } }

    [Browsable(false)]
    public bool HighLightViewMode { get { return false; } }

    #endregion

    #region window filters
    [Category("Window Options")]
    [DisplayName("Title")]
    [Description("Toggles the display of a descriptive title in the window. (This title is always shown when the window is printed.)")]
    [BooleanText("Shown", "Hidden")]
    public bool ShowProjectTitle
    {
        get { return mShowProjectTitle; }
        set
        {
            // Comparing first means that assigning the same value raises no event and sends no
            // FilterChange.
            if (mShowProjectTitle != value)
            {
                mShowProjectTitle = value;
                OnFilterPropertyChanged("ShowProjectTitle", null);
            }
        }
    }

    [Category("Window Options")]
    [DisplayName("Axes")]
    [Description("Toggles the display of the global coordinate axes.")]
    [BooleanText("Shown", "Hidden")]
    public bool ShowAxes
    {
        get { return mShowAxes; }
        set
        {
            if (mShowAxes != value)
            {
                mShowAxes = value;
                OnFilterPropertyChanged("ShowAxes", null);
            }
        }
    }

    [Category("Window Options")]
    [DisplayName("Fly-by Information")]
    [Description("Toggle whether or not available information is shown when you hover the mouse\r\nover an object in the model. This information can be very helpful and quick for \r\nviewing model/result information, but it might get in your way sometimes.")]
    [BooleanText("On", "Off")]
    public bool FlyByTips
    {
        get { return mFlyByTips; }
        set
        {
            if (mFlyByTips != value)
            {
                mFlyByTips = value;
                OnFilterPropertyChanged("FlyByTips", null);
            }
        }
    }

    [Category("Window Options")]
    [DisplayName("View Cube")]
    [Description("Toggle whether or not the view cube is shown.  The view cube allows quick\r\n             orientation of the model but it might get in your way sometimes.")]
    [BooleanText("On", "Off")]
    public bool ViewCube
    {
        get { return mViewCube; }
        set
        {
            if (mViewCube != value)
            {
                mViewCube = value;
                OnFilterPropertyChanged("ViewCube", null);
            }
        }
    }

    #endregion

    #endregion

    /// <summary>
    /// Replaces the current listener rather than adding to it, so only the last delegate passed in
    /// receives changes.
    /// </summary>
    public void SetChangeDelegate(Action<Change> broadCastChange)
    {
        Debugging.AssertObject(broadCastChange, "change delegate sent to WindowFilter");
        mBroadCaster = broadCastChange;
    }

    /// <summary>
    /// This is called whenever a filter property is changed from the GUI
    /// It broadcasts the change to anyone listening
    /// </summary>
    /// <param name="propertyName"></param>
    /// <param name="objectType"></param>
    protected void OnFilterPropertyChanged(string propertyName, Type objectType = null)
    {
      // The property-changed notification is raised before the broadcast, so bound UI is updated
      // even while the broadcaster is still the default no-op.
      OnPropertyChanged(propertyName);
      // With no type given, the change is tagged with the runtime type, so a derived filter
      // reports its own class rather than BaseFilter.
      if (objectType == null)
        objectType = this.GetType();
      mBroadCaster(new FilterChange(propertyName, objectType));
    }


    

    /// <summary>
    /// The base rule is the name test alone; overrides can add further checks.
    /// </summary>
    public virtual bool Visible(IXRARIX.Data.IBaseData dataObj)
    {
      if (!PassesNameFilter(dataObj)) return false;

      return true;
    }

    public abstract bool PassesNameFilter(IXRARIX.Data.IBaseData data);

    /// <summary>
    /// Layout: version, title, axes, fly-by tips, view cube, version again; Read must take the
    /// fields in this same order.
    /// </summary>
    public virtual void Write(BinaryWriter stream)
    {
      stream.Write(cVERSION);
      stream.Write(mShowProjectTitle);
      stream.Write(mShowAxes);
      stream.Write(mFlyByTips);
      stream.Write(mViewCube);

      stream.Write(cVERSION);
    }

    public virtual void Read(BinaryReader stream)
    {
      // Older streams carry extra fields between the current ones; each legacy branch below reads
      // and drops them so that the later booleans line up.
      var version = stream.CheckVersion("BaseFilter", cVERSION);
      if (version < 20190206)
      {
        int legacyInt = stream.ReadInt32();
        Debug.Assert(legacyInt == 1);
      }
      mShowProjectTitle = stream.ReadBoolean();
      mShowAxes = stream.ReadBoolean();
      if (version < 20190206)
      {
        bool legacyBool = stream.ReadBoolean();
        legacyBool = stream.ReadBoolean();
      }
      mFlyByTips = stream.ReadBoolean();

      // Streams below this older threshold also hold a length-prefixed block, which is read and
      // discarded; such streams also go through the other legacy branches.
      if (version < 20160826)
      {
        int count = stream.ReadInt32(); // before ViewportManager
        stream.EatTheStream(count);
      }
      if (version < 20190206)
      {
        int version2 = stream.ReadInt32();
      }
      mViewCube = stream.ReadBoolean();

      stream.DoubleCheckVersion(version);
      // An empty property name sends one notification that covers all of the loaded options.
      OnFilterPropertyChanged("", null);
    }


    #region fields

    Action<Change> mBroadCaster;

    static bool mShowProjectTitle;
    static bool mShowAxes;
    static bool mFlyByTips;
    static bool mViewCube;

    readonly ColorMode mColorMode;
    
    #endregion

  }
}
