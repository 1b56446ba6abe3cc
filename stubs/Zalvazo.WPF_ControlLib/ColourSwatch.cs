// Stand-in for the host's WPF control library (Zalvazo.WPF_ControlLib), written from this project's callers.
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Zalvazo.WPF_ControlLib
{
    public class ColourEventArgs : EventArgs
    {
        public ColourEventArgs(Color colour)
        {
            Colour = colour;
        }

        public Color Colour { get; private set; }
    }

    /// <summary>
    /// A grid of colour cells, hues across and from bright to dark down. Pressing the left button
    /// raises MouseClickOverColour, moving with it held raises MouseDragOverColour, each with the
    /// colour of the cell under the mouse.
    /// </summary>
    public class ColourSwatch : FrameworkElement
    {
        private const int Columns = 12;
        private const int Rows = 8;

        public event EventHandler<ColourEventArgs> MouseClickOverColour;
        public event EventHandler<ColourEventArgs> MouseDragOverColour;

        protected override void OnRender(DrawingContext drawingContext)
        {
            double width = ActualWidth / Columns;
            double height = ActualHeight / Rows;
            for (int column = 0; column < Columns; ++column)
                for (int row = 0; row < Rows; ++row)
                    drawingContext.DrawRectangle(new SolidColorBrush(CellColour(column, row)), null, new Rect(column * width, row * height, width, height));
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            CaptureMouse();
            if (MouseClickOverColour != null)
                MouseClickOverColour(this, new ColourEventArgs(ColourAt(e.GetPosition(this))));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (IsMouseCaptured && MouseDragOverColour != null)
                MouseDragOverColour(this, new ColourEventArgs(ColourAt(e.GetPosition(this))));
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            ReleaseMouseCapture();
        }

        /// <summary>The colour of the cell at a point; points outside the swatch take the nearest cell.</summary>
        private Color ColourAt(Point point)
        {
            int column = (int)(point.X * Columns / Math.Max(ActualWidth, 1));
            int row = (int)(point.Y * Rows / Math.Max(ActualHeight, 1));
            return CellColour(Math.Min(Math.Max(column, 0), Columns - 1), Math.Min(Math.Max(row, 0), Rows - 1));
        }

        /// <summary>Full-saturation hue of the column, at a brightness falling by row.</summary>
        private static Color CellColour(int column, int row)
        {
            double hue = column * 6.0 / Columns;
            double value = 1.0 - (double)row / Rows;
            double rising = value * (hue - Math.Floor(hue));
            double falling = value - rising;
            double r, g, b;
            switch ((int)hue)
            {
                case 0: r = value; g = rising; b = 0; break;
                case 1: r = falling; g = value; b = 0; break;
                case 2: r = 0; g = value; b = rising; break;
                case 3: r = 0; g = falling; b = value; break;
                case 4: r = rising; g = 0; b = value; break;
                default: r = value; g = 0; b = falling; break;
            }
            return Color.FromRgb((byte)(r * 255), (byte)(g * 255), (byte)(b * 255));
        }
    }
}
