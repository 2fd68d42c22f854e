/*
 * Shows a project's analysis criteria as editable rows in a settings dialog. Each getter reads the
 * wrapped Criteria. A setter acts only when the value differs: it copies the criteria, changes the
 * one field on the copy and passes the original and the copy to the controller's ModifyCriteria,
 * so this class never writes to WrappedCriteria. EnumConverter gives the dropdown labels for the
 * enum rows, Visible hides rows based on other settings, and ShowDialog handles the rows that are
 * edited in separate dialogs. The license rows read the static licensee information.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using IXRARIX.Data.Load;
using IXRARIX.Data.Materials;

using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure;

using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Licensing;
using IXRARIX.Core.Mesher;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Utility;
using IXRARIX.UI.Dialogs.Materials;
using IXRARIX.VisualPlate.Controls;

using VP = IXRARIX.VisualPlate.Management.VP;

namespace IXRARIX.VisualPlate.Management.ViewModels
{
   /// <summary>
   /// A ViewModel for the VisualPlate project settings dialog.
   /// </summary>
   [DisplayName("Project Settings")]
   public class UIProjectSettings : IXRARIX.Data.UIObject
   {
      /// <summary>
      /// The criteria object being wrapped by this model, this is the original criteria.
      /// </summary>
      public readonly Criteria WrappedCriteria;

      /// <summary>
      /// Static label-to-enum tables shared by every instance. EnumConverter returns them by
      /// property name, and each key is the text the dropdown shows for that enum value.
      /// </summary>
      static Dictionary<string, Enum> mProjectStructureTypeMap = new Dictionary<string, Enum>() 
                                                                { 
                                                                   {"Plane Truss", StructureType.PlaneTruss},
                                                                   {"Plane Frame", StructureType.PlaneFrame},
                                                                   {"Space Truss", StructureType.SpaceTruss},
                                                                   {"Space Frame", StructureType.SpaceFrame},
                                                                };

      static Dictionary<string, Enum> mProjectRiskCategoryMap = new Dictionary<string, Enum>() 
                                                                { 
                                                                   {"I", RiskCategory.I},
                                                                   {"II", RiskCategory.II},
                                                                   {"III", RiskCategory.III},
                                                                   {"IV", RiskCategory.IV}
                                                                };

      static Dictionary<string, Enum> mIBCSeismicCategoryMap = new Dictionary<string, Enum>() 
                                                                { 
                                                                   {"A", SeismicDesignCategory.A},
                                                                   {"B", SeismicDesignCategory.B},
                                                                   {"C", SeismicDesignCategory.C},
                                                                   {"D", SeismicDesignCategory.D},
                                                                   {"E", SeismicDesignCategory.E},
                                                                   {"F", SeismicDesignCategory.F}
                                                                };

      static Dictionary<string, Enum> mCoordinateActionMap = new Dictionary<string, Enum>()
                                                                {
                                                                   {"Cartesian", DefaultCoordinateSystem.Cartesian},
                                                                   {"Polar X", DefaultCoordinateSystem.PolarX},
                                                                   {"Polar Y", DefaultCoordinateSystem.PolarY},
                                                                   {"Polar Z", DefaultCoordinateSystem.PolarZ},
                                                                   {"Spherical", DefaultCoordinateSystem.Spherical},
                                                                };


      static Dictionary<string, Enum> mOverlapMap = new Dictionary<string, Enum>()
                                                                { 
                                                                   {"Add Thickness", ModelBoundary.OverlapThickness.UseSum},
                                                                   {"Smallest Thickness", ModelBoundary.OverlapThickness.UseSmallest},
                                                                   {"Largest Thickness", ModelBoundary.OverlapThickness.UseLargest},
                                                                };

      /// <summary>
      /// The label "Medium" maps to MeshDensityType.Normal, so the dialog shows "Medium" for the
      /// Normal member.
      /// </summary>
      static Dictionary<string, Enum> mMeshTypeMap = new Dictionary<string, Enum>() 
                                                                { 
                                                                   {"Coarse", MeshDensityType.Coarse},
                                                                   {"Medium", MeshDensityType.Normal},
                                                                   {"Fine", MeshDensityType.Fine},
                                                                   {"User Defined", MeshDensityType.UserDefined}
                                                                };

      /// <summary>
      /// Keeps a reference to the given criteria, not a copy, so the getters read whatever state
      /// that object currently holds.
      /// </summary>
      public UIProjectSettings(Criteria criteria) : base()
      {
         Debugging.AssertObject(criteria, "criteria sent to UIProjectSettings");
         WrappedCriteria = criteria;
      }

      /// <summary>
      /// The Vertical Axis of the model, which is always Z.
      /// </summary>
      [Category("Project"), DisplayName("Vertical Axis"), Description("Vertical axis for the model (it is always Z). Self weight acts in this direction.")]
      public string VerticalAxis
      {
         get
         {
            // A constant value; nothing in the criteria changes it, so the row is display-only.
            return "Z";
         }
      }

      /// <summary>
      /// The coordinate system to use for all UI.
      /// </summary>
      [Category("Project"), DisplayName("Coordinate System"), Description("Choose the coordinate system to use for your data.")]
      public DefaultCoordinateSystem System
      {
         get
         {
            return WrappedCriteria.CoordinateSystem;
         }

         set
         {
            // The comparison goes through the getter. Choosing the system that is already set
            // produces no ModifyCriteria call.
            if (System != value)
            {
               // The copy constructor carries every other field over, so the new criteria differs
               // from the original in only this one field.
               Criteria cCurrent = new Criteria(WrappedCriteria);
               cCurrent.CoordinateSystem = value;

               // The old and new criteria are passed as a pair, old first. Every setter below ends
               // with this same copy, change and hand-off sequence.
               VP.Controller.ModifyCriteria(WrappedCriteria, cCurrent);
            }
         }
      }

      [DisplayName("Risk Category"), Description("Specify the structure's Risk category as defined in Table 1604.5 of the IBC."), Category("Project")]
      public RiskCategory Risk
      {
         get
         {
            return WrappedCriteria.RiskCategory;
         }
         set
         {
            if (WrappedCriteria.RiskCategory != value)
            {
               Criteria cCurrent = new Criteria(WrappedCriteria);
               cCurrent.RiskCategory = value;

               VP.Controller.ModifyCriteria(WrappedCriteria, cCurrent);
            }
         }
      }

      [DisplayName("Mesh Refinement"), Category("Analysis"), Description("FEA analysis-results are approximate. Control the number of elements with this setting.\r\n  To insure accurate analysis results, run multiple analyses with increasing numbers of \r\n plates and compare the results until they change little. See Help on: 'Mesh Refinement' for details.")]
      public MeshDensityType MeshType
      {
         get
         {
            return WrappedCriteria.MeshType;
         }
         set
         {
            if (value != MeshType)
            {
               Criteria cCurrent = new Criteria(WrappedCriteria);
               cCurrent.MeshType = value;

               VP.Controller.ModifyCriteria(WrappedCriteria, cCurrent);
            }
         }
      }

      /// <summary>
      /// This row is shown only when MeshType is UserDefined; see Visible.
      /// </summary>
      [IntValueRange(20000, 50), DisplayName("Element Count"), Category("Analysis"), Description("Specify the preferred element count to be used \r\nduring meshing of all the automatically meshed areas.\r\nThe actual element count should be close to this value\r\nafter meshing.")]
      public int MeshApproximateElementCount
      {
         get
         {
            return WrappedCriteria.ApproximateElementCount;
         }
         set
         {
            if (MeshApproximateElementCount != value)
            {
               Criteria cCurrent = new Criteria(WrappedCriteria);
               cCurrent.ApproximateElementCount = value;

               VP.Controller.ModifyCriteria(WrappedCriteria, cCurrent);
            }
         }
      }

      [DisplayName("Meshed Plates"), Category("Analysis"), Description("The number of plates that have been created during area meshing.")]
      public int MeshedPlates
      {
         get
         {
            // Returns 0 when no project is open, or when the mesh or its plate list is null.
            // Otherwise Count() walks the plate sequence to get the number.
            int nPlates = 0;

            if (VP.Controller.IsProjectOpen)
            {
               var mesh = VP.Controller.Project.Mesh;
               nPlates = (mesh != null && mesh.DataPlates != null) ? mesh.DataPlates.Count() : 0;
            }

            return nPlates;
         }
      }

      /// <summary>
      /// A dialog row: the value is fixed label text, and choosing it calls ShowDialog with
      /// "Options".
      /// </summary>
      [Category("Analysis"), DisplayName("Mesh Options"), DialogControl()]
      public string Options
      {
         get
         {
            return "Mesh Options...";
         }
      }

      [DialogControl(), Category("Analysis"), Description("The material used for the model's plate elements.")]
      public string Material
      {
         get
         {
            // Reads the material from the project's model, not from the criteria. Unlike
            // MeshedPlates, this getter does not check IsProjectOpen first.
            return VP.Controller.Project.Model.Material.ShortName;
         }
      }


      [Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE), Description("All concrete modulus values will be multiplied by this value in the finite element model."),
       Category("Analysis"), DisplayName("Concrete E Factor")]
      public double ConcreteEFactor
      {
         get
         {
            return WrappedCriteria.ConcreteEFactor;
         }
         set
         {
            // Uses plain != on the double, whereas SDS, the overstrength factors and the
            // redundancy factors compare with DoubleUtility.Equals.
            if (ConcreteEFactor != value)
            {
               Criteria cCurrent = new Criteria(WrappedCriteria);
               cCurrent.ConcreteEFactor = value;

               VP.Controller.ModifyCriteria(WrappedCriteria, cCurrent);
            }
         }
      }

      [DisplayName("Overlap Handling"), Category("Analysis"), Description("When plates overlap, how should the thickness of the model be handled?")]
      public ModelBoundary.OverlapThickness OverlapThickness
      {
         get
         {
            return WrappedCriteria.OverlapThicknessType;
         }
         set
         {
            if (WrappedCriteria.OverlapThicknessType != value)
            {
               Criteria cCurrent = new Criteria(WrappedCriteria);
               cCurrent.OverlapThicknessType = value;

               VP.Controller.ModifyCriteria(WrappedCriteria, cCurrent);
            }
         }
      }

      [Description("The design spectral response acceleration at short periods as defined by the ASCE 7-10."),
      Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE), DisplayName("SDS"), Category("IBC Seismic Loading")]
      public double SDS
      {
         get
         {
            return WrappedCriteria.SDS;
         }
         set
         {
            // Only values that DoubleUtility.Equals reports as different lead to ModifyCriteria;
            // values it treats as equal are ignored.
            if (!DoubleUtility.Equals(this.SDS, value))
            {
               Criteria cCurrent = new Criteria(WrappedCriteria);
               cCurrent.SDS = value;

               VP.Controller.ModifyCriteria(WrappedCriteria, cCurrent);
            }
         }
      }

      [DisplayName("Category"), Description("The Seismic Performance Categories as defined by the ASCE 7-10."), Category("IBC Seismic Loading")]
      public SeismicDesignCategory ECategory
      {
         get
         {
            return WrappedCriteria.SeismicDesignCategory;
         }
         set
         {
            if (WrappedCriteria.SeismicDesignCategory != value)
            {
               Criteria cCurrent = new Criteria(WrappedCriteria);
               cCurrent.SeismicDesignCategory = value;

               VP.Controller.ModifyCriteria(WrappedCriteria, cCurrent);
            }
         }
      }

      /// <summary>
      /// Visible shows this row only while the seismic design category is C.
      /// </summary>
      [DisplayName("Type 5 Irreg."), Description("Horizontal structural irregularity as defined in Table 12.3-1.  ASCE-7 \r\northogonal procedure section 12.5.3 will be required for type 5 irregularities.  \r\nMany more autogenerated load cases will be created for the type 5 irregularity."), Category("IBC Seismic Loading")]
      [BooleanText("Yes", "No")]
      public bool Type5Irreg
      {
         get
         {
            return WrappedCriteria.Type5Irregularity;
         }
         set
         {
            if (WrappedCriteria.Type5Irregularity != value)
            {
               Criteria cCurrent = new Criteria(WrappedCriteria);
               cCurrent.Type5Irregularity = value;

               VP.Controller.ModifyCriteria(WrappedCriteria, cCurrent);
            }
         }
      }

      [Description("Parameter for systems and members requiring overstrength factors as defined by the ASCE 7-10."),
      Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE), DisplayName("Overstrenth X"), Category("IBC Seismic Loading")]
      public double OverstrengthX
      {
         get
         {
            return WrappedCriteria.OmegaX;
         }
         set
         {
            if (!DoubleUtility.Equals(this.OverstrengthX, value))
            {
               Criteria cCurrent = new Criteria(WrappedCriteria);
               cCurrent.OmegaX = value;

               VP.Controller.ModifyCriteria(WrappedCriteria, cCurrent);
            }
         }
      }

      [Description("Parameter for systems and members requiring overstrength factors as defined by the ASCE 7-10."),
      Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE), DisplayName("Overstrenth Y"), Category("IBC Seismic Loading")]
      public double OverstrengthY
      {
         get
         {
            return WrappedCriteria.OmegaY;
         }
         set
         {
            if (!DoubleUtility.Equals(this.OverstrengthY, value))
            {
               Criteria cCurrent = new Criteria(WrappedCriteria);
               cCurrent.OmegaY = value;

               VP.Controller.ModifyCriteria(WrappedCriteria, cCurrent);
            }
         }
      }

      [Description("Parameter for systems and members requiring overstrength factors as defined by the ASCE 7-10."),
      Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE), DisplayName("Overstrenth Z"), Category("IBC Seismic Loading")]
      public double OverstrengthZ
      {
         get
         {
            return WrappedCriteria.OmegaZ;
         }
         set
         {
            if (!DoubleUtility.Equals(this.OverstrengthZ, value))
            {
               Criteria cCurrent = new Criteria(WrappedCriteria);
               cCurrent.OmegaZ = value;

               VP.Controller.ModifyCriteria(WrappedCriteria, cCurrent);
            }
         }
      }

      [Description("Factor for structures exhibiting redundant features as defined by the ASCE 7-10."),
      Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE), DisplayName("X Redundancy"), Category("IBC Seismic Loading")]
      public double RedundancyX
      {
         get
         {
            return WrappedCriteria.RhoX;
         }
         set
         {
            if (!DoubleUtility.Equals(this.RedundancyX, value))
            {
               Criteria cCurrent = new Criteria(WrappedCriteria);
               cCurrent.RhoX = value;

               VP.Controller.ModifyCriteria(WrappedCriteria, cCurrent);
            }
         }
      }

      [Description("Factor for structures exhibiting redundant features as defined by the ASCE 7-10."),
      Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE), DisplayName("Y Redundancy"), Category("IBC Seismic Loading")]
      public double RedundancyY
      {
         get
         {
            return WrappedCriteria.RhoY;
         }
         set
         {
            if (!DoubleUtility.Equals(this.RedundancyY, value))
            {
               Criteria cCurrent = new Criteria(WrappedCriteria);
               cCurrent.RhoY = value;

               VP.Controller.ModifyCriteria(WrappedCriteria, cCurrent);
            }
         }
      }

      [Description("Factor for structures exhibiting redundant features as defined by the ASCE 7-10."),
      Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE), DisplayName("Z Redundancy"), Category("IBC Seismic Loading")]
      public double RedundancyZ
      {
         get
         {
            return WrappedCriteria.RhoZ;
         }
         set
         {
            if (!DoubleUtility.Equals(this.RedundancyZ, value))
            {
               Criteria cCurrent = new Criteria(WrappedCriteria);
               cCurrent.RhoZ = value;

               VP.Controller.ModifyCriteria(WrappedCriteria, cCurrent);
            }
         }
      }

      [Category("Miscellaneous"), DisplayName("Title"), Description("Optional descriptive title for your project, if blank the file name is used.")]
      public string Title
      {
         get
         {
            return WrappedCriteria.ProjectTitle;
         }
         set
         {
            if (value != this.Title)
            {
               Criteria cCurrent = new Criteria(WrappedCriteria);
               cCurrent.ProjectTitle = value;

               VP.Controller.ModifyCriteria(WrappedCriteria, cCurrent);
            }
         }
      }

      [Category("Miscellaneous"), DisplayName("Billing Reference"), Description("Optional billing or other reference information to report to help you stay organized.")]
      public string BillingReference
      {
         get
         {
            return WrappedCriteria.BillingInformation;
         }
         set
         {
            if (value != this.BillingReference)
            {
               Criteria cCurrent = new Criteria(WrappedCriteria);
               cCurrent.BillingInformation = value;

               VP.Controller.ModifyCriteria(WrappedCriteria, cCurrent);
            }
         }
      }

      [Category("Miscellaneous"), DisplayName("Project Notes"), Description("Lets you add text that is stored with your project file and reported with 'Project Settings'."), DialogControl()]
      public string ProjectNotes
      {
         get
         {
            // Assumes ProjectNotes is not null. Empty notes show the placeholder "Add a note".
            if (WrappedCriteria.ProjectNotes.Length == 0)
            {
               return "Add a note";
            }
            else
            {
               // The text is split on both CR and LF, so "\r\n" produces an empty piece between
               // the two characters; only the first piece is ever used.
               string[] notes = WrappedCriteria.ProjectNotes.Split(new char[] { '\n', '\r' });
               if (notes.Length == 1)
               {
                  // A single piece means the text has no line breaks, so the full notes are shown.
                  return WrappedCriteria.ProjectNotes;
               }
               else
               {
                  // Multi-line notes show only their first line with an ellipsis, e.g.
                  // "Roof\r\nCheck" gives "Roof...". Notes that begin with a line break give just
                  // "...".
                  return notes[0] + "...";
               }
            }
         }
         set
         {
            // The value is compared with the displayed summary, not the raw notes. Setting "Add a
            // note" while the notes are empty, or "Roof..." while the notes are "Roof\r\nCheck",
            // changes nothing.
            if (value != this.ProjectNotes)
            {
               Criteria cCurrent = new Criteria(WrappedCriteria);
               cCurrent.ProjectNotes = value;

               VP.Controller.ModifyCriteria(WrappedCriteria, cCurrent);
            }
         }
      }

      /// <summary>
      /// The allowed range for the tolerance comes from the two Criteria constants named in the
      /// Units attribute.
      /// </summary>
      [Category("Miscellaneous"), DisplayName("Point Tolerance"), Description("A setting specifying how close points (e.g. support points, load points, ends of beams) \r\nmay be placed before they are combined."),
      Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.SPECIFIED_RANGE, Criteria.LOW_NODE_TOLERANCE, Criteria.HIGH_NODE_TOLERANCE)]
      public double NodalTolerance
      {
         get
         {
            return WrappedCriteria.NodalTolerance;
         }
         set
         {
            if (!DoubleUtility.Equals(this.NodalTolerance, value))
            {
               Criteria cCurrent = new Criteria(WrappedCriteria);
               cCurrent.NodalTolerance = value;

               VP.Controller.ModifyCriteria(WrappedCriteria, cCurrent);
            }
         }
      }

      [Category("License"), DisplayName("Licensed To")]
      public string LicensedTo
      {
         get
         {
            // The license rows have getters only and read static licensee data, independent of the
            // wrapped criteria.
            return LicenseeInformation.Engineer;
         }
      }

      [Category("License"), DisplayName("Company")]
      public string Company
      {
         get
         {
            return LicenseeInformation.Company;
         }
      }

      [Category("License"), DisplayName("License Type")]
      public string LicenseType
      {
         get
         {
            return LicenseeInformation.LicenseText(LicenseeInformation.License);
         }
      }

      /// <summary>
      /// Matches the property name exactly. Any name without a table returns null, so no label
      /// mapping is supplied for it.
      /// </summary>
      public override IReadOnlyDictionary<string, Enum> EnumConverter(string propertyName)
      {
         if (propertyName == "Type")
         {
            return mProjectStructureTypeMap;
         }
         else if (propertyName == "Risk")
         {
            return mProjectRiskCategoryMap;
         }
         else if (propertyName == "ECategory")
         {
            return mIBCSeismicCategoryMap;
         }
         else if (propertyName == "OverlapThickness")
         {
            return mOverlapMap;
         }
         else if (propertyName == "System")
         {
            return mCoordinateActionMap;
         }
         else if (propertyName == "MeshType")
         {
            return mMeshTypeMap;
         }
         else
         {
            return null;
         }
      }

      public override bool Visible(string propertyName, string categoryName)
      {
         // Rows not listed in the switch stay visible.
         bool visible = true;

         switch (propertyName)
         {
            case "Type5Irreg":
               // The Type 5 irregularity row is shown only for seismic design category C and is
               // hidden for A, B, D, E and F.
               visible = this.ECategory == SeismicDesignCategory.C;
               break;
            case "MeshApproximateElementCount":
               // The element count matters only for a user-defined mesh, so the row is hidden for
               // Coarse, Medium and Fine.
               visible = MeshType == MeshDensityType.UserDefined;
               break;
            case "InsideSlab":
               visible = true;
               break;
            case "ConcreteEFactor":
               // Returns at once: the concrete factor row is shown only when the model's material
               // is a Concrete instance. This reads the project model, so it needs a project to be
               // loaded.
               return VP.Controller.Project.Model.Material is Concrete;
         }

         return visible;
      }

      /// <summary>
      /// The mesher options and the notes are edited in their dialogs, the model's material is
      /// picked from the material library.
      /// </summary>
      public override void ShowDialog(string propertyName)
      {
         // The copy is made before the switch, but only the Options and ProjectNotes cases use it.
         Criteria cCurrent = new Criteria(WrappedCriteria);
         switch (propertyName)
         {
            case "Options":
               MesherOptions options = ProjectSettingsDialogs.EditMeshOptions(WrappedCriteria.MesherOptions);
               // A null result, or a result equal to the current options, leaves the criteria
               // untouched and skips ModifyCriteria.
               if (options == null || options == WrappedCriteria.MesherOptions)
                  return;
               // Only the mesher options on the copy change; every other criteria field is carried
               // over as is.
               cCurrent.MesherOptions = options;
               break;
            case "Material":
               // The material is not part of the criteria. A non-null pick goes to ChangeMaterial,
               // and the case returns before the criteria hand-off below.
               Material material = MaterialDialog.Show(VP.Controller.Project.Model.Material);
               if (material != null)
                  VP.Controller.ChangeMaterial(material);
               return;
            case "ProjectNotes":
               // The text dialog is seeded with the full raw notes, not the one-line summary that
               // the ProjectNotes getter returns.
               string notes = ProjectSettingsDialogs.EditText("Project Notes", WrappedCriteria.ProjectNotes);
               // A null result, or text identical to the current notes, means there is nothing to
               // apply.
               if (notes == null || notes == WrappedCriteria.ProjectNotes)
                  return;
               cCurrent.ProjectNotes = notes;
               break;
            default:
               // Any other property name opens no dialog and makes no change.
               return;
         }
         // Only the Options and ProjectNotes cases reach this point, each with exactly one field
         // changed on the copy.
         VP.Controller.ModifyCriteria(WrappedCriteria, cCurrent);
      }

      public override bool CategoryStartsExpanded(string categoryName)
      {
         // The two listed categories start collapsed; every other category uses the base class's
         // choice.
         switch (categoryName)
         {
            case ("Nonlinear Analysis"): return false;
            case ("IBC Seismic Loading"): return false;
         }
         return base.CategoryStartsExpanded(categoryName);
      }
   }
}
