namespace IXRARIX.Core.Utility
{
    /// <summary>
    /// A value, or the reason there is none.
    /// </summary>
    public sealed class Return<T>
    {
        private Return(T value, string error)
        {
            Value = value;
            Error = error;
        }

        public static Return<T> Failure(string error) => new Return<T>(default, error);

        public T Value { get; }

        /// <summary>
        /// Null when there is a value.
        /// </summary>
        public string Error { get; }

        public bool HasValue => Error == null;
    }
}
