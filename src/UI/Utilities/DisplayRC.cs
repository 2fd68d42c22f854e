namespace IXRARIX.UI.Utilities
{
    /// <summary>
    /// A case in a drop-down list, shown by the name given to it.
    /// </summary>
    public class DisplayRC<T>
    {
        public DisplayRC(T rc, string name)
        {
            Case = rc;
            Name = name;
        }

        public T Case { get; set; }
        public string Name { get; }

        public override string ToString() => Name;
    }
}
