/*
 * Stores one maximum element area with value equality. When saved, the value sits between two
 * copies of a version stamp, so reading can check the stream at both ends.
 */
using System.IO;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Data.TwoD
{
    /// <summary>
    /// A finer mesh around a point: the largest element area the mesher may make there.
    /// Immutable; equal refinements compare equal.
    /// </summary>
    public partial class MeshRefinement
    {
        private const int cVersion = 20220316;

        public MeshRefinement(double maximumElementArea)
        {
            MaximumElementArea = maximumElementArea;
        }

        public MeshRefinement(BinaryReader stream)
        {
            // The version read here is handed to DoubleCheckVersion after the value, pairing with
            // the two stamps Write puts around it.
            int version = stream.CheckVersion(nameof(MeshRefinement), cVersion);
            MaximumElementArea = stream.ReadDouble();
            stream.DoubleCheckVersion(version);
        }

        public double MaximumElementArea { get; }

        public string IsValid()
        {
            // Zero and negative areas both fail here. Builder turns zero into null, so zero means
            // no refinement there.
            return MaximumElementArea > 0 ? null : "The refined element area must be greater than zero.";
        }

        public void Write(BinaryWriter stream)
        {
            stream.Write(cVersion);
            stream.Write(MaximumElementArea);
            stream.Write(cVersion);
        }

        /// <summary>
        /// The area is compared exactly, so values that differ in any bit are unequal. GetHashCode
        /// uses the same value, so equal refinements hash alike.
        /// </summary>
        public override bool Equals(object obj) => obj is MeshRefinement r && r.MaximumElementArea == MaximumElementArea;

        public override int GetHashCode() => MaximumElementArea.GetHashCode();

        /// <summary>
        /// Static object.Equals treats two nulls as equal and one null as unequal before it calls
        /// the override.
        /// </summary>
        public static bool operator ==(MeshRefinement a, MeshRefinement b) => Equals(a, b);

        public static bool operator !=(MeshRefinement a, MeshRefinement b) => !Equals(a, b);
    }
}
