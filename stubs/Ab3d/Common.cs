// Stand-in for the namespaces of the Ab3d 3D toolkit's common library that the program imports
// (Ab3d.Common and its 3D mouse event manager), which is outside code. The program calls none of
// their members; the event manager's event source type is all that is named here.
namespace Ab3d.Common.EventManager3D
{
    /// <summary>
    /// A source of 3D mouse events for the toolkit's event manager: the visual that raises them.
    /// </summary>
    public class VisualEventSource3D
    {
    }
}
