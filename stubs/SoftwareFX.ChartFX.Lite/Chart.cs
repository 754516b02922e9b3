// Stand-in for the ChartFX Lite charting component (SoftwareFX.ChartFX.Lite), which no registry serves.
// It holds only the members that Galmedor.HeartScore.Framework.Helpers.Chart uses, and paints the data
// plainly with System.Drawing: no 3D, no toolbar.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using SoftwareFX.ChartFX.Lite.Base;

namespace SoftwareFX.ChartFX.Lite
{
    /// <summary>A chart of series of Value, painted on a Graphics.</summary>
    public class Chart : IDisposable
    {
        public Indexed<ChartTitle> Title = new Indexed<ChartTitle>(() => new ChartTitle());
        public Indexed<PointStyle> Point = new Indexed<PointStyle>(() => new PointStyle());
        public Indexed<SeriesStyle> Series = new Indexed<SeriesStyle>(() => new SeriesStyle());
        public Indexed<string> SerLeg = new Indexed<string>(() => "");
        public Indexed<string> Legend = new Indexed<string>(() => "");
        public Axis AxisX = new Axis();
        public Axis AxisY = new Axis();
        public double[,] Value = new double[0, 0];

        public Gallery Gallery = Gallery.Bar;
        public Stacked Stacked = Stacked.No;
        public bool Chart3D, ToolBar, LegendBox, SerLegBox, PointLabels;
        public Color BackColor = Color.White, InsideColor = Color.Empty, PointLabelColor = Color.Black;
        public int LeftGap = 10, RightGap = 10, TopGap = 10, BottomGap = 10, LineWidth = 1;
        public int Width = 400, Height = 300;

        /// <summary>Starts a new set of data: the Value of each series at each point.</summary>
        public void OpenData(COD type, int series, int points)
        {
            Value = new double[series, points];
            Series.Grow(series);
        }

        /// <summary>Ends the set of data; any value is taken.</summary>
        public void CloseData(COD type)
        {
        }

        /// <summary>Sets AxisY.Min and AxisY.Max from the Value.</summary>
        public void RecalcScale()
        {
            double min = 0, max = 0;
            foreach (double v in Value)
            {
                min = Math.Min(min, v);
                max = Math.Max(max, v);
            }
            AxisY.Min = min;
            AxisY.Max = max;
        }

        public void Paint(Graphics g, Rectangle rect, PaintFlags flags)
        {
            int series = Value.GetLength(0), points = Value.GetLength(1);
            using (Font font = new Font(FontFamily.GenericSansSerif, 9f))
            {
                g.Clear(BackColor);
                int top = rect.Top + TopGap;
                string title = Title[0].Text;
                if (!string.IsNullOrEmpty(title))
                {
                    g.DrawString(title, font, Brushes.Black, rect.Left + LeftGap, top);
                    top += font.Height + 4;
                }
                List<string> legend = new List<string>();
                for (int i = 0; (LegendBox || SerLegBox) && i < SerLeg.Count; i++)
                {
                    legend.Add(Gallery == Gallery.Pie ? Legend[i] + " " + SerLeg[i] : SerLeg[i]);
                }
                int legendWidth = 0;
                foreach (string text in legend)
                {
                    legendWidth = Math.Max(legendWidth, (int)g.MeasureString(text, font).Width + 16);
                }
                Rectangle area = new Rectangle(rect.Left + LeftGap, top, rect.Width - LeftGap - RightGap - legendWidth, rect.Bottom - BottomGap - top);
                for (int i = 0; i < legend.Count; i++)
                {
                    Color swatch = Gallery == Gallery.Pie ? Point[i].Color : Series[i].Color;
                    using (Brush brush = new SolidBrush(swatch))
                    {
                        g.FillRectangle(brush, area.Right + 4, area.Top + i * (font.Height + 2), 8, 8);
                    }
                    g.DrawString(legend[i], font, Brushes.Black, area.Right + 14, area.Top + i * (font.Height + 2) - 3);
                }
                if (area.Width <= 0 || area.Height <= 0 || series == 0 || points == 0)
                {
                    return;
                }
                if (Gallery == Gallery.Pie)
                {
                    PaintPie(g, area, points);
                    return;
                }
                if (InsideColor != Color.Empty)
                {
                    using (Brush brush = new SolidBrush(InsideColor))
                    {
                        g.FillRectangle(brush, area);
                    }
                }
                if (AxisY.Max <= AxisY.Min)
                {
                    RecalcScale();
                }
                double range = AxisY.Max > AxisY.Min ? AxisY.Max - AxisY.Min : 1;
                area.Height -= font.Height;
                Func<double, float> y = v => area.Bottom - (float)((Math.Min(Math.Max(v, AxisY.Min), AxisY.Max) - AxisY.Min) / range * area.Height);
                for (int i = 0; i <= 4; i++)
                {
                    double v = AxisY.Min + range * i / 4;
                    if (AxisY.Gridlines)
                    {
                        g.DrawLine(Pens.LightGray, area.Left, y(v), area.Right, y(v));
                    }
                    g.DrawString(AxisY.LabelsFormat.ToString(v), font, Brushes.Black, area.Left, Math.Max(area.Top, y(v) - font.Height));
                }
                g.DrawString(AxisY.Title.Text ?? "", font, Brushes.Black, area.Left + 40, area.Top);
                float slot = (float)area.Width / points;
                for (int p = 0; p < points; p++)
                {
                    g.DrawString(Legend[p], font, Brushes.Black, area.Left + p * slot + slot / 3, area.Bottom);
                }
                if (Gallery == Gallery.Bar)
                {
                    PaintBars(g, area, series, points, slot, y, font);
                }
                else
                {
                    PaintLines(g, series, points, slot, area.Left, y);
                }
            }
        }

        private void PaintPie(Graphics g, Rectangle area, int points)
        {
            double total = 0;
            for (int p = 0; p < points; p++)
            {
                total += Math.Max(0, Value[0, p]);
            }
            int size = Math.Min(area.Width, area.Height);
            float start = -90;
            for (int p = 0; p < points && total > 0; p++)
            {
                float sweep = (float)(Math.Max(0, Value[0, p]) / total * 360);
                using (Brush brush = new SolidBrush(Point[p].Color))
                {
                    g.FillPie(brush, area.Left, area.Top, size, size, start, sweep);
                }
                start += sweep;
            }
        }

        private void PaintBars(Graphics g, Rectangle area, int series, int points, float slot, Func<double, float> y, Font font)
        {
            bool stacked = Stacked != Stacked.No;
            float width = stacked ? slot * 0.6f : slot * 0.8f / series;
            for (int p = 0; p < points; p++)
            {
                double bottom = AxisY.Min;
                for (int s = 0; s < series; s++)
                {
                    double v = Value[s, p];
                    if (v < 0)
                    {
                        continue;
                    }
                    float left = area.Left + p * slot + (stacked ? slot * 0.2f : slot * 0.1f + s * width);
                    double barTop = stacked ? bottom + v : v;
                    float yTop = y(barTop), yBottom = y(stacked ? bottom : AxisY.Min);
                    using (Brush brush = new SolidBrush(Series[s].Color))
                    {
                        g.FillRectangle(brush, left, yTop, width, Math.Max(yBottom - yTop, 1));
                    }
                    if (PointLabels)
                    {
                        using (Brush brush = new SolidBrush(PointLabelColor))
                        {
                            g.DrawString(AxisY.LabelsFormat.ToString(v), font, brush, left + 2, yTop + 2);
                        }
                    }
                    bottom = barTop;
                }
            }
        }

        private void PaintLines(Graphics g, int series, int points, float slot, int left, Func<double, float> y)
        {
            for (int s = 0; s < series; s++)
            {
                PointF[] line = new PointF[points];
                for (int p = 0; p < points; p++)
                {
                    line[p] = new PointF(left + p * slot + slot / 2, y(Value[s, p]));
                }
                if (Series[s].Gallery == Gallery.Area && points > 0)
                {
                    PointF[] shape = new PointF[points + 2];
                    line.CopyTo(shape, 0);
                    shape[points] = new PointF(line[points - 1].X, y(AxisY.Min));
                    shape[points + 1] = new PointF(line[0].X, y(AxisY.Min));
                    using (Brush brush = new SolidBrush(Series[s].Color))
                    {
                        g.FillPolygon(brush, shape);
                    }
                }
                else if (points > 1)
                {
                    using (Pen pen = new Pen(Series[s].Color, LineWidth))
                    {
                        g.DrawLines(pen, line);
                    }
                }
            }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>A list that grows to the index it is asked for.</summary>
    public class Indexed<T>
    {
        private readonly List<T> items = new List<T>();
        private readonly Func<T> create;

        public Indexed(Func<T> create)
        {
            this.create = create;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public T this[int index]
        {
            get
            {
                Grow(index + 1);
                return items[index];
            }
            set
            {
                Grow(index + 1);
                items[index] = value;
            }
        }

        internal void Grow(int count)
        {
            while (items.Count < count)
            {
                items.Add(create());
            }
        }
    }

    public class ChartTitle
    {
        public string Text;
    }

    public class PointStyle
    {
        public Color Color = Color.SteelBlue;
    }

    public class SeriesStyle
    {
        public Color Color = Color.SteelBlue;
        public Gallery Gallery = Gallery.Lines;
    }

    public class Axis
    {
        public double Min, Max;
        public bool Gridlines;
        public ChartTitle Title = new ChartTitle();
        public ValueFormat LabelsFormat = new ValueFormat();
    }

    public class ValueFormat
    {
        public AxisFormat Format = AxisFormat.Number;
        public string CustomFormat;
        public int Decimals = 2;

        public string ToString(double value)
        {
            string format = string.IsNullOrEmpty(CustomFormat) ? "F" + Decimals : CustomFormat;
            return value.ToString(format, CultureInfo.InvariantCulture);
        }
    }

    public enum Gallery { Lines, Bar, Area, Pie }

    public enum COD { Values = 1 }

    public enum Stacked { No, Normal }

    public enum AxisFormat { Number }
}

namespace SoftwareFX.ChartFX.Lite.Base
{
    public enum PaintFlags { Display = 4 }
}
