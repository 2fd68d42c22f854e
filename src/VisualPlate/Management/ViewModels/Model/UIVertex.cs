/*
 * Presents one vertex for editing, holding a renamed clone as a pending template while leaving the
 * wrapped vertex unchanged. Its location wrapper can also produce a template, which Template
 * adopts when no rename is pending.
 */
namespace IXRARIX.VisualPlate.Management.ViewModels.Model
{
    using IXRARIX.Data;
    using IXRARIX.VisualPlate.Data.Structure;
    using System.ComponentModel;

    [DisplayName("Vertex")]
    public class UIVertex : UIObject
    {
        
        public UIVertex(Vertex v)
        {
            mWrappedVertex = v;
            mTemplate = null;
            mLocation = new UILocation(v, "Vertex");
        }
       
        [Category("General")]
        public string Name
        {
            get { return mWrappedVertex.Name; }
            // Only a differing name clones the vertex.
            set
            {
                mTemplate = null;
                if (value != Name)
                {
                    mTemplate = (Vertex)mWrappedVertex.Clone();
                    mTemplate.Name = value;
                }
            }
        }

        public UILocation Location
        {
            get { return mLocation; }
        }

        [Browsable(false)]
        public Vertex WrappedVertex
        {
            get { return mWrappedVertex; }
        }

        [Browsable(false)]
        public Vertex Template
        {
            // When only the location was edited, its template is reused if it is a Vertex and
            // cached here; ClearTemplates clears both.
            get
            {
                if (mTemplate == null && mLocation.Template != null)
                {
                    mTemplate = mLocation.Template as Vertex;
                }
                return mTemplate;
            }
        }

        public void ClearTemplates()
        {
            mTemplate = null;
            mLocation.Template = null;
        }

        private Vertex mWrappedVertex;
        private Vertex mTemplate;
        private UILocation mLocation;
    }
}
