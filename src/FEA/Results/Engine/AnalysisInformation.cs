/*
 * Holds summary figures from an analysis run: degree-of-freedom and stiffness-matrix sizes, node,
 * member, plate and spring counts, the stiffness diagonal extremes, locked DOFs and the lowest
 * frequencies. Fields are filled through property setters, then Freeze is called to fix them.
 * After that, every setter throws before touching its field, while all getters keep working.
 * Nothing clears the frozen flag, so each instance is filled once and then read.
 */
using IXRARIX.Core.Utility;

using System.Collections.Generic;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;

namespace IXRARIX.FEA.Results.Engine {
    public class AnalysisInformation {
        /// <summary>
        /// One-way flag: only Freeze writes it, and it is never set back to false.
        /// </summary>
        private bool mIsFrozen;
        private int mTotalDegreesOfFreedom;
        private int mNumberOfTermsInStiffnessMatrix;
        private int mNumberOfNodesInFEMModel;
        private int mNumberOfMembersInFEModel;
        private int mNumberOfUniqueMembersInFEModel;
        private int mNumberOfPlatesInFEModel;
        private int mNumberOfUniquePlatesInFEModel;
        private int mNumberOfSpringsInFEModel;
        private double mMaximumStiffnessDiagonal;
        private double mMinimumStiffnessDiagonal;
        private int mDOFSThatWereLocked;

        /// <summary>
        /// Kept as an immutable list so the getter can hand out the stored instance itself, and
        /// callers cannot change the frequencies behind a frozen object.
        /// </summary>
        private ImmutableList<double> mLowestFrequencies;

        /// <summary>
        /// Starts unfrozen with every figure at zero and no frequencies. An instance frozen before
        /// any setter runs therefore reports zeros and an empty list rather than failing.
        /// </summary>
        public AnalysisInformation ()
        {
            mIsFrozen = false;
            mTotalDegreesOfFreedom = 0;
            mNumberOfTermsInStiffnessMatrix = 0;
            mNumberOfNodesInFEMModel = 0;
            mNumberOfMembersInFEModel = 0;
            mNumberOfUniqueMembersInFEModel = 0;
            mNumberOfPlatesInFEModel = 0;
            mNumberOfUniquePlatesInFEModel = 0;
            mNumberOfSpringsInFEModel = 0;
            mMaximumStiffnessDiagonal = 0;
            mMinimumStiffnessDiagonal = 0;
            mDOFSThatWereLocked = 0;

            mLowestFrequencies = ImmutableList<double>.Empty;
        }

        /// <summary>
        /// Calling this more than once is harmless because it only sets the flag again. There is no
        /// matching unfreeze.
        /// </summary>
        public void Freeze()
        {
            mIsFrozen = true;
        }

        public bool IsFrozen => mIsFrozen;

        /// <summary>
        /// Shared guard that every setter calls before assigning. Once frozen, a failed assignment
        /// leaves the previous value in place.
        /// </summary>
        private void CheckFreeze ()
        {
            if (IsFrozen)
            {
                throw new IXRARIXException("Frozen analysis information cannot be modified.");
            }
        }

        /// <summary>
        /// Each property from here on follows the same shape: the getter returns the field, and the
        /// setter runs CheckFreeze and then stores the value.
        /// </summary>
        public int TotalDegreesOfFreedom
        {
            get => mTotalDegreesOfFreedom;
            set
            {
                CheckFreeze();
                mTotalDegreesOfFreedom = value;
            }
        }

        public int NumberOfTermsInStiffnessMatrix
        {
            get => mNumberOfTermsInStiffnessMatrix;
            set
            {
                CheckFreeze();
                mNumberOfTermsInStiffnessMatrix = value;
            }
        }

        public int NumberOfNodesInFEMModel
        {
            get => mNumberOfNodesInFEMModel;
            set
            {
                CheckFreeze();
                mNumberOfNodesInFEMModel = value;
            }
        }

        public int NumberOfMembersInFEModel
        {
            get => mNumberOfMembersInFEModel;
            set
            {
                CheckFreeze();
                mNumberOfMembersInFEModel = value;
            }
        }

        public int NumberOfUniqueMembersInFEModel
        {
            get => mNumberOfUniqueMembersInFEModel;
            set
            {
                CheckFreeze();
                mNumberOfUniqueMembersInFEModel = value;
            }
        }

        public int NumberOfPlatesInFEModel
        {
            get => mNumberOfPlatesInFEModel;
            set
            {
                CheckFreeze();
                mNumberOfPlatesInFEModel = value;
            }
        }

        public int NumberOfUniquePlatesInFEModel
        {
            get => mNumberOfUniquePlatesInFEModel;
            set
            {
                CheckFreeze();
                mNumberOfUniquePlatesInFEModel = value;
            }
        }

        public int NumberOfSpringsInFEModel
        {
            get => mNumberOfSpringsInFEModel;
            set
            {
                CheckFreeze();
                mNumberOfSpringsInFEModel = value;
            }
        }

        public double MaximumStiffnessDiagonal
        {
            get => mMaximumStiffnessDiagonal;
            set
            {
                CheckFreeze();
                mMaximumStiffnessDiagonal = value;
            }
        }

        public double MinimumStiffnessDiagonal
        {
            get => mMinimumStiffnessDiagonal;
            set
            {
                CheckFreeze();
                mMinimumStiffnessDiagonal = value;
            }
        }

        public int DOFSThatWereLocked
        {
            get => mDOFSThatWereLocked;
            set
            {
                CheckFreeze();
                mDOFSThatWereLocked = value;
            }
        }

        /// <summary>
        /// Exposed as a read-only list but accepts any IReadOnlyList on set.
        /// </summary>
        public IReadOnlyList<double> LowestFrequencies
        {
            get => mLowestFrequencies;
            set
            {
                CheckFreeze();
                // The incoming list is converted into the immutable field type, so later changes
                // to the caller's own list do not reach this object.
                mLowestFrequencies = value.ToImmutableOrEmpty();

            }
        }
    }
}
