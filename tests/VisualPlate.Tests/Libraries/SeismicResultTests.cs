using System;
using System.Data;
using System.Linq;
using IXRARIX.Core.Units;
using IXRARIX.Data.Load;
using IXRARIX.Data.Load.ASCE7;
using Xunit;

namespace VisualPlate.Tests.Libraries
{
    [Collection("Library statics")]
    public class SeismicResultTests
    {
        [Fact]
        public void ForcesTableListsTheLevelsTopDownInDisplayUnits()
        {
            // Two storeys of 12 ft (internal inches and kips): wx*hx^k over the sum gives Cvx, times V gives Fx.
            var levels = new[]
            {
                new DistributionOfForces.ForceAtLevel(0, 100.0, 144.0, 1200.0, 1.0 / 3.0, 10.0),
                new DistributionOfForces.ForceAtLevel(1, 100.0, 288.0, 2400.0, 2.0 / 3.0, 20.0)
            };
            var distribution = new DistributionOfForces(0.3, 1.0, 30.0, 3600.0, levels);

            DataTable table = distribution.GetForcesTable();

            Assert.Equal("Vertical Distribution of Forces", table.TableName);
            Assert.Equal(new[] { "Name", "wx (K)", "hx (ft)", "wx*hx^k", "Cv", "Force (K)" },
                table.Columns.Cast<DataColumn>().Select(c => c.Caption));
            Assert.Equal(new object[] { "Level 2", 100.0, 24.0, 2400.0, 2.0 / 3.0, 20.0 }, table.Rows[0].ItemArray);
            Assert.Equal("Level 1", table.Rows[1]["Name"]);
            Assert.Equal(12.0, (double)table.Rows[1]["hx"], 9);

            // The grid puts every value under one heading.
            Assert.All(distribution.BrowsableProperties(), p => Assert.Equal("Distribution of Forces", p.Category));
        }

        [Fact]
        public void DesignCategoryAndPeriodRecordsDisplayTheirValues()
        {
            var category = new DesignCategory(1.2, 1.5, "see Table 11.4-2", 1.2, 0.9, 0.8, 0.6, "II",
                SeismicDesignCategory.D, SeismicDesignCategory.C, SeismicDesignCategory.D);

            Assert.Equal("1.5 (see Table 11.4-2)", category.DisplayValue(nameof(category.Fv), false));
            Assert.Equal("1.2", category.DisplayValue(nameof(category.Fa), false));
            Assert.Equal("C", category.SDCShortDisplay);
            var shown = category.BrowsableProperties().Select(p => p.ID).ToList();
            Assert.Contains(nameof(category.SDCDisplay), shown);
            Assert.DoesNotContain(nameof(category.SDC), shown);

            // A blank footnote adds nothing.
            var plain = new DesignCategory(1.0, 1.5, " ", 1, 1, 1, 1, "I", SeismicDesignCategory.A, SeismicDesignCategory.A, SeismicDesignCategory.A);
            Assert.Equal("1.5", plain.DisplayValue(nameof(plain.Fv), false));

            var period = new ApproximatePeriodMethod(0.42, 0.028, 360.0, 0.8);
            Assert.Equal("Approximate Period, Eq. 12.8-7", period.Mode);
            Assert.Equal("Building Period", period.Category(nameof(period.Ta)));
            Assert.Equal("Details", period.Category(nameof(period.Hn)));
            Assert.Equal("30 ft", period.DisplayValue(nameof(period.Hn), true));
        }
    }
}
