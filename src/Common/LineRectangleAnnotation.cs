using Syncfusion.UI.Xaml.Charts;
using System.Windows.Data;
using System.Windows.Media;

namespace ExcelAddIn1.Common
{
    /// <summary>
    /// A gene label on the volcano plot, drawn with a leader line to its data point.
    /// </summary>
    public class LineRectangleAnnotation : RectangleAnnotation
    {
        /// <summary>
        /// Adds to the chart, before this label, a line from the point (x, y) to the label's corner (X1, Y2);
        /// the line follows the label when it is dragged. VolcanoPlot deletes a label together with the
        /// annotation just before it.
        /// </summary>
        public void AddLine(SfChart chart, double x, double y)
        {
            var line = new LineAnnotation { CoordinateUnit = CoordinateUnit.Axis, X1 = x, Y1 = y, Text = string.Empty, Stroke = Brushes.Gray };
            line.SetBinding(X2Property, new Binding("X1") { Source = this });
            line.SetBinding(Y2Property, new Binding("Y2") { Source = this });
            chart.Annotations.Add(line);
        }
    }
}
