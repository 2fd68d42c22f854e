// Stand-in for the DirectX view of the Ab3d toolkit (Ab3d.DXEngine's DXViewportView), which is
// outside code: it shows its WPF Viewport3D with WPF's own renderer, and renders it to a bitmap.
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Ab3d.DirectX.Controls
{
    public class DXViewportView : Border
    {
        public DXViewportView(Viewport3D viewport)
        {
            Viewport3D = viewport;
            Child = viewport;
        }

        public Viewport3D Viewport3D { get; }

        /// <summary>
        /// The view as a bitmap of width by height device-independent pixels at the resolution;
        /// the multisampling is the renderer's and is not used here.
        /// </summary>
        public BitmapSource RenderToBitmap(int width, int height, int preferedMultisampling, double dpiX, double dpiY)
        {
            var bitmap = new RenderTargetBitmap(Math.Max(1, (int)(width * dpiX / 96)), Math.Max(1, (int)(height * dpiY / 96)), dpiX, dpiY, PixelFormats.Pbgra32);
            bitmap.Render(Viewport3D);
            return bitmap;
        }
    }
}
