using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using IXRARIX.Data;
using IXRARIX.UI.Inspector;
using Xunit;

namespace VisualPlate.Tests.UI
{
    /// <summary>
    /// The inspector rules the property panels rest on: one row for several objects, sub-objects
    /// and dictionary entries shown as rows of their own, hidden rows left out.
    /// </summary>
    public class InspectorTests
    {
        private class Settings : UIObject
        {
            [Category("General")]
            public double Depth { get; set; }
        }

        private class Item : UIObject
        {
            private readonly Dictionary<string, double> mSpacing = new Dictionary<string, double> { { "X1 =", 1.0 }, { "X2 =", 2.0 } };

            [Category("General")]
            public string Name { get; set; }

            [Category("General")]
            public bool Hidden { get; set; }

            public Settings Settings { get; } = new Settings();

            [Category("Spacing")]
            public Dictionary<string, double> Spacing => new Dictionary<string, double>(mSpacing);

            public override bool Visible(string propertyName, string categoryName) => propertyName != nameof(Hidden);

            public override void SetDynamicValue(string propertyName, string key, object value) => mSpacing[key] = (double)value;
        }

        private class ItemInspector : BaseInspector<Item>
        {
            public ItemInspector(IEnumerable<Item> items) : base(items) { }
            protected override IEnumerable<Item> GetUIObjects() => mObjects;
        }

        [Fact]
        public void SeveralObjectsShareOneRowAndAnEditReachesThemAll()
        {
            var a = new Item { Name = "A" };
            var b = new Item { Name = "B" };
            a.Settings.Depth = b.Settings.Depth = 4.0;
            var rows = new ItemInspector(new[] { a, b }).Items();

            Assert.Equal(new[] { "Name", "Depth", "Spacing[X1 =]", "Spacing[X2 =]" }, rows.Select(r => r.ID));
            Assert.Equal("", rows[0].GetValue());
            Assert.Equal(4.0, rows[1].GetRawValue());

            rows[0].SetValue("C");
            rows[3].SetValue("7.5");
            Assert.Equal("C", a.Name);
            Assert.Equal("C", b.Name);
            Assert.Equal(7.5, a.Spacing["X2 ="]);
            Assert.Equal(7.5, b.Spacing["X2 ="]);
            Assert.Equal(1.0, b.Spacing["X1 ="]);
        }
    }
}
