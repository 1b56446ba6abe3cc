/*
 * Adorner that paints one image, fully opaque, in the bottom-right corner of the element it
 * decorates. CreateNewAdorner builds a twin for another element that shares the same image, so one
 * configured instance can act as a template.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Zalvazo.Interfaces;

namespace Zalvazo.Branding.Mainstream.Adorners
{
    public class ExclamationAdorner : System.Windows.Documents.Adorner, ISelfCreatingAdorner
    {
        const double ImageMargin = 0;

        ImageSource m_image = null;

        #region Constructors

        public ExclamationAdorner(UIElement adornedElement, ImageSource image) :
            base(adornedElement)
        {
            m_image = image;
            this.Opacity = 1.00;
            // Not hit-testable, so mouse input passes through the overlay to the adorned element.
            IsHitTestVisible = false;
        }

        public Adorner CreateNewAdorner(UIElement adornedElement)
        {
            return new ExclamationAdorner(adornedElement, m_image);
        }
        #endregion

        protected override void OnRender(DrawingContext drawingContext)
        {
            // Placement comes from the element's DesiredSize, the size it asked for when measured,
            // not the size it was finally given.
            Rect adornedElementRect = new Rect(this.AdornedElement.DesiredSize);

            // With a zero margin the image sits flush with the corner: a 100x40 element and a
            // 16x16 image give a rect at (84, 24).
            Rect imageRect = new Rect(
                adornedElementRect.Width - m_image.Width - ImageMargin,
                adornedElementRect.Height - m_image.Height - ImageMargin,
                m_image.Width,
                m_image.Height);

            drawingContext.DrawImage(m_image, imageRect);
        }
    }
}
