using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Units;
using IXRARIX.Data;
using IXRARIX.Data.Management;
using IXRARIX.Data.Materials;
using IXRARIX.VisualPlate.Data;

namespace IXRARIX.VisualPlate.Management
{
    /// <summary>
    /// What the shell asks of the controller: the main window's joining, the start screen's
    /// boundaries, the selection and its deletion, the project settings, the unit system and the
    /// project's title.
    /// </summary>
    public partial class Controller
    {
        #region Members

        /// <summary>
        /// The selection of the model's objects; a selection changes the view, not the project.
        /// </summary>
        private sealed class ModelSelection : Selection<Change>
        {
            protected override Change BuildSelectionChange() => new Change(ChangeType.Selection);

            protected override bool IsGraphicsVisible(BaseData item) => item.HasVisual;

            protected override void Modify(Change change, BaseData item) => change.Modify(item);

            protected override string PrefixName(BaseData item) => item.Name;
        }

        private readonly ModelSelection mSelection = new ModelSelection();

        #endregion

        #region User Interface

        //--------------------------------------------------------------------------
        /// <summary>
        /// Makes ui the controller's UI once it has joined its parts (the main window after the
        /// start): a project opened before, while another UI was the controller's, reaches it as
        /// another project opened.
        /// </summary>
        public void JoinUI(IControllerUI<Change> ui)
        {
            SetUI(ui);
            if (IsProjectOpen)
                ui.OnChange(ProjectChange);
        }

        /// <summary>
        /// Shows the project in the unit system (US or metric): what the views show is shown again.
        /// </summary>
        public void ChangeUnitSystem(ETUnitSystem system)
        {
            Unit.System = system;
            UI.OnChange(new Change(ChangeType.Units));
        }

        #endregion

        #region Project Title

        //--------------------------------------------------------------------------
        /// <summary>
        /// The project's title: the one its criteria give, else its file's name.
        /// </summary>
        public string SmartProjectTitle
        {
            get
            {
                if (IsProjectOpen && !string.IsNullOrWhiteSpace(Project.Criteria.ProjectTitle))
                    return Project.Criteria.ProjectTitle;
                return mProjectPath != null ? Path.GetFileNameWithoutExtension(mProjectPath) : "Untitled";
            }
        }

        /// <summary>
        /// A setting kept with the project changed outside an edit (the snap grid): the project is
        /// modified.
        /// </summary>
        public void SetModificationWarning() => IsModified = true;

        #endregion

        #region Start Screen Boundaries

        //--------------------------------------------------------------------------
        // The boundaries of the start screen keep the default thickness of a new area.

        public bool AddRectangleBoundary(Point3D center, double width, double height) =>
            Edit(ChangeType.Data, c => Project.Model.AddRectangleBoundary(center, width, height, 0.0, c));

        public bool AddCircleBoundary(Point3D center, double radius) =>
            Edit(ChangeType.Data, c => Project.Model.AddCircleBoundary(center, radius, 0.0, c));

        public bool AddEqualSidePolygon(Point3D center, double radius, int sides, double angle) =>
            Edit(ChangeType.Data, c => Project.Model.AddEqualSidePolygonBoundary(center, radius, sides, angle, 0.0, c));

        #endregion

        #region Criteria and Material

        //--------------------------------------------------------------------------
        /// <summary>
        /// Gives the project's criteria (original) the values of template, which must be valid.
        /// </summary>
        public bool ModifyCriteria(Criteria original, Criteria template)
        {
            CriteriaChange change = new CriteriaChange();
            return Edit(change, c =>
            {
                c.ErrorMsg = template.IsValid();
                if (c.ErrorMsg != null)
                    return;
                change.Compare(original, template);
                original.PrivateProjectAssignment(template);
                // The mesh size follows the element count.
                if (change.MeshChanged)
                    Project.Model.ResetBoundary();
                c.Modify(original);
            });
        }

        /// <summary>
        /// The material of the model's plates (the project settings).
        /// </summary>
        public bool ChangeMaterial(Material material) => Edit(ChangeType.Data, c => Project.Model.ChangeMaterial(material, c));

        #endregion

        #region Selection

        //--------------------------------------------------------------------------
        /// <summary>
        /// Makes items (the model's objects and loads) the whole selection.
        /// </summary>
        public void ChangeSelection(IEnumerable<BaseData> items)
        {
            if (IsProjectOpen)
                UI.OnChange(mSelection.Replace(SelectableObjects, items));
        }

        private IEnumerable<BaseData> SelectableObjects => Project.AllSelectableModelObjects.Cast<BaseData>().Concat(Project.LoadManager.AllLoads);

        public void ChangeSelection(BaseData item) => ChangeSelection(new[] { item });

        #endregion

        #region Deletion

        //--------------------------------------------------------------------------
        /// <summary>
        /// Deletes the selected objects of the model, with what goes with them (their loads...),
        /// and the selected loads.
        /// </summary>
        public bool DeleteSelection() =>
            Edit(ChangeType.Data, c =>
            {
                var selected = Project.AllSelectableModelObjects.Cast<BaseData>().Concat(Project.LoadManager.AllLoads).Where(o => o.IsSelected).ToList();
                if (selected.Count == 0)
                    c.ErrorMsg = "Select the objects or loads to delete.";
                foreach (BaseData item in selected.Where(o => !c.Removed.Contains(o)))
                    c.Remove(item);
            });

        #endregion
    }
}
