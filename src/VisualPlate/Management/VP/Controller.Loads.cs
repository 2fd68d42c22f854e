using System.Collections.Generic;
using System.Linq;
using IXRARIX.Data;
using IXRARIX.Data.Load;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Management
{
    /// <summary>
    /// The controller's edits of the service cases, the factored combinations and the loads. Each
    /// is one change; false when it is refused (and reported) or no project is open.
    /// </summary>
    public partial class Controller
    {
        #region Loads

        /// <summary>
        /// A null name takes the next free one.
        /// </summary>
        public bool AddServiceCase(string name, LoadSource source) =>
            Edit(ChangeType.Data, c => Project.LoadManager.AddServiceCase(name, source, c));

        public bool AddFactoredCombination(FactoredCombination combination) =>
            Edit(ChangeType.Data, c => Project.LoadManager.AddFactoredCombination(combination, c));

        public bool ModifyFactoredCombination(FactoredCombination original, FactoredCombination template) =>
            Edit(ChangeType.Data, c => Project.LoadManager.ModifyFactoredCombination(original, template, c));

        /// <summary>
        /// Puts load (on an object of the model) into serviceCase.
        /// </summary>
        public bool AddLoad(ServiceCase serviceCase, Load load) =>
            Edit(ChangeType.Data, c => Project.LoadManager.AddLoad(serviceCase, load, Project.Model, c));

        /// <summary>
        /// A load on each selected object that takes one, in serviceCase: a uniform pressure on an
        /// area, a force per length along a line stiffener, a force on a load point, each of
        /// magnitude (negative down).
        /// </summary>
        public bool AddLoadsOnSelection(ServiceCase serviceCase, double magnitude)
        {
            if (!IsProjectOpen)
                return false;
            var loads = new List<Load>();
            foreach (var o in Project.AllSelectableModelObjects.Where(o => o.IsSelected))
            {
                switch (o)
                {
                    case Area area: loads.Add(new AreaLoad(area) { StartPressure = magnitude, EndPressure = magnitude }); break;
                    case Member member when member.Source == MemberSource.LineStiffener: loads.Add(new MemberLoad(member, magnitude, 0.0, 0.0)); break;
                    case LoadPoint point: loads.Add(new PointLoad(point, magnitude, 0.0, 0.0)); break;
                }
            }
            return Edit(ChangeType.Data, c =>
            {
                if (loads.Count == 0)
                    c.ErrorMsg = "Select the areas, line stiffeners or load points to load.";
                foreach (Load load in loads.TakeWhile(l => c.ErrorMsg == null))
                    Project.LoadManager.AddLoad(serviceCase, load, Project.Model, c);
            });
        }

        /// <summary>
        /// Assigns edited copies (templates) to their loads, as the load view models make them.
        /// </summary>
        public bool ModifyLoads<T>(ModificationSet<T> loads) where T : Load =>
            Edit(ChangeType.Data, c => Project.LoadManager.ModifyLoads(loads, Project.Model, c));

        /// <summary>
        /// Deletes service cases (with their loads), factored combinations and loads.
        /// </summary>
        public bool DeleteLoads(IEnumerable<BaseData> items) =>
            Edit(ChangeType.Data, c =>
            {
                foreach (BaseData item in items)
                {
                    if (item is ServiceCase || item is FactoredCombination || item is Load)
                        c.Remove(item);
                }
            });

        #endregion
    }
}
