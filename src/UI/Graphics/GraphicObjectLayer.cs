using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media.Media3D;
using IXRARIX.UI.Filters;

namespace IXRARIX.UI.Graphics
{
    /// <summary>
    /// A group of visuals of one kind (and of sub-layers) in a 3D view. A layer is shown while its
    /// parent is and while its filter's flag (a bool setting named filterFlagName) is on; it draws
    /// its visuals again when a setting of its filter changes.
    /// </summary>
    public class GraphicObjectLayer : ModelVisual3D
    {
        public enum DrawingQualityType
        {
            LINE_VIEW_QUALITY,
            TRANSPARENT_LINE_VIEW_QUALITY,
            PICTURE_VIEW_QUALITY,
            TRANSPARENT_PICTURE_VIEW_QUALITY,
            /// <summary>
            /// As the filter chooses.
            /// </summary>
            NORMAL_QUALITY
        }

        private readonly IBaseFilter mFilter;
        private readonly string mFilterFlagName;
        private bool mFlagOn = true;

        //--------------------------------------------------------------------------
        public GraphicObjectLayer(string name, GraphicObjectLayer parent, IBaseFilter filter, string filterFlagName = null)
        {
            Name = name;
            Parent = parent;
            mFilter = filter;
            mFilterFlagName = filterFlagName;
            parent?.Children.Add(this);
            if (mFilter != null)
            {
                mFilter.PropertyChanged += visiblePropertyChanged;
                mFlagOn = FlagOn(mFilter);
            }
        }

        //--------------------------------------------------------------------------
        public string Name { get; }

        public GraphicObjectLayer Parent { get; }

        /// <summary>
        /// How the visuals of this layer are drawn; NORMAL_QUALITY leaves it to the filter.
        /// </summary>
        public DrawingQualityType DrawingQuality { get; set; } = DrawingQualityType.NORMAL_QUALITY;

        /// <summary>
        /// The layer is shown: its parent is and its filter flag is on.
        /// </summary>
        public virtual bool Visible => mFlagOn && (Parent == null || Parent.Visible);

        //--------------------------------------------------------------------------
        private bool FlagOn(IBaseFilter filter)
        {
            if (string.IsNullOrEmpty(mFilterFlagName))
                return true;
            return filter.GetType().GetProperty(mFilterFlagName)?.GetValue(filter) as bool? ?? true;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Called when a setting of the filter changed: the layer's visuals are drawn again.
        /// </summary>
        protected virtual void visiblePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is IBaseFilter filter)
                UpdateFilterVisiblity(filter);
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Takes the layer's flag from the filter and draws its visuals and sub-layers again.
        /// </summary>
        public void UpdateFilterVisiblity(IBaseFilter filter)
        {
            mFlagOn = FlagOn(filter);
            foreach (Visual3D child in Children.ToList())
            {
                if (child is BaseVisual3D visual)
                    visual.Update();
                else if (child is GraphicObjectLayer layer)
                    layer.UpdateFilterVisiblity(filter);
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// The visuals of this layer and its sub-layers that are shown now.
        /// </summary>
        public IEnumerable<BaseVisual3D> VisibleVisualObjects()
        {
            foreach (Visual3D child in Children.ToList())
            {
                if (child is BaseVisual3D visual && visual.CurrentlyVisible)
                    yield return visual;
                else if (child is GraphicObjectLayer layer)
                    foreach (BaseVisual3D inner in layer.VisibleVisualObjects())
                        yield return inner;
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Takes every visual out of this layer and its sub-layers, which stay.
        /// </summary>
        public void RemoveAllVisuals()
        {
            foreach (Visual3D child in Children.ToList())
            {
                if (child is BaseVisual3D visual)
                    visual.RemoveVisual();
                else if (child is GraphicObjectLayer layer)
                    layer.RemoveAllVisuals();
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Stops this layer and its sub-layers listening to their filters, before they are dropped.
        /// </summary>
        public void UnsubscribeAllHandlers()
        {
            if (mFilter != null)
                mFilter.PropertyChanged -= visiblePropertyChanged;
            foreach (GraphicObjectLayer layer in Children.OfType<GraphicObjectLayer>())
                layer.UnsubscribeAllHandlers();
        }
    }
}
