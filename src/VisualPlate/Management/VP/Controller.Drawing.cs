using System;
using System.Collections.Generic;
using IXRARIX.Core.Interfaces;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Inspectors.Model;
using IXRARIX.VisualPlate.Management.ViewModels.Model;

namespace IXRARIX.VisualPlate.Management
{
    /// <summary>
    /// The objects that the model view's draw modes place at the clicked points. Each kind has a
    /// template of the open project, which the Modify tab shows while its draw mode is on; a new
    /// object takes its properties. Each addition is one change, taken back whole when the model
    /// refuses it.
    /// </summary>
    public partial class Controller
    {
        #region Members

        private Project mTemplatesProject;
        private UIArea mAreaTemplate;
        private UITemplateBeam mLineStiffenerTemplate;
        private UITemplateLineSupport mLineSupportTemplate;
        private UITemplatePointSupport mPointSupportTemplate;
        private UITemplateLoadPoint mLoadPointTemplate;

        /// <summary>
        /// The templates of another project are made anew: from the model's next templates
        /// (which carry on the last object's properties when the preferences say so), a beam's
        /// and a wall's with the section and material that a member built from them takes. They
        /// have no name until the user gives them one (AddNamed).
        /// </summary>
        private void MakeTemplates()
        {
            if (mTemplatesProject == Project)
                return;
            mTemplatesProject = Project;
            Area area = Project.Model.NextAreaTemplate;
            area.Name = null;
            mAreaTemplate = new UIArea(area);
            Member beam = Project.Model.NextLineStiffenerTemplate;
            mLineStiffenerTemplate = new UITemplateBeam(Member.BuildFromTemplate(beam.Node1, beam.Node2, null, beam), null);
            Member wall = Project.Model.NextLineSupportTemplate;
            mLineSupportTemplate = new UITemplateLineSupport(Member.BuildFromTemplate(wall.Node1, wall.Node2, null, wall), null);
            mPointSupportTemplate = new UITemplatePointSupport(new PointSupport { Name = null });
            mLoadPointTemplate = new UITemplateLoadPoint(new LoadPoint { Name = null }, null);
        }

        #endregion

        #region Templates

        //--------------------------------------------------------------------------
        public UIArea AreaTemplate
        {
            get
            {
                MakeTemplates();
                return mAreaTemplate;
            }
        }

        public UITemplateBeam LineStiffenerTemplate
        {
            get
            {
                MakeTemplates();
                return mLineStiffenerTemplate;
            }
        }

        public UITemplateLineSupport LineSupportTemplate
        {
            get
            {
                MakeTemplates();
                return mLineSupportTemplate;
            }
        }

        public UITemplatePointSupport PointSupportTemplate
        {
            get
            {
                MakeTemplates();
                return mPointSupportTemplate;
            }
        }

        public UITemplateLoadPoint LoadPointTemplate
        {
            get
            {
                MakeTemplates();
                return mLoadPointTemplate;
            }
        }

        #endregion

        #region Drawing

        //--------------------------------------------------------------------------
        /// <summary>
        /// The object that add makes takes its template's name, numbered on (Col-A1, Col-A2...) as
        /// the DXF import names from its templates; a template with no name names as the model
        /// does.
        /// </summary>
        private void AddNamed(StructureObject template, Action add)
        {
            if (!string.IsNullOrEmpty(template.Name))
                Project.Model.SetSmartNamePrefix(template, template.Name);
            add();
            Project.Model.SetSmartNamePrefix(template, null);
        }

        /// <summary>
        /// An area through the corners; one inside another area may become a hole.
        /// </summary>
        public bool AddArea(IEnumerable<IPoint3D> corners) =>
            Edit(ChangeType.Data, c => AddNamed(AreaTemplate.WrappedArea, () => Project.Model.AddArea(corners, AreaTemplate.WrappedArea, c)));

        /// <summary>
        /// A beam (line stiffener) from p1 to p2.
        /// </summary>
        public bool AddLineStiffener(IPoint3D p1, IPoint3D p2) =>
            Edit(ChangeType.Data, c => AddNamed(LineStiffenerTemplate.WrappedMember, () => Project.Model.AddLineStiffener(p1, p2, LineStiffenerTemplate.WrappedMember, c)));

        /// <summary>
        /// A wall (line support) from p1 to p2.
        /// </summary>
        public bool AddLineSupport(IPoint3D p1, IPoint3D p2) =>
            Edit(ChangeType.Data, c => AddNamed(LineSupportTemplate.WrappedMember, () => Project.Model.AddLineSupport(p1, p2, LineSupportTemplate.WrappedMember, c)));

        /// <summary>
        /// A column (point support) at p.
        /// </summary>
        public bool AddPointSupport(IPoint3D p) =>
            Edit(ChangeType.Data, c => AddNamed(PointSupportTemplate.WrappedSupport, () => Project.Model.AddPointSupport(p, c, PointSupportTemplate.WrappedSupport)));

        public bool AddLoadPoint(IPoint3D p) =>
            Edit(ChangeType.Data, c => AddNamed(LoadPointTemplate.WrappedLoadPoint, () => Project.Model.AddLoadPoint(p, c, LoadPointTemplate.WrappedLoadPoint)));

        #endregion

    }
}
