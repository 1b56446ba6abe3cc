// Stand-in for the host's helper library (Zalvazo.Helpers), written from this project's callers.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zalvazo.Helpers
{
    public static partial class ImageHelpers
    {
        [Flags]
        public enum ResizeFlags
        {
            None = 0,
            /// <summary>Keeps the aspect ratio: the image fills the size as far as it can, centred.</summary>
            MaintainAspectAndFill = 1,
            /// <summary>The area the image leaves uncovered is transparent (white otherwise).</summary>
            MakeTransparent = 2
        }

        /// <summary>A new width x height copy of the image.</summary>
        public static Bitmap Resize(Bitmap image, int width, int height, ResizeFlags flags)
        {
            Rectangle target = new Rectangle(0, 0, width, height);
            if ((flags & ResizeFlags.MaintainAspectAndFill) != 0)
            {
                double scale = Math.Min((double)width / image.Width, (double)height / image.Height);
                int w = (int)Math.Round(image.Width * scale), h = (int)Math.Round(image.Height * scale);
                target = new Rectangle((width - w) / 2, (height - h) / 2, w, h);
            }

            Bitmap resized = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (Graphics graphics = Graphics.FromImage(resized))
            {
                graphics.Clear((flags & ResizeFlags.MakeTransparent) != 0 ? Color.Transparent : Color.White);
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(image, target);
            }
            return resized;
        }
    }
}
