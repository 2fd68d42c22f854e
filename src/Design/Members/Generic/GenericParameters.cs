namespace IXRARIX.Design.Members.Generic
{
    /// <summary>
    /// The design parameters of a member group of a generic material: no design code, so only the
    /// common parameters (deflection limits, bracing, K factors...) apply.
    /// </summary>
    public static class GenericParameters
    {
        public sealed class Builder : ParametersBuilder
        {
            /// <summary>
            /// A generic member has no allowable or strength design to choose, so the load summary
            /// is not needed.
            /// </summary>
            public Builder(LoadCaseSummary summary)
            {
            }

            public override MemberDesignType DesignType => MemberDesignType.Generic;
        }
    }
}
