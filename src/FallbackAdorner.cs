/*
 * Adorner that paints one image at half opacity in the bottom-right corner of the element it
 * decorates, set in by a small margin. CreateNewAdorner gives another element an identical adorner
 * with the same image, and the overlay ignores hit testing so input reaches the element
 * underneath.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Zalvazo.Interfaces;

namespace Zalvazo.Branding.Mainstream
{
    public class FallbackAdorner : System.Windows.Documents.Adorner, ISelfCreatingAdorner
    {
        const double ImageMargin = 3;

        ImageSource m_image = null;

        #region Constructors

        public FallbackAdorner(UIElement adornedElement, ImageSource image):
            base(adornedElement)
        {
            m_image = image;
            this.Opacity = 0.50;
            // Not hit-testable, so mouse input passes through the overlay to the adorned element.
            IsHitTestVisible = false;
        }

        public Adorner CreateNewAdorner(UIElement adornedElement)
        {
            return new FallbackAdorner(adornedElement, m_image);
        }
        #endregion

        protected override void OnRender(DrawingContext drawingContext)
        {
            // Position follows the element's DesiredSize from the measure pass, not the size it
            // was finally given.
            Rect adornedElementRect = new Rect(this.AdornedElement.DesiredSize);

            // The 3-unit margin insets the image from both edges: a 100x40 element and a 16x16
            // image give a rect at (81, 21).
            Rect imageRect = new Rect(
                adornedElementRect.Width - m_image.Width - ImageMargin,
                adornedElementRect.Height - m_image.Height - ImageMargin,
                m_image.Width,
                m_image.Height);

            drawingContext.DrawImage(m_image, imageRect);
        }
    }
}
