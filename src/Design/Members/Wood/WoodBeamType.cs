/*
 * Support conditions for a wood beam: simply supported, continuous or cantilever.
 */
namespace IXRARIX.Design.Members.Wood
{
    public enum WoodBeamType
    {
        SimplySupported, 
        
        Continuous, 
        
        Cantilever
    }
}
