/*
 * Layers design results. A check point is tied to a demand parent, and a single result holds a
 * unity and titles. A design check holds errors, warnings and the worst unity, and its generic
 * form adds a typed result list constrained to ICheckResult.
 */
using System.Collections.Generic;

using IXRARIX.Design.Model;

namespace IXRARIX.Design.Results
{
    public interface ICheckPoint
    {
        DemandParent Parent { get; }
    }

    public interface ICheckResult
    {
        CheckUnity Unity { get; }
        ICheckPoint Point { get; }
        string CheckTitle { get; }
        string DemandTitle { get; }
        string CapacityTitle { get; }
    }

    public interface IDesignCheck
    {
        IReadOnlyList<string> Errors { get; }
        IReadOnlyList<string> Warnings { get; }
        double WorstUnity { get; }
    }

    public interface IDesignCheck<T> : IDesignCheck where T : ICheckResult
    {
        IReadOnlyList<T> Checks { get; }
    }
}
