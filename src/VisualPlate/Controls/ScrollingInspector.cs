using System.Windows.Controls;
using IXRARIX.UI.Inspector;

namespace IXRARIX.VisualPlate.Controls
{
    /// <summary>
    /// An inspector's rows in a panel that scrolls when they are more than it holds.
    /// </summary>
    public class ScrollingInspector : ScrollViewer
    {
        private readonly InspectorControl mControl = new InspectorControl();

        public ScrollingInspector()
        {
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            Content = mControl;
        }

        public IInspector Inspector
        {
            get => mControl.Inspector;
            set => mControl.Inspector = value;
        }
    }
}
