using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using IXRARIX.Data;
using IXRARIX.UI.Graphics;
using IXRARIX.UI.Utilities;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Management;

namespace IXRARIX.VisualPlate.Graphics.Views
{
    /// <summary>
    /// A tab that shows the shared graphics viewport: it adopts the viewport while it is shown,
    /// selects what is clicked in it, and zooms to an object.
    /// </summary>
    public abstract class BaseView : UserControl
    {
        #region View

        protected GraphicsViewport mViewport;

        public void SetView(GraphicsViewport viewport)
        {
            mViewport = viewport;
        }

        /// <summary>
        /// Takes the viewport from the view that showed it.
        /// </summary>
        public void AdoptView()
        {
            if (mViewport.Parent is ContentControl owner && owner != this)
                owner.Content = null;
            Content = mViewport;
            mViewport.ActiveView = this;
        }

        public void ReleaseView()
        {
            if (Content == mViewport)
                Content = null;
            if (mViewport.ActiveView == this)
                mViewport.ActiveView = null;
        }

        public virtual void OnChange(Change change)
        {
        }

        #endregion

        #region Visuals and Zoom

        //--------------------------------------------------------------------------
        /// <summary>
        /// The visual of the object in this view.
        /// </summary>
        protected virtual VPBaseVisual3D VisualOf(BaseData data) => data.Visual as VPBaseVisual3D;

        public void ZoomToObject(BaseData data) => mViewport.ZoomToVisual(VisualOf(data));

        public void StartZoomBox() => mViewport.StartZoomBox();

        public virtual void Escape() => mViewport.Escape();

        public virtual List<FrameworkElement> GetContextMenu => new List<FrameworkElement>
        {
            new MenuItem { Command = UICommands.ZoomToFit },
            new MenuItem { Command = UICommands.ZoomArea },
        };

        #endregion

        #region Mouse

        //--------------------------------------------------------------------------
        /// <summary>
        /// A click on the visual (null: on nothing), at the point of the model's plane: the object
        /// becomes the selection, or is added to or taken from it with toggle; a click on nothing
        /// clears the selection.
        /// </summary>
        internal virtual void OnViewClick(BaseVisual3D hit, Point3D? planePoint, bool toggle)
        {
            BaseData data = hit?.DataObject;
            if (data is IXRARIX.VisualPlate.Data.Results.Result result)
                data = result.DataObject;
            if (data == null)
            {
                if (!toggle)
                    VP.Controller.ChangeSelection(new BaseData[0]);
            }
            else if (toggle)
                VP.Controller.ToggleSelection(data);
            else
                VP.Controller.ChangeSelection(data);
        }

        internal virtual void OnViewMouseMove(Point3D? planePoint)
        {
        }

        #endregion
    }
}
