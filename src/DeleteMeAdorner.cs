/*
 * Draws a delete marker, a white circle with a black cross, near the top-right corner of an
 * element, and can create copies of itself for other elements.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Zalvazo.Interfaces;

namespace Zalvazo.Branding.Mainstream
{
    public class DeleteMeAdorner : Adorner, ISelfCreatingAdorner
    {
        public DeleteMeAdorner(UIElement adornedElement) : base(adornedElement)
        {
            // Tooltips on the marker are switched off, though CreateNewAdorner still copies the
            // ToolTip value to each new instance.
            ToolTipService.SetIsEnabled(this, false);
        }
        public Adorner CreateNewAdorner(UIElement adornedElement)
        {
            var newAdorner = new DeleteMeAdorner(adornedElement) {ToolTip = ToolTip};

            return newAdorner;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            Rect adornedElementSize = new Rect(AdornedElement.DesiredSize);

            var brush = new SolidColorBrush(Colors.White);
            var pen = new Pen(new SolidColorBrush(Colors.Black), 1.5);
            const double CIRCLE_RADIUS = 8;
            
            // With radius 8, the center lies 10 units left of and below the top-right corner: for
            // an element 100 wide it is (90, 10), so the circle stays 2 units inside both edges.
            Point cornerPos = (Point)(adornedElementSize.TopRight - new Point(CIRCLE_RADIUS + 2, -(CIRCLE_RADIUS + 2)));
            // The cross fills an 8-unit square centered on the circle, half the circle's diameter.
            Rect crossRenderRect = new Rect(new Point(cornerPos.X - (CIRCLE_RADIUS / 2.0), cornerPos.Y - (CIRCLE_RADIUS / 2.0)), new Size(CIRCLE_RADIUS, CIRCLE_RADIUS));

            
            drawingContext.DrawEllipse (brush, pen, cornerPos, CIRCLE_RADIUS, CIRCLE_RADIUS);

            drawingContext.DrawLine(pen, crossRenderRect.TopLeft, crossRenderRect.BottomRight);

            drawingContext.DrawLine(pen, crossRenderRect.TopRight, crossRenderRect.BottomLeft);
        }
    }
    
}
