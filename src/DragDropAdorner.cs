/*
 * Shows a translucent drag image over an element, drawn at its own size from the adorner's origin;
 * its position comes only from the adorner's margin.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Zalvazo.Branding.Mainstream
{
    public class DragDropAdorner : Adorner
    {
        private readonly ImageSource m_image;
        private readonly Rect m_rect;

        public DragDropAdorner(UIElement adornedElement, ImageSource image) : base(adornedElement)
        {
            m_image = image;
            m_rect = new Rect(new Size(image.Width, image.Height));
            Opacity = 0.6;
            // Not hit-testable, so the image under the cursor does not take mouse input from the
            // elements beneath it.
            IsHitTestVisible = false;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawImage(m_image, m_rect);
        }
    }
}
