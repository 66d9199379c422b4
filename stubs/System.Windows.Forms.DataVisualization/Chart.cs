// Stand-in for the WinForms chart renderer (System.Windows.Forms.DataVisualization): Mono's copy lacks
// members that HtmlBuilder.AddDiagram calls and does not save images. Only those members are here.
// SaveImage draws the chart from its data with System.Drawing: the title, each series in its colour and
// border width, the axis titles and the custom labels' text.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Point, Line, Column, Bar, Area }

    public enum Docking { Bottom }

    public enum AxisArrowStyle { Triangle }

    public enum TickMarkStyle { None }

    public enum LabelMarkStyle { LineSideMark }

    public enum GridTickTypes { Gridline }

    /// <summary>
    /// Elements of a chart, added by name (or, for titles, by text).
    /// </summary>
    public class ChartElementCollection<T> : Collection<T>
    {
        private readonly Func<string, T> create;

        internal ChartElementCollection(Func<string, T> create)
        {
            this.create = create;
        }

        public T Add(string name)
        {
            T element = create(name);
            Add(element);
            return element;
        }
    }

    public class Title
    {
        internal Title(string text)
        {
            Text = text;
        }

        public string Text { get; set; }
    }

    public class Legend
    {
        public Docking Docking { get; set; }
    }

    public class DataPointCollection
    {
        internal readonly List<PointF> Values = new List<PointF>();

        /// <summary>
        /// Each point is kept as a float pair in this stub, whereas the library keeps X and Y
        /// values as doubles.
        /// </summary>
        public int AddXY(double xValue, double yValue)
        {
            Values.Add(new PointF((float)xValue, (float)yValue));
            return Values.Count - 1;
        }
    }

    public class Series
    {
        internal Series()
        {
            Points = new DataPointCollection();
        }

        public DataPointCollection Points { get; private set; }

        public SeriesChartType ChartType { get; set; }

        public int BorderWidth { get; set; }

        public Color BorderColor { get; set; }

        public Color Color { get; set; }

        public string Legend { get; set; }
    }

    public class LabelStyle
    {
        public Font Font { get; set; }
    }

    public class TickMark
    {
        public TickMarkStyle TickMarkStyle { get; set; }
    }

    public class CustomLabel
    {
        internal double Position;
        internal string Text;
    }

    public class CustomLabelsCollection : Collection<CustomLabel>
    {
        /// <summary>
        /// This stub keeps only the midpoint of the range and the text, dropping rowIndex,
        /// markStyle and gridTick, unlike the library's CustomLabel, which keeps FromPosition,
        /// ToPosition and those settings.
        /// </summary>
        public CustomLabel Add(double fromPosition, double toPosition, string text, int rowIndex, LabelMarkStyle markStyle, GridTickTypes gridTick)
        {
            CustomLabel label = new CustomLabel { Position = (fromPosition + toPosition) / 2, Text = text };
            Add(label);
            return label;
        }
    }

    public class Axis
    {
        internal Axis()
        {
            LabelStyle = new LabelStyle();
            MajorTickMark = new TickMark();
            CustomLabels = new CustomLabelsCollection();
        }

        public LabelStyle LabelStyle { get; private set; }

        public TickMark MajorTickMark { get; private set; }

        public CustomLabelsCollection CustomLabels { get; private set; }

        public string Title { get; set; }

        /// <summary>
        /// SaveImage in this stub ignores IsReversed and ArrowStyle, whereas the library draws a
        /// reversed axis and its arrow.
        /// </summary>
        public bool IsReversed { get; set; }

        public AxisArrowStyle ArrowStyle { get; set; }
    }

    public class ChartArea
    {
        internal ChartArea()
        {
            AxisX = new Axis();
            AxisY = new Axis();
        }

        public Axis AxisX { get; private set; }

        public Axis AxisY { get; private set; }
    }

    public class Chart : IDisposable
    {
        private const int Margin = 40;

        public Chart()
        {
            Titles = new ChartElementCollection<Title>(text => new Title(text));
            // The name passed to Add is dropped for areas, legends and series in this stub,
            // whereas in the library each element keeps it as its Name.
            ChartAreas = new ChartElementCollection<ChartArea>(name => new ChartArea());
            Legends = new ChartElementCollection<Legend>(name => new Legend());
            Series = new ChartElementCollection<Series>(name => new Series());
        }

        public int Width { get; set; }

        public int Height { get; set; }

        public ChartElementCollection<Title> Titles { get; private set; }

        public ChartElementCollection<ChartArea> ChartAreas { get; private set; }

        public ChartElementCollection<Legend> Legends { get; private set; }

        public ChartElementCollection<Series> Series { get; private set; }

        public void SaveImage(string imageFileName, ImageFormat format)
        {
            using (Bitmap image = new Bitmap(Width, Height))
            using (Graphics g = Graphics.FromImage(image))
            using (Font font = new Font(FontFamily.GenericSansSerif, 9))
            {
                g.Clear(Color.White);
                RectangleF plot = new RectangleF(Margin, Margin, Width - 2 * Margin, Height - 2 * Margin);
                List<PointF> all = Series.SelectMany(s => s.Points.Values).ToList();
                float minX = all.Count > 0 ? all.Min(p => p.X) : 0, maxX = all.Count > 0 ? all.Max(p => p.X) : 1;
                float minY = all.Count > 0 ? all.Min(p => p.Y) : 0, maxY = all.Count > 0 ? all.Max(p => p.Y) : 1;
                Func<double, float> toX = x => plot.Left + (float)(x - minX) / Math.Max(maxX - minX, 1e-9f) * plot.Width;
                Func<double, float> toY = y => plot.Bottom - (float)(y - minY) / Math.Max(maxY - minY, 1e-9f) * plot.Height;

                foreach (Series series in Series)
                {
                    PointF[] points = series.Points.Values.Select(p => new PointF(toX(p.X), toY(p.Y))).ToArray();
                    using (Pen pen = new Pen(series.Color, Math.Max(1, series.BorderWidth)))
                    using (Brush brush = new SolidBrush(series.Color))
                    {
                        float size = Math.Max(3, 2 * series.BorderWidth);
                        float barWidth = Math.Max(2, plot.Width / Math.Max(1, 2 * points.Length));
                        switch (series.ChartType)
                        {
                            case SeriesChartType.Line:
                                if (points.Length > 1)
                                    g.DrawLines(pen, points);
                                break;
                            case SeriesChartType.Point:
                                foreach (PointF p in points)
                                    g.FillEllipse(brush, p.X - size / 2, p.Y - size / 2, size, size);
                                break;
                            case SeriesChartType.Column:
                                foreach (PointF p in points)
                                    g.FillRectangle(brush, p.X - barWidth / 2, p.Y, barWidth, plot.Bottom - p.Y);
                                break;
                            case SeriesChartType.Bar:
                                // Bars lie along the X axis: the X value runs up the plot, the Y value across it.
                                foreach (PointF p in series.Points.Values)
                                {
                                    float centre = plot.Bottom - (toX(p.X) - plot.Left) / plot.Width * plot.Height;
                                    g.FillRectangle(brush, plot.Left, centre - barWidth / 2, toX(p.Y) - plot.Left, barWidth);
                                }
                                break;
                            case SeriesChartType.Area:
                                if (points.Length > 1)
                                    g.FillPolygon(brush, points.Concat(new[] { new PointF(points.Last().X, plot.Bottom), new PointF(points[0].X, plot.Bottom) }).ToArray());
                                break;
                        }
                    }
                }

                if (Titles.Count > 0)
                    g.DrawString(Titles[0].Text, font, Brushes.Black, Width / 2f - g.MeasureString(Titles[0].Text, font).Width / 2, 5);
                foreach (ChartArea area in ChartAreas)
                {
                    if (!string.IsNullOrEmpty(area.AxisX.Title))
                        g.DrawString(area.AxisX.Title, font, Brushes.Black, plot.Left + plot.Width / 2, Height - 15);
                    if (!string.IsNullOrEmpty(area.AxisY.Title))
                        g.DrawString(area.AxisY.Title, font, Brushes.Black, 2, 20);
                    foreach (CustomLabel label in area.AxisX.CustomLabels)
                        g.DrawString(label.Text, area.AxisX.LabelStyle.Font ?? font, Brushes.Black, toX(label.Position) - g.MeasureString(label.Text, font).Width / 2, plot.Bottom + 2);
                    foreach (CustomLabel label in area.AxisY.CustomLabels)
                        g.DrawString(label.Text, area.AxisY.LabelStyle.Font ?? font, Brushes.Black, 2, toY(label.Position));
                }
                image.Save(imageFileName, format);
            }
        }

        /// <summary>
        /// Does nothing in this stub, unlike the library's Chart, which is a control and releases
        /// its resources when disposed.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
