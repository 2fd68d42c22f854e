/*
 * Presents a LoadPoint in a property grid without changing it: each edit produces a copy, the
 * Template, that carries just that one change. Name edits go straight into mTemplate. Coordinate
 * edits sit in the nested UILocation's own template, and mesh refinement edits sit in the Builder;
 * the Template getter turns either of these into a LoadPoint copy when it is first read. Update
 * swaps in a new LoadPoint and drops every pending edit, while ClearTemplates only drops the
 * edits.
 */
namespace IXRARIX.VisualPlate.Management.ViewModels.Model
{
    using System.ComponentModel;

    using IXRARIX.Core.Utility;
    using IXRARIX.Core.Utility.Reflection;
    using IXRARIX.Core.Units;
    using IXRARIX.Core.Interfaces;
    using IXRARIX.Data;
    using IXRARIX.Data.TwoD;
    using static IXRARIX.Data.TwoD.MeshRefinement;
    using IXRARIX.VisualPlate.Data.Structure;
    using IXRARIX.VisualPlate.Data.Loads;

    [DisplayName("Load Point")]
    public class UILoadPoint : IXRARIX.Data.UIObject
    {
        private LoadPoint mWrappedLoadPoint;

        private LoadPoint mTemplate;

        private UILocation mUILocation;

        private readonly Builder mMeshRefinement;

        public UILoadPoint(LoadPoint p, LoadCase currentCase)
        {
            Debugging.AssertObject(p, "Line Load sent to UILoadPoint");
            mWrappedLoadPoint = p;
            mTemplate = null;
            mUILocation = new UILocation(p, "Load Point");
            mMeshRefinement = new Builder(p.Refinement);
        }

        [Category("General")]
        public string Name
        {
            get
            {
                return mWrappedLoadPoint.Name;
            }
            set
            {
                // The template is reset first, so typing the current name back cancels a pending
                // edit instead of leaving an old copy behind.
                mTemplate = null;
                if (value != Name)
                {
                    mTemplate = new LoadPoint(mWrappedLoadPoint);
                    mTemplate.Name = value;
                }
            }
        }

        public UILocation Location
        {
            get { return mUILocation; }
        }

        public Builder MeshRefinement
        {
            get { return mMeshRefinement; }
        }

        [Browsable(false)]
        public LoadPoint WrappedLoadPoint
        {
            get
            {
                return mWrappedLoadPoint;
            }
        }

        [Browsable(false)]
        public LoadPoint Template
        {
            get
            {
                // A name edit already held in mTemplate wins. Otherwise a location edit is checked
                // before a refinement edit, so only one kind of change is ever reported. The copy
                // built here stays cached in mTemplate until ClearTemplates or Update runs.
                if (mTemplate == null)
                {
                    if (mUILocation.Template != null)
                    {
                        mTemplate = new LoadPoint(mWrappedLoadPoint);
                        mTemplate.X = mUILocation.Template.X;
                        mTemplate.Y = mUILocation.Template.Y;
                    }
                    else
                    {
                        // A snapshot of the builder is compared with the wrapped refinement; if
                        // they match, there is nothing to report and Template stays null.
                        MeshRefinement refinement = MeshRefinement.ToImmutable();
                        if (refinement != mWrappedLoadPoint.Refinement)
                        {
                            mTemplate = new LoadPoint(mWrappedLoadPoint) { Refinement = refinement };
                        }
                    }
                }
                return mTemplate;
            }
        }

        public void Update(LoadPoint m)
        {
            mWrappedLoadPoint = m;
            mUILocation.Wrapped = m;
            // The builder is reloaded from the new point so that later refinement comparisons are
            // made against it.
            MeshRefinement.Assign(m.Refinement);
            ClearTemplates();
        }

        public void ClearTemplates()
        {
            mTemplate = null;
            mUILocation.Template = null;
        }
    }
}
