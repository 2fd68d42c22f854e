/*
 * Describes a masonry material by its specified compressive strength f'm, block type and grout
 * spacing, with an ID string that, per its Description, joins those three.
 */
using System;
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;
using System.ComponentModel;

namespace IXRARIX.Data.Materials
{
    public interface IMasonry : IMaterial
    {
        [Description("Identifies this masonry matrial. Usually in the form:\r\n" +
            "{f'm_block type_grout spacing}")]
        string ID { get; }

        [DisplayName("f'm")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [Description("Specified compressive strength of masonry")]
        double Fm { get; }

        /// <summary>
        /// Block type and grout spacing use types from Masonry, so their allowed values are fixed
        /// there.
        /// </summary>
        [DisplayName("Block Type")]
        [Description("Categorizes the type of block used.")]
        Masonry.BlockType Type { get; }

        [DisplayName("Grout Spacing")]
        [Description("How often are cells grouted?")]
        Masonry.Grout GroutSpacing { get; }
    }

}
