namespace IXRARIX.Data
{
    /// <summary>
    /// The record of an edit as the framework's collections fill it: the objects they modified
    /// or removed, and why an edit was refused. A program's change type implements it.
    /// </summary>
    public interface IChange
    {
        /// <summary>
        /// Why the edit was refused; null while it is not.
        /// </summary>
        string ErrorMsg { get; set; }

        void Modify(BaseData data);

        /// <summary>
        /// Deletes data from the project and records it.
        /// </summary>
        void Remove(BaseData data);
    }
}
