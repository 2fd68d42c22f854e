using System.Linq;
using IXRARIX.Data;
using IXRARIX.VisualPlate.Data.Results;

namespace IXRARIX.VisualPlate.Graphics.Views
{
    /// <summary>
    /// The results tab: the results of the visible result case in the shared viewport; an
    /// object is shown by its result's visual.
    /// </summary>
    public class ResultView : BaseView
    {
        #region Methods

        protected override VPBaseVisual3D VisualOf(BaseData data) =>
            mViewport.ResultLayers.VisibleVisualObjects().OfType<VPBaseVisual3D>()
                     .FirstOrDefault(v => v.DataObject == data || (v.DataObject as Result)?.DataObject == data);

        #endregion
    }
}
