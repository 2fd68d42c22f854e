using System.IO;
using IXRARIX.Core.Utility;
using IXRARIX.UI.Graphics;
using Xunit;

namespace VisualPlate.Tests.UI
{
    /// <summary>
    /// The name filters of the model filter: prefixes, "!" to hide, "@" for a regular expression.
    /// </summary>
    public class NameFilterTests
    {
        private static NameFilter Filter(string text)
        {
            var filter = new NameFilter();
            filter.SetFilter(text);
            return filter;
        }

        [Fact]
        public void PrefixesShowNegatedPrefixesHideAndAnEmptyFilterShowsAll()
        {
            var show = Filter("A, b2");
            Assert.True(show.IsMatch("A10"));
            Assert.True(show.IsMatch("B21"));
            Assert.False(show.IsMatch("C1"));
            Assert.False(show.IsMatch(null));

            var hide = Filter("!C, D");
            Assert.False(hide.IsMatch("C1"));
            Assert.False(hide.IsMatch("d7"));
            Assert.True(hide.IsMatch("A1"));

            Assert.True(Filter(" ").IsMatch("anything"));
            Assert.True(Filter("!").IsMatch("anything"));
        }

        [Fact]
        public void ARegularExpressionMatchesAnywhereAndABadOneIsRefused()
        {
            var regex = Filter("@^M[0-9]+$");
            Assert.True(regex.IsMatch("M12"));
            Assert.False(regex.IsMatch("M12a"));

            Assert.Throws<IXRARIXException>(() => regex.SetFilter("@[unclosed"));
            Assert.Equal("@^M[0-9]+$", regex.FilterString);
            Assert.True(regex.IsMatch("M3"));
        }

        [Fact]
        public void AFilterReadsBackAsWritten()
        {
            var stream = new MemoryStream();
            Filter("!W, X").Write(new BinaryWriter(stream));
            stream.Position = 0;
            var read = new NameFilter();
            read.Read(new BinaryReader(stream));
            Assert.Equal("!W, X", read.FilterString);
            Assert.False(read.IsMatch("W1"));
        }
    }
}
