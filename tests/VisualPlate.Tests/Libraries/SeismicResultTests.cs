using System.Data;
using System.Linq;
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
    }
}
