/*
 * Carries the area loads, members, plates and criteria that AreaLoadController.Generate reads;
 * Generate builds one generator per load and keeps only non-membrane plates as load targets.
 */
using IXRARIX.Core.Utility;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Structure;
using System.Collections.Generic;
using System.Linq;

namespace IXRARIX.VisualPlate.Data.LoadGeneration
{
    internal class LoadGenerationInput
    {
        private readonly IEnumerable<AreaLoad> mLoads;
        private readonly IEnumerable<Member> mMembers;
        private readonly IEnumerable<Plate> mPlates;
        private readonly Criteria mCriteria;

        internal LoadGenerationInput(IEnumerable<AreaLoad> loads, IEnumerable<Member> members, IEnumerable<Plate> plates, Criteria criteria)
        {
            Debugging.AssertObject(loads, "loads sent to LoadGenerationInput");
            Debugging.AssertObject(members, "members sent to LoadGenerationInput");
            Debugging.AssertObject(plates, "plates to LoadGenerationInput");

            // Each sequence is copied into a new list, so a deferred query runs once here and
            // later changes to the caller's collections do not show through the properties.
            mLoads = loads.ToList();
            mMembers = members.ToList();
            mPlates = plates.ToList();
            mCriteria = criteria;
        }

        public IEnumerable<AreaLoad> Loads => this.mLoads;
        public IEnumerable<Member> Members => this.mMembers;
        public IEnumerable<Plate> Plates => this.mPlates;
        public Criteria Criteria => this.mCriteria;

    }
}
