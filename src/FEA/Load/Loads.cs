using IXRARIX.Core.Engineering;
using IXRARIX.FEA.Model;

namespace IXRARIX.FEA.Load
{
    /// <summary>
    /// A load of a load case, with the service case it came from.
    /// </summary>
    public abstract class BaseLoad
    {
        protected BaseLoad(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public CombinationCase CaseInfo { get; set; }
    }

    /// <summary>
    /// A force (DX, DY, DZ) or moment (RX, RY, RZ) on a node, in the global axes.
    /// </summary>
    public class NodalLoad : BaseLoad
    {
        public NodalLoad(string name, Node node, GlobalDOF direction, double magnitude) : base(name)
        {
            Node = node;
            Direction = direction;
            Magnitude = magnitude;
        }

        public Node Node { get; }
        public GlobalDOF Direction { get; }
        public double Magnitude { get; }
    }

    /// <summary>
    /// A pressure (force per area) on a plate in a global direction (DX, DY or DZ), given at each
    /// corner in node order and varying linearly between them.
    /// </summary>
    public class PlateLoad : BaseLoad
    {
        public PlateLoad(string name, Plate plate, GlobalDOF direction, double[] cornerPressures) : base(name)
        {
            Core.Utility.Debugging.AssertCondition(cornerPressures.Length == plate.Nodes.Count && direction <= GlobalDOF.DZ, "one pressure per plate corner, in DX, DY or DZ");
            Plate = plate;
            Direction = direction;
            CornerPressures = cornerPressures;
        }

        public Plate Plate { get; }
        public GlobalDOF Direction { get; }
        public double[] CornerPressures { get; }
    }

    /// <summary>
    /// A load on part of a member: a concentrated force or moment at StartOffset, or a force or
    /// moment per length from StartOffset to EndOffset, uniform or varying linearly from
    /// StartMagnitude to EndMagnitude. Offsets are distances from Node1. The direction is in the
    /// global axes, or with IsLocal in the member's local axes (DX along local x and so on). A
    /// projected load is given per length of the member projected normal to its direction.
    /// Temperature loads put no force on the member.
    /// </summary>
    public class MemberLoad : BaseLoad
    {
        public MemberLoad(string name, Member member, MemberLoadType type, GlobalDOF direction, bool isLocal, bool isProjected,
            double startMagnitude, double endMagnitude, double startOffset, double endOffset) : base(name)
        {
            Member = member;
            Type = type;
            Direction = direction;
            IsLocal = isLocal;
            IsProjected = isProjected;
            StartMagnitude = startMagnitude;
            EndMagnitude = endMagnitude;
            StartOffset = startOffset;
            EndOffset = endOffset;
        }

        public Member Member { get; }
        public MemberLoadType Type { get; }
        public GlobalDOF Direction { get; }
        public bool IsLocal { get; }
        public bool IsProjected { get; }
        public double StartMagnitude { get; }
        public double EndMagnitude { get; }
        public double StartOffset { get; }
        public double EndOffset { get; }
    }
}
