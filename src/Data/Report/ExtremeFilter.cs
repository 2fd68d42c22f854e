using System;
using System.Collections.Generic;
using System.Linq;

namespace IXRARIX.Data.Report
{
    /// <summary>
    /// Keeps only the rows that hold extreme values ("extremes only"). Type None keeps every row;
    /// otherwise, in each included column that allows extremes, the rows holding the values chosen
    /// by Included are kept: Max, Min, both, both only when the sign changes (else the larger in
    /// size), or Extreme, the value farthest from zero (High) or nearest to it (Low). Scope
    /// TableWide looks over the whole table, ByObject over the rows of each row object in turn.
    /// Immutable: edit through ToBuilder.
    /// </summary>
    public sealed class ExtremeFilter : IEquatable<ExtremeFilter>
    {
        public static readonly ExtremeFilter None = new ExtremeFilter(ExtremeType.None, Included.MaxAndMin, Scope.TableWide);

        public ExtremeFilter(ExtremeType type, Included included, Scope scope)
        {
            Type = type;
            Included = included;
            Scope = scope;
        }

        public ExtremeType Type { get; }

        public Included Included { get; }

        public Scope Scope { get; }

        public ExtremeFilterBuilder ToBuilder() => new ExtremeFilterBuilder { Type = Type, Included = Included, Scope = Scope };

        public bool Equals(ExtremeFilter other) => other != null && other.Type == Type && other.Included == Included && other.Scope == Scope;

        public override bool Equals(object obj) => Equals(obj as ExtremeFilter);

        public override int GetHashCode() => HashCode.Combine(Type, Included, Scope);

        //------------------------------------------------------------------------------------------

        /// <summary>
        /// The rows kept, in their order. columns are the available indices of the columns looked
        /// at; with none (or Type None) every row is kept.
        /// </summary>
        internal IEnumerable<TableRow> Apply(IReadOnlyList<TableRow> rows, IReadOnlyList<int> columns)
        {
            if (Type == ExtremeType.None || columns.Count == 0)
                return rows;

            var kept = new HashSet<TableRow>();
            var groups = Scope == Scope.ByObject
                ? rows.GroupBy(r => r.DataObject).Select(g => g.ToList())
                : Enumerable.Repeat(rows.ToList(), 1);
            foreach (var group in groups)
            {
                foreach (int c in columns)
                {
                    var numbers = group.Where(r => !double.IsNaN(r.Cell(c)?.Number ?? double.NaN)).ToList();
                    if (numbers.Count > 0)
                        kept.UnionWith(Chosen(numbers, c));
                }
            }
            return rows.Where(kept.Contains);
        }

        private IEnumerable<TableRow> Chosen(List<TableRow> rows, int c)
        {
            TableRow max = rows.MaxBy(r => r.Cell(c).Number);
            TableRow min = rows.MinBy(r => r.Cell(c).Number);
            TableRow far = Math.Abs(max.Cell(c).Number) >= Math.Abs(min.Cell(c).Number) ? max : min;
            switch (Included)
            {
                case Included.Max:
                    return new[] { max };
                case Included.Min:
                    return new[] { min };
                case Included.MaxAndMinIfSignChanges:
                    return max.Cell(c).Number > 0.0 && min.Cell(c).Number < 0.0 ? new[] { max, min } : new[] { far };
                case Included.Extreme:
                    return new[] { Type == ExtremeType.High ? far : rows.MinBy(r => Math.Abs(r.Cell(c).Number)) };
                default:
                    return new[] { max, min };
            }
        }
    }
}
