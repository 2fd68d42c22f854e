namespace IXRARIX.UI.Graphics
{
    /// <summary>
    /// The kind of view the user is looking at.
    /// </summary>
    public enum GraphicMode { Model, Results, ReportView, MemberGraph, Design }
}
