using IXRARIX.UI.Inspector;

namespace IXRARIX.VisualPlate.Inspectors.Model
{
	/// <summary>
	/// This inspector is used by all template line supports
	/// </summary>
	public class TemplateLineSupportInspector : SingleInspector
	{
		/// <summary>
		/// Holds the same object passed to the base, typed for access to Template and Update.
		/// </summary>
		UITemplateLineSupport mUIWall;

		public TemplateLineSupportInspector(UITemplateLineSupport uiMember) : base(uiMember)
		{
			mUIWall = uiMember;
		}

		public override void OnObjectsModified()
		{
			// Only a pending template is applied; with none, only the base handling runs.
			if (mUIWall.Template != null)
				mUIWall.Update(mUIWall.Template);

			base.OnObjectsModified();
		}
	}
}
