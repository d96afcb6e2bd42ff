// Stand-in for HALCON's window (see HObjects.cs): HWindow keeps the part and, since the last
// ClearWindow, the list of what it was shown; HWindowControl paints that list through the part.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace HalconDotNet
{
    /// <summary>One thing the window was shown, with the colour and line width then in force.</summary>
    public class HShown
    {
        public HObject Object;          // image, region or contour
        public string Draw;             // regions: "margin" or "fill"
        public string Text;             // WriteString
        public double Row, Column;      // text position, or a line's start
        public double Row2, Column2;    // a line's end
        public string Color;
        public double LineWidth;
    }

    public class HWindow
    {
        private static readonly string[] ColoredCycle = { "red", "green", "blue", "cyan", "magenta", "yellow", "orange", "pink", "violet", "coral", "gold", "lime" };
        private readonly HWindowControl _control;
        private string _color = "white";
        private int _colored;           // >0: each object takes the next colour of the cycle
        private int _coloredNext;
        private string _draw = "margin";
        private double _lineWidth = 1;
        private double _tRow, _tCol;

        private double _row1, _col1, _row2 = 479, _col2 = 639;     // the part

        public List<HShown> Shown { get; } = new List<HShown>();

        internal HWindow(HWindowControl control)
        {
            _control = control;
        }

        public void SetPart(double row1, double column1, double row2, double column2)
        {
            _row1 = row1;
            _col1 = column1;
            _row2 = row2;
            _col2 = column2;
            _control.Invalidate();
        }

        public void GetPart(out double row1, out double column1, out double row2, out double column2)
        {
            row1 = _row1;
            column1 = _col1;
            row2 = _row2;
            column2 = _col2;
        }

        public void SetDraw(string mode) => _draw = mode;

        public void SetColored(int numColors)
        {
            _colored = numColors;
            _coloredNext = 0;
        }

        public void SetColor(string color)
        {
            _color = color;
            _colored = 0;
        }

        public void SetLineWidth(double width) => _lineWidth = width;

        /// <summary>
        /// Ignores the mode, so images are always painted flat; HALCON's set_paint changes how
        /// images are displayed, for example as a 3D plot.
        /// </summary>
        public void SetPaint(string mode)
        {
        }

        public void SetTposition(int row, int column)
        {
            _tRow = row;
            _tCol = column;
        }

        public void ClearWindow()
        {
            Shown.Clear();
            _control.Invalidate();
        }

        public void DispObj(HObject obj)
        {
            if (obj == null || !obj.IsInitialized())
            {
                throw new HalconException("disp_obj: object not initialized");
            }
            string color = _colored > 0 ? ColoredCycle[_coloredNext++ % Math.Min(_colored, ColoredCycle.Length)] : _color;
            Add(new HShown { Object = obj, Draw = _draw, Color = color });
        }

        public void DispLine(double row1, double column1, double row2, double column2)
        {
            Add(new HShown { Row = row1, Column = column1, Row2 = row2, Column2 = column2, Color = _color });
        }

        public void WriteString(string text)
        {
            Add(new HShown { Text = text, Row = _tRow, Column = _tCol, Color = _color });
        }

        private void Add(HShown item)
        {
            item.LineWidth = _lineWidth;
            Shown.Add(item);
            _control.Invalidate();
        }

        /// <summary>Waits for a left-button drag on the control; gives it in image coordinates.</summary>
        public void DrawRectangle1(out double row1, out double column1, out double row2, out double column2)
        {
            // In HALCON's draw_rectangle1 the rectangle is drawn and adjusted with the left button
            // and confirmed with the right. This stub instead ends at the first left-button
            // release and returns the press and release points, ordered so that row1 ≤ row2 and
            // column1 ≤ column2.
            PointF? start = null, end = null;
            MouseEventHandler down = (s, e) => { if (e.Button == MouseButtons.Left) start = ToImage(e.Location); };
            MouseEventHandler up = (s, e) => { if (e.Button == MouseButtons.Left && start != null) end = ToImage(e.Location); };
            _control.MouseDown += down;
            _control.MouseUp += up;
            try
            {
                while (end == null && !_control.IsDisposed)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
            }
            finally
            {
                _control.MouseDown -= down;
                _control.MouseUp -= up;
            }
            if (end == null)
            {
                throw new HalconException("draw_rectangle1: window closed");
            }
            row1 = Math.Min(start.Value.Y, end.Value.Y);
            column1 = Math.Min(start.Value.X, end.Value.X);
            row2 = Math.Max(start.Value.Y, end.Value.Y);
            column2 = Math.Max(start.Value.X, end.Value.X);
        }

        /// <summary>Client point to image (x = column, y = row), through the part.</summary>
        internal PointF ToImage(Point p)
        {
            return new PointF((float)(_col1 + p.X * (_col2 - _col1) / _control.Width),
                (float)(_row1 + p.Y * (_row2 - _row1) / _control.Height));
        }

        /// <summary>Image (x = column, y = row) to client point, through the part.</summary>
        internal PointF ToClient(double row, double column)
        {
            return new PointF((float)((column - _col1) * _control.Width / (_col2 - _col1)),
                (float)((row - _row1) * _control.Height / (_row2 - _row1)));
        }

        /// <summary>Image rectangle (x = column, y = row) to client rectangle, through the part.</summary>
        internal RectangleF ToClient(RectangleF r)
        {
            PointF a = ToClient(r.Top, r.Left), b = ToClient(r.Bottom, r.Right);
            return RectangleF.FromLTRB(a.X, a.Y, b.X, b.Y);
        }
    }

    /// <summary>
    /// Carries only the wheel delta in this stub; HalconDotNet's HMouseEventArgs also gives the
    /// button and the position in image coordinates.
    /// </summary>
    public class HMouseEventArgs : EventArgs
    {
        public HMouseEventArgs(int delta)
        {
            Delta = delta;
        }

        public int Delta { get; }
    }

    public delegate void HMouseEventHandler(object sender, HMouseEventArgs e);

    /// <summary>The window control: paints its HWindow's list and raises the H mouse events.</summary>
    public class HWindowControl : Control
    {
        public HWindowControl()
        {
            HalconWindow = new HWindow(this);
            BackColor = Color.Black;
            DoubleBuffered = true;
        }

        public HWindow HalconWindow { get; }

        public Size WindowSize => ClientSize;

        public event HMouseEventHandler HMouseDown;
        public event HMouseEventHandler HMouseMove;
        public event HMouseEventHandler HMouseUp;
        public event HMouseEventHandler HMouseWheel;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            HMouseDown?.Invoke(this, new HMouseEventArgs(e.Delta));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            HMouseMove?.Invoke(this, new HMouseEventArgs(e.Delta));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            HMouseUp?.Invoke(this, new HMouseEventArgs(e.Delta));
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            HMouseWheel?.Invoke(this, new HMouseEventArgs(e.Delta));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            HWindow w = HalconWindow;
            foreach (HShown s in w.Shown)
            {
                Color color = Color.FromName(s.Color.Replace(" ", ""));
                using (Pen pen = new Pen(color, (float)s.LineWidth))
                using (Brush brush = new SolidBrush(color))
                {
                    if (s.Text != null)
                    {
                        g.DrawString(s.Text, Font, brush, w.ToClient(s.Row, s.Column));
                    }
                    else if (s.Object is HImage image && image.IsInitialized())
                    {
                        g.DrawImage(image.Bitmap, w.ToClient(new RectangleF(0, 0, image.Bitmap.Width, image.Bitmap.Height)));
                    }
                    else if (s.Object is HRegion region && region.IsInitialized())
                    {
                        foreach (RectangleF r in region.Rectangles)
                        {
                            RectangleF c = w.ToClient(HRegion.PixelBorder(r));
                            if (s.Draw == "fill")
                            {
                                g.FillRectangle(brush, c);
                            }
                            else
                            {
                                g.DrawRectangle(pen, c.X, c.Y, c.Width, c.Height);
                            }
                        }
                    }
                    else if (s.Object is HXLDCont cont && cont.IsInitialized())
                    {
                        foreach (PointF[] line in cont.Contours)
                        {
                            if (line.Length > 1)
                            {
                                g.DrawLines(pen, Array.ConvertAll(line, p => w.ToClient(p.Y, p.X)));
                            }
                        }
                    }
                    else if (s.Object == null)
                    {
                        g.DrawLine(pen, w.ToClient(s.Row, s.Column), w.ToClient(s.Row2, s.Column2));
                    }
                }
            }
        }
    }
}
