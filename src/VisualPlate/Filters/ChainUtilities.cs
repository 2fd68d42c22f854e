using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.VisualPlate.Filters
{
    public static class ChainUtilities
    {
        //--------------------------------------------------------------------------
        /// <summary>
        /// The lines in chain order, each starting where the one before ends, taken as directed
        /// (start to end); null when they do not make one open chain (a gap, a branch or a loop).
        /// </summary>
        public static IEnumerable<T> GetOpenChain<T>(IEnumerable<T> lines) where T : ILine3D
        {
            List<T> rest = lines.ToList();
            if (rest.Count == 0)
                return null;
            List<T> starts = rest.Where(l => !rest.Any(o => !ReferenceEquals(o, l) && o.EndPoint.IsSamePosition(l.StartPoint))).ToList();
            if (starts.Count != 1)
                return null;
            var chain = new List<T> { starts[0] };
            rest.Remove(starts[0]);
            while (rest.Count > 0)
            {
                IPoint3D end = chain[chain.Count - 1].EndPoint;
                List<T> next = rest.Where(l => l.StartPoint.IsSamePosition(end)).ToList();
                if (next.Count != 1)
                    return null;
                chain.Add(next[0]);
                rest.Remove(next[0]);
            }
            return chain;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Every way of taking one item of each sequence, in order: {a, b} x {c, d} gives
        /// (a, c), (a, d), (b, c), (b, d).
        /// </summary>
        public static IEnumerable<IEnumerable<T>> CartesianProduct<T>(this IEnumerable<IEnumerable<T>> sequences)
        {
            IEnumerable<IEnumerable<T>> products = new[] { Enumerable.Empty<T>() };
            foreach (IEnumerable<T> sequence in sequences)
            {
                IEnumerable<T> items = sequence;
                products = products.SelectMany(p => items, (p, item) => p.Concat(new[] { item })).ToList();
            }
            return products;
        }
    }
}
