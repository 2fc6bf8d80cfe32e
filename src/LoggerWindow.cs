/*
 * Keeps a bounded history for each named decimal value and draws the chosen one as a line chart.
 * RealtimeChartAddPoint creates a series the first time a name appears, lists it, appends the
 * value and repaints only when that series is showing. Changing the selection or resizing also
 * repaints. Closing only hides the form, so the same instance can be shown again.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DriveDemo
{
    /// Real-time chart of every value the diagnostics show: pick a series, see its latest points.
    public class LoggerWindow : Form
    {
        private const int MaxPoints = 512;   // one scope block

        private readonly Dictionary<string, List<decimal>> series = new Dictionary<string, List<decimal>>();
        private readonly ComboBox seriesBox = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly Panel chart = new Panel { Dock = DockStyle.Fill, BackColor = Color.White };

        public LoggerWindow()
        {
            Text = "Logger";
            ClientSize = new Size(640, 360);
            Controls.Add(chart);
            Controls.Add(seriesBox);
            seriesBox.SelectedIndexChanged += (s, e) => chart.Invalidate();
            chart.Resize += (s, e) => chart.Invalidate();
            chart.Paint += Chart_Paint;
            FormClosing += (s, e) => { Hide(); e.Cancel = true; };
        }

        public void RealtimeChartAddPoint(string name, decimal value)
        {
            List<decimal> points;
            if (!series.TryGetValue(name, out points))
            {
                series[name] = points = new List<decimal>();
                seriesBox.Items.Add(name);
                // The first series added becomes selected, so the chart shows something without
                // user action.
                if (seriesBox.SelectedIndex < 0)
                    seriesBox.SelectedIndex = 0;
            }
            points.Add(value);
            // Drops the oldest point, so each series holds at most the newest 512 values.
            if (points.Count > MaxPoints)
                points.RemoveAt(0);
            if (name == (string)seriesBox.SelectedItem)
                chart.Invalidate();
        }

        /// The selected series as a line, scaled to its min..max.
        private void Chart_Paint(object sender, PaintEventArgs e)
        {
            List<decimal> points;
            if (seriesBox.SelectedItem == null || !series.TryGetValue((string)seriesBox.SelectedItem, out points) || points.Count < 2)
                return;
            decimal min = points.Min(), max = points.Max();
            // A flat series gets span 1 to avoid dividing by zero, and all its points then sit on
            // the bottom edge.
            decimal span = max == min ? 1 : max - min;
            float width = chart.ClientSize.Width - 1, height = chart.ClientSize.Height - 40;
            PointF[] line = new PointF[points.Count];
            for (int i = 0; i < points.Count; i++)
                line[i] = new PointF(i * width / (points.Count - 1), 20 + height - (float)((points[i] - min) / span) * height);
            e.Graphics.DrawLines(Pens.Blue, line);
            e.Graphics.DrawString("max " + max.ToString("0.###"), Font, Brushes.Black, 2, 2);
            e.Graphics.DrawString("min " + min.ToString("0.###"), Font, Brushes.Black, 2, height + 22);
        }
    }
}
