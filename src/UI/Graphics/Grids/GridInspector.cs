using System;
using IXRARIX.UI.Inspector;

namespace IXRARIX.UI.Graphics.Grids
{
    /// <summary>
    /// Shows the snap grid's settings; after each edit the owner's callback tells the views.
    /// </summary>
    public class GridInspector : SingleInspector
    {
        private readonly Action mModified;

        /// <summary>
        /// With canSnap false the grid is only drawn, never snapped to.
        /// </summary>
        public GridInspector(Action modified, bool canSnap) : base(SnapGrid.Grid)
        {
            mModified = modified;
            SnapGrid.Grid.CanSnap = canSnap;
        }

        /// <summary>
        /// Another project brings its own grid.
        /// </summary>
        public void OnChange(bool projectChanged)
        {
            if (projectChanged)
                Refresh();
        }

        public override void OnObjectsModified()
        {
            base.OnObjectsModified();
            mModified?.Invoke();
        }
    }
}
