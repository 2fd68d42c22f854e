using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Interfaces;
using IXRARIX.Data;
using IXRARIX.FEA.Load;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Data.Structure.Model;

namespace IXRARIX.VisualPlate.Data.Loads
{
    /// <summary>
    /// A line load along the whole length of a member (a line stiffener or a line support): a
    /// force along Z and moments about X and Y, each per length and uniform.
    /// </summary>
    public class MemberLoad : ComponentLoad
    {
        private const int cVersion = 20240601;

        private Member mMember;

        public MemberLoad()
            : base("Line Load", 0.0, 0.0, 0.0)
        {
        }

        public MemberLoad(Member member, double fz, double mx, double my)
            : base(member.Name, fz, mx, my)
        {
            mMember = member;
        }

        public MemberLoad(MemberLoad toCopy)
            : base(toCopy)
        {
            mMember = toCopy.mMember;
        }

        public Member Member => mMember;

        protected override BaseData LoadedObject => mMember;

        /// <summary>
        /// The whole load along dof: its value per length times the member's length.
        /// </summary>
        public double Resultant(GlobalDOF dof) => Component(dof) * mMember.Length;

        public override string MissingObject(IReadonlyModel model) =>
            model.AllMembers.Contains(mMember) ? null : "Member " + mMember?.Name + " is not in the project.";

        /// <summary>
        /// The analysis loads on the member's segments (in order, from its first node), times
        /// factor: for each component that is not zero, a uniform load over each whole segment.
        /// </summary>
        public IEnumerable<FEA.Load.MemberLoad> ToFEA(string name, IEnumerable<FEA.Model.Member> segments, double factor)
        {
            var loads = new List<FEA.Load.MemberLoad>();
            foreach (GlobalDOF dof in Directions.Where(d => Component(d) != 0.0))
            {
                double w = Component(dof) * factor;
                foreach (FEA.Model.Member segment in segments)
                    loads.Add(new FEA.Load.MemberLoad(name, segment, MemberLoadType.MEMBER_UNIFORM, dof, false, false, w, w, 0.0, segment.Node1.DistanceTo(segment.Node2)));
            }
            return loads;
        }

        public override void Write(BinaryWriter stream)
        {
            stream.Write(cVersion);
            base.Write(stream);
            stream.Write(mMember.ID);
            stream.Write(cVersion);
        }

        public override void Read(BinaryReader stream, IReadReference project)
        {
            int version = stream.CheckVersion(nameof(MemberLoad), cVersion);
            base.Read(stream, project);
            mMember = project.FindObjectByID<Member>(stream.ReadInt32());
            stream.DoubleCheckVersion(version);
        }
    }
}
