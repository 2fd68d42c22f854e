/*
 * Lets a property grid edit the exposure and restraint of a slab design without changing the
 * EnvironmentalParameters it was given. A caller reads Template after an edit, where null means
 * nothing differs from the original. Before the next edit, the caller passes the accepted
 * parameters to ResetTemplate.
 */
using System.ComponentModel;
using IXRARIX.Data;
using IXRARIX.Design.Members.Concrete;

namespace IXRARIX.Design.Plates.Concrete
{
    /// <summary>
    /// Grid editor of the environmental parameters, on the original/template pattern: getters read
    /// the original, each setter puts a fresh copy of the original with the one change in
    /// Template. The properties show only for an ACI 350 specification.
    /// </summary>
    [DisplayName("Environmental Structures")]
    public class UIEnviroParameters : UIObject
    {
        public UIEnviroParameters(EnvironmentalParameters parameters, ConcreteCodes.Specification code)
        {
            ResetTemplate(parameters, code);
        }

        [Browsable(false)]
        public EnvironmentalParameters Template { get { return mTemplate; } }

        public void ResetTemplate(EnvironmentalParameters parameters, ConcreteCodes.Specification code)
        {
            mOriginal = parameters;
            mCode = code;
            // Clearing here keeps a change made against the previous parameters from being read as
            // a change to the new ones.
            mTemplate = null;
        }

        [Category("Environmental Structures"), DisplayName("Exposure")]
        [Description("Environmental exposure of the structure, which sets the permissible stress in the reinforcement (ACI 350).")]
        public EnvironmentalExposure Exposure
        {
            get { return mOriginal.Exposure; }
            set
            {
                // Cleared first, so picking the value the original already has leaves Template
                // null rather than holding a copy equal to it.
                mTemplate = null;
                if (Exposure != value)
                    mTemplate = mOriginal.WithExposure(value);
            }
        }

        [Category("Environmental Structures"), DisplayName("Restraint")]
        [Description("Degree of restraint against shrinkage and temperature movement, which sets the minimum shrinkage and temperature reinforcement (ACI 350).")]
        public EnvironmentalRestraint Restraint
        {
            get { return mOriginal.Restraint; }
            set
            {
                // The copy starts from mOriginal, not from an earlier Template, so editing
                // Restraint after Exposure keeps only the Restraint change.
                mTemplate = null;
                if (Restraint != value)
                    mTemplate = mOriginal.WithRestraint(value);
            }
        }

        public override bool Visible(string propertyName, string categoryName)
        {
            // A property that base.Visible hides stays hidden under ACI 350 as well.
            return ConcreteCodes.IsACI350Spec(mCode) && base.Visible(propertyName, categoryName);
        }

        private EnvironmentalParameters mOriginal;
        private EnvironmentalParameters mTemplate;
        private ConcreteCodes.Specification mCode;
    }
}
