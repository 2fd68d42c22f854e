using System.IO;
using IXRARIX.Data.Materials;
using Xunit;

namespace VisualPlate.Tests.Libraries
{
    [Collection("Library statics")]
    public class MaterialTests
    {
        [Fact]
        public void TheShippedLibraryHoldsTheDefaultsAndAProjectKeepsACustomMaterial()
        {
            Material concrete = MaterialDatabase.DB.MaterialFromPath("IXRARIX\\Concrete\\Concrete (F'c = 4 ksi)");
            Assert.True(concrete.IsSameMaterial(Concrete.Default));
            Assert.True(MaterialDatabase.DB.MaterialFromShortName("A992").IsSameMaterial(Steel.Default));

            var builder = concrete.ToBuilder();
            builder.Gamma = 0.0;
            builder.IsCustom = true;
            Material custom = builder.ToMaterial();

            var memory = new MemoryStream();
            using (var writer = new BinaryWriter(memory))
                MaterialFactory.Write(writer, custom);
            Material read = MaterialFactory.Read(new BinaryReader(new MemoryStream(memory.ToArray())));

            Assert.True(read.IsSameMaterial(custom));
            Assert.True(read.IsCustom);
            Assert.False(read.IsSameMaterial(concrete));
            Assert.Null(read.IsValid());
        }
    }
}
