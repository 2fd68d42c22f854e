using System.Threading;

namespace IXRARIX.FEA.Model
{
    /// <summary>
    /// An object of the analysis model. Every model object and load case draws its ID from one
    /// counter, so an ID names one object whatever its kind.
    /// </summary>
    public abstract class ModelObject
    {
        private static int sLastID;

        protected ModelObject(string productID)
        {
            ID = NextID();
            ProductID = productID;
        }

        //--------------------------------------------------------------------------
        internal static int NextID() => Interlocked.Increment(ref sLastID);

        public int ID { get; }

        /// <summary>
        /// The name the object was given by the program that built the model.
        /// </summary>
        public string ProductID { get; set; }
    }
}
