using IXRARIX.Core.Interfaces;

namespace IXRARIX.Core.Engineering.MemberMesh
{
    /// <summary>
    /// A member end point as the member mesher sees it.
    /// </summary>
    public interface INode : IPoint3D, IID
    {
    }

    /// <summary>
    /// A member as the member mesher sees it: its end nodes, and whether it is split where other
    /// members cross it.
    /// </summary>
    public interface IMember : IID
    {
        INode Node1 { get; }

        INode Node2 { get; }

        bool ConnectCrossings { get; }
    }
}
