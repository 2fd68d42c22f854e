/*
 * Lists task error codes, from general and model errors to solver, memory and NaN failures, with
 * Cancel last at value 12.
 */
using IXRARIX.Core.Utility;

namespace IXRARIX.FEA
{
    public enum ETTaskError
    {
        ERROR,
        BAD_MODEL,
        CONVERGENCE_FAILED,
        EIGENVALUES_FAILED,
        MODALSUPERPOSITION_FAILED,
        NONPOSITIVE_DEFINITE_STIFFNESS,
        NOT_ENOUGH_MEMORY_FOR_DECOMPOSITION,
        INTERVAL_HALVING_WAS_REQUIRED,
        EQUATION_SETUP_FAILED,
        RIGIDDIAPHRAGM_FAILED,
        SUPERPOSITION_FAILURE,
        NANS,
        Cancel
    };
}
