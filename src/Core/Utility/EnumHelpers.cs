using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;

namespace IXRARIX.Core.Utility
{
    /// <summary>
    /// Lists of enum values and their display names.
    /// </summary>
    public static class EnumHelpers
    {
        /// <summary>
        /// The values of T in declaration order.
        /// </summary>
        public static IEnumerable<T> EnumerateEnum<T>() where T : struct, Enum
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }

        /// <summary>
        /// The values of T, listed once on first use; isThreadSafe is passed on to Lazy.
        /// </summary>
        public static Lazy<IReadOnlyList<T>> BuildLazyCollection<T>(bool isThreadSafe = true) where T : struct, Enum
        {
            return new Lazy<IReadOnlyList<T>>(() => EnumerateEnum<T>().ToList().AsReadOnly(), isThreadSafe);
        }

        /// <summary>
        /// The [Description] of the value, else its name with underscores and camel case turned
        /// into spaces ("Dead_Loads" gives "Dead Loads").
        /// </summary>
        public static string GetNiceName(this Enum value)
        {
            string name = value.ToString();
            FieldInfo field = value.GetType().GetField(name, BindingFlags.Public | BindingFlags.Static);
            var description = field?.GetCustomAttribute<DescriptionAttribute>();
            if (description != null)
                return description.Description;
            return name.Replace('_', ' ').SplitCamelCase();
        }
    }

    /// <summary>
    /// Small functional helpers and string helpers used across the program.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// f(value): lets a value, null included, flow into an expression.
        /// </summary>
        public static TResult Map<T, TResult>(this T value, Func<T, TResult> f) => f(value);

        /// <summary>
        /// f(value) when the condition holds, else value.
        /// </summary>
        public static T MapIf<T>(this T value, bool condition, Func<T, T> f) => condition ? f(value) : value;

        /// <summary>
        /// Runs action on value and returns value.
        /// </summary>
        public static T Tee<T>(this T value, Action<T> action)
        {
            action(value);
            return value;
        }

        /// <summary>
        /// Runs a deferred query now and keeps its result.
        /// </summary>
        public static IReadOnlyList<T> Execute<T>(this IEnumerable<T> source) => source.ToList().AsReadOnly();

        /// <summary>
        /// True when the sequence holds two values that are not equal.
        /// </summary>
        public static bool Varies<T>(this IEnumerable<T> source, IEqualityComparer<T> comparer = null)
        {
            return source.Distinct(comparer ?? EqualityComparer<T>.Default).Skip(1).Any();
        }

        /// <summary>
        /// The items up to and including the first that matches.
        /// </summary>
        public static IEnumerable<T> TakeUntilInclusive<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            foreach (T item in source)
            {
                yield return item;
                if (predicate(item))
                    yield break;
            }
        }

        /// <summary>
        /// A sequence holding only the value.
        /// </summary>
        public static IEnumerable<T> SequenceOne<T>(this T value)
        {
            yield return value;
        }

        /// <summary>
        /// "DeadLoads" gives "Dead Loads": a space before each capital that follows a small letter
        /// or a digit.
        /// </summary>
        public static string SplitCamelCase(this string text)
        {
            var result = new StringBuilder(text.Length + 8);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (i > 0 && char.IsUpper(c) && (char.IsLower(text[i - 1]) || char.IsDigit(text[i - 1])))
                    result.Append(' ');
                result.Append(c);
            }
            return result.ToString();
        }

        /// <summary>
        /// Breaks the text into lines of at most width characters, at spaces where there are any.
        /// </summary>
        public static string WordWrap(this string text, int width)
        {
            var result = new StringBuilder();
            foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
            {
                if (result.Length > 0)
                    result.Append(Environment.NewLine);
                int lineLength = 0;
                foreach (string word in paragraph.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    if (lineLength > 0 && lineLength + 1 + word.Length > width)
                    {
                        result.Append(Environment.NewLine);
                        lineLength = 0;
                    }
                    else if (lineLength > 0)
                    {
                        result.Append(' ');
                        lineLength++;
                    }
                    result.Append(word);
                    lineLength += word.Length;
                }
            }
            return result.ToString();
        }
    }

    /// <summary>
    /// Sequence builders (the names follow the MoreLinq library).
    /// </summary>
    public static class MoreLinq
    {
        /// <summary>
        /// head followed by tail.
        /// </summary>
        public static IEnumerable<T> cons<T>(T head, IEnumerable<T> tail)
        {
            yield return head;
            foreach (T item in tail)
                yield return item;
        }

        public static IEnumerable<T> Enumerate<T>(params T[] items) => items.Enumerate();

        /// <summary>
        /// The items as a plain sequence (an array is not exposed as such).
        /// </summary>
        public static IEnumerable<T> Enumerate<T>(this IEnumerable<T> items)
        {
            foreach (T item in items)
                yield return item;
        }

        /// <summary>
        /// The items as an immutable list, empty for null.
        /// </summary>
        public static System.Collections.Immutable.ImmutableList<T> ToImmutableOrEmpty<T>(this IEnumerable<T> items)
        {
            return items == null ? System.Collections.Immutable.ImmutableList<T>.Empty : System.Collections.Immutable.ImmutableList.CreateRange(items);
        }
    }
}
