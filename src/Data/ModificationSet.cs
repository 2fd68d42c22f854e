using System.Collections.Generic;

namespace IXRARIX.Data
{
    /// <summary>
    /// An edit of a project object: the object and the edited copy to assign to it.
    /// </summary>
    public class ModificationPair<T> where T : BaseData
    {
        public ModificationPair(T original, T template)
        {
            Original = original;
            Template = template;
        }

        public T Original { get; }

        public T Template { get; }
    }

    public static class ModificationPair
    {
        public static ModificationPair<T> Create<T>(T original, T template) where T : BaseData
            => new ModificationPair<T>(original, template);
    }

    /// <summary>
    /// Edits made together: a collection validates them as one before it applies any.
    /// </summary>
    public class ModificationSet<T> : List<ModificationPair<T>> where T : BaseData
    {
    }
}
