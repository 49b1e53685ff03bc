// Stand-in for the third-party rotary knob control (KnobControl), which no package registry serves.
// It implements only the members this project uses: Value, Minimum, Maximum, ShowLargeScale,
// ShowSmallScale, ItemStgList and the ValueChanged event.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace KnobControl
{
    public class KnobControl : UserControl
    {
        private const float StartAngle = 135f;   // degrees, clockwise from +X (screen coordinates)
        private const float SweepAngle = 270f;

        private int value;
        private int minimum = 0;
        private int maximum = 32;
        private bool showLargeScale;
        private bool showSmallScale;

        public event EventHandler ValueChanged;

        public KnobControl()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            ItemStgList = new string[64];
            for (int i = 0; i < ItemStgList.Length; i++)
            {
                ItemStgList[i] = "";
            }
            Size = new Size(80, 96);
        }

        public string[] ItemStgList { get; set; }

        public int Value
        {
            get { return value; }
            set { SetValue(value); }
        }

        public int Minimum
        {
            get { return minimum; }
            set { minimum = value; SetValue(this.value); Invalidate(); }
        }

        public int Maximum
        {
            get { return maximum; }
            set { maximum = value; SetValue(this.value); Invalidate(); }
        }

        public bool ShowLargeScale
        {
            get { return showLargeScale; }
            set { showLargeScale = value; Invalidate(); }
        }

        public bool ShowSmallScale
        {
            get { return showSmallScale; }
            set { showSmallScale = value; Invalidate(); }
        }

        private void SetValue(int v)
        {
            if (v > maximum)
            {
                v = maximum;
            }
            if (v < minimum)
            {
                v = minimum;
            }
            if (v == value)
            {
                return;
            }
            value = v;
            Invalidate();
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private string Caption
        {
            get
            {
                string[] list = ItemStgList;
                if (list == null || value < 0 || value >= list.Length)
                {
                    return "";
                }
                return list[value] ?? "";
            }
        }

        private void GetDial(out PointF centre, out float radius)
        {
            float textHeight = Font.Height + 2;
            float size = Math.Min(ClientSize.Width, ClientSize.Height - textHeight);
            radius = Math.Max(4f, size / 2f - 2f);
            centre = new PointF(ClientSize.Width / 2f, 2f + radius);
        }

        private float AngleOf(int v)
        {
            int range = maximum - minimum;
            float fraction = range > 0 ? (float)(v - minimum) / range : 0f;
            return StartAngle + fraction * SweepAngle;
        }

        private static PointF Polar(PointF c, float r, float degrees)
        {
            double a = degrees * Math.PI / 180.0;
            return new PointF(c.X + (float)(r * Math.Cos(a)), c.Y + (float)(r * Math.Sin(a)));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            PointF c;
            float r;
            GetDial(out c, out r);
            float knobR = r * 0.72f;
            int range = Math.Max(0, maximum - minimum);

            using (Pen tick = new Pen(ForeColor))
            {
                for (int i = 0; i <= range; i++)
                {
                    bool large = i == 0 || i == range || i % 4 == 0;
                    if ((large && showLargeScale) || (!large && showSmallScale))
                    {
                        float a = AngleOf(minimum + i);
                        float inner = large ? r * 0.78f : r * 0.86f;
                        g.DrawLine(tick, Polar(c, inner, a), Polar(c, r, a));
                    }
                }
            }

            RectangleF dial = new RectangleF(c.X - knobR, c.Y - knobR, 2 * knobR, 2 * knobR);
            using (Brush fill = new SolidBrush(Color.Silver))
            using (Pen rim = new Pen(Color.DimGray, 2f))
            using (Pen pointer = new Pen(Color.Black, 3f))
            {
                g.FillEllipse(fill, dial);
                g.DrawEllipse(rim, dial);
                float a = AngleOf(value);
                g.DrawLine(pointer, Polar(c, knobR * 0.25f, a), Polar(c, knobR * 0.9f, a));
            }

            using (Brush text = new SolidBrush(ForeColor))
            using (StringFormat sf = new StringFormat())
            {
                sf.Alignment = StringAlignment.Center;
                RectangleF area = new RectangleF(0, c.Y + r + 1, ClientSize.Width, Font.Height + 2);
                g.DrawString(Caption, Font, text, area, sf);
            }
        }

        private void SetValueFromPoint(Point p)
        {
            PointF c;
            float r;
            GetDial(out c, out r);
            double angle = Math.Atan2(p.Y - c.Y, p.X - c.X) * 180.0 / Math.PI;
            double rel = ((angle - StartAngle) % 360.0 + 360.0) % 360.0;
            if (rel > SweepAngle)
            {
                rel = rel > SweepAngle + (360.0 - SweepAngle) / 2 ? 0.0 : SweepAngle;
            }
            SetValue(minimum + (int)Math.Round(rel / SweepAngle * (maximum - minimum)));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (e.Button == MouseButtons.Left)
            {
                SetValueFromPoint(e.Location);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left)
            {
                SetValueFromPoint(e.Location);
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            SetValue(value + (e.Delta > 0 ? 1 : e.Delta < 0 ? -1 : 0));
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Right)
            {
                SetValue(value + 1);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Left)
            {
                SetValue(value - 1);
                e.Handled = true;
            }
        }
    }
}
