/*
 * Inspects one template beam and routes section and material edits through dialogs.
 * OnObjectsModified first runs the blob dialog or the shape builder when the wrapper asks for one.
 * It then applies the wrapper's pending template, or else its section template, before the base
 * handling. ShowDialog handles the material, parametric, blob and database shape properties. Each
 * accepted result is applied to the wrapper and followed by OnObjectsModified, while null results
 * and other names fall through to the base class.
 */
using System.Linq;
using IXRARIX.UI.Controls;
using IXRARIX.UI.Inspector;
using IXRARIX.VisualPlate.Management;
using IXRARIX.VisualPlate.Management.ViewModels.Model;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.Data.Shapes.Parametric;
using IXRARIX.Data.Shapes.Database;
using IXRARIX.UI.Dialogs.Shapes;

namespace IXRARIX.VisualPlate.Inspectors.Model
{
    public class TemplateBeamInspector : SingleInspector
    {
        private UITemplateBeam mUIMember;

        public TemplateBeamInspector(UITemplateBeam uiMember)
            : base(uiMember)
        {
            mUIMember = uiMember;
        }

        public override void OnObjectsModified()
        {
            if (mUIMember.NeedBlobDialog)
            {
                // The new blob's name is valid only if no line stiffener section in the project
                // already uses it.
                var valid = new System.Func<string, bool>(
                    (name) => VP.Controller.Project.Model.LineStiffeners.Select(m => m.Section)
                                .All(sec => sec.SectionName != name));
                var result = BlobDialog.ShowDialog(validation: valid);
                if (result != null)
                {
                    // The new section is built from the current one plus the dialog result.
                    MemberSection mem = new MemberSection(mUIMember.WrappedMember.Section, result);
                    mUIMember.Update(mem);
                }
            }
            else if (mUIMember.NeedShapeBuilder)
            {
                if (ShapeBuilder.RunShapebuilder(out DB_Base result) is null)
                {
                    if (result != null)
                    {
                        MemberSection mem = new MemberSection(result);
                        mUIMember.Update(mem);
                    }
                }
            }

            // The general template takes priority; the section template is applied only when there
            // is no general one.
            if (mUIMember.Template != null)
                mUIMember.Update(mUIMember.Template);
            else if (mUIMember.SectionTemplate != null)
                mUIMember.Update(mUIMember.SectionTemplate);
            base.OnObjectsModified();
        }



        public override void ShowDialog(string propertyName)
        {
            if (propertyName == "Material")
            {
                var material = IXRARIX.UI.Dialogs.Materials.MaterialDialog.Show(mUIMember.GetMaterial());
                if (material != null)
                {
                    mUIMember.SetMaterial(material);
                    // Returning here skips the base dialog handling; if the dialog returns null,
                    // the method falls through to base.ShowDialog.
                    OnObjectsModified();
                    return;
                }
            }
            else if (propertyName == "ParametricShape")
            {
                var result = ParametricDialog.ShowShapeDialog(mUIMember.WrappedMember.Section.ParametricClone());
                if (result != null)
                {
                    MemberSection mem = new MemberSection(mUIMember.WrappedMember.Section, result);
                    mUIMember.Update(mem);
                    OnObjectsModified();
                    return;
                }
            }
            else if (propertyName == "BlobShape")
            {
                var section = mUIMember.WrappedMember.Section;
                var project = IXRARIX.VisualPlate.Management.VP.Controller.Project;
                var clone = section.BlobClone();
                // Unlike the check in OnObjectsModified, this one skips the section being edited,
                // so keeping its current name is allowed.
                var valid = new System.Func<string, bool>((name) =>
                        project.Model.LineStiffeners.Select(m => m.Section).Where(sec => sec != section).All(sec => sec.SectionName != name));
                var result = BlobDialog.ShowDialog(clone, valid);
                if (result != null)
                {
                    MemberSection mem = new MemberSection(section, result);
                    mUIMember.Update(mem);
                    OnObjectsModified();
                    return;
                }
            }
            else if (propertyName == "DatabaseShape")
            {
                var result = IXRARIX.UI.Dialogs.Shapes.ShapeDialog.Show(mUIMember.WrappedMember.Section.DatabaseClone());
                if (result != null)
                {
                    MemberSection mem = new MemberSection(mUIMember.WrappedMember.Section, result);
                    mUIMember.Update(mem);
                    OnObjectsModified();
                    return;
                }
            }
            // Reached for unhandled property names and for dialogs that returned null.
            base.ShowDialog(propertyName);
        }
    }
}
