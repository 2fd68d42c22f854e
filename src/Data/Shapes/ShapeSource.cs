/*
 * Enumerates where a section's shape comes from: a standard parametric shape, a database entry, a
 * rigid link or a custom blob.
 */
using IXRARIX.Core.Utility;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility.Reflection;

namespace IXRARIX.Data.Shapes
{
    public enum ShapeSource { StandardParametric, DatabaseShape, RigidLink, CustomBlob }
}
