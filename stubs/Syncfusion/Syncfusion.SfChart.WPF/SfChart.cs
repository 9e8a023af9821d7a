// Stand-in for Syncfusion.SfChart.WPF (namespace Syncfusion.UI.Xaml.Charts): a plain WPF class set holding only what the
// add-in's XAML and code use, no renderer. Written from those uses, not from Syncfusion's code.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.UI.Xaml.Charts")]

namespace Syncfusion.UI.Xaml.Charts
{
    public abstract class ChartBase : Control
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(object), typeof(ChartBase));

        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }

        /// <summary>
        /// Nothing in this stub raises SelectionChanged, whereas SfChart raises it when a selection
        /// behaviour selects a segment.
        /// </summary>
        public event EventHandler<ChartSelectionChangedEventArgs> SelectionChanged;

        internal virtual bool IsVertical(ChartAxis axis) => false;

        /// <summary>Maps a value linearly from the axis range onto the chart's width, or onto its height upwards
        /// for a vertical axis.</summary>
        public double ValueToPoint(ChartAxis axis, double value)
        {
            var (min, max) = axis.Range;
            double f = (value - min) / (max - min);
            return IsVertical(axis) ? (1 - f) * ActualHeight : f * ActualWidth;
        }

        public double PointToValue(ChartAxis axis, Point point)
        {
            var (min, max) = axis.Range;
            double f = IsVertical(axis) ? 1 - point.Y / ActualHeight : point.X / ActualWidth;
            return min + f * (max - min);
        }

        /// <summary>Prints the chart as drawn, placed inside the margin by the alignments, scaled to fit if asked.</summary>
        public void Print(HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment, Thickness printMargin,
            bool isScaleToFit, bool isUseLandscape)
        {
            var dialog = new PrintDialog();
            if (isUseLandscape) dialog.PrintTicket.PageOrientation = System.Printing.PageOrientation.Landscape;
            if (dialog.ShowDialog() != true) return;
            double w = dialog.PrintableAreaWidth - printMargin.Left - printMargin.Right;
            double h = dialog.PrintableAreaHeight - printMargin.Top - printMargin.Bottom;
            double s = isScaleToFit ? Math.Min(w / ActualWidth, h / ActualHeight) : 1;
            // Left/Top, Center, Right/Bottom are 0, 1, 2 in both enums; Stretch is placed like Left/Top.
            double Offset(int align, double free) => align == 1 ? free / 2 : align == 2 ? free : 0;
            var page = new DrawingVisual();
            using (var dc = page.RenderOpen())
                dc.DrawRectangle(new VisualBrush(this), null, new Rect(
                    printMargin.Left + Offset((int)horizontalAlignment, w - ActualWidth * s),
                    printMargin.Top + Offset((int)verticalAlignment, h - ActualHeight * s), ActualWidth * s, ActualHeight * s));
            dialog.PrintVisual(page, "Chart");
        }
    }

    /// <summary>Series (content), axes and behaviours. Series and axes are logical children, so they inherit the
    /// chart's DataContext and their bindings work.</summary>
    [ContentProperty(nameof(Series))]
    public class SfChart : ChartBase
    {
        public static readonly DependencyProperty PrimaryAxisProperty = DependencyProperty.Register(nameof(PrimaryAxis),
            typeof(ChartAxisBase2D), typeof(SfChart), new PropertyMetadata(null, OnAxisChanged));
        public static readonly DependencyProperty SecondaryAxisProperty = DependencyProperty.Register(nameof(SecondaryAxis),
            typeof(RangeAxisBase), typeof(SfChart), new PropertyMetadata(null, OnAxisChanged));

        public SfChart()
        {
            Series.CollectionChanged += (s, e) =>
            {
                foreach (var old in e.OldItems ?? new object[0]) RemoveLogicalChild(old);
                foreach (var added in e.NewItems ?? new object[0]) AddLogicalChild(added);
            };
        }

        public ChartAxisBase2D PrimaryAxis { get => (ChartAxisBase2D)GetValue(PrimaryAxisProperty); set => SetValue(PrimaryAxisProperty, value); }
        public RangeAxisBase SecondaryAxis { get => (RangeAxisBase)GetValue(SecondaryAxisProperty); set => SetValue(SecondaryAxisProperty, value); }
        public ObservableCollection<ChartSeriesBase> Series { get; } = new ObservableCollection<ChartSeriesBase>();
        public ObservableCollection<ChartBehavior> Behaviors { get; } = new ObservableCollection<ChartBehavior>();
        public AnnotationCollection Annotations { get; } = new AnnotationCollection();
        public object Legend { get; set; }

        internal override bool IsVertical(ChartAxis axis) => axis == SecondaryAxis;

        static void OnAxisChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var chart = (SfChart)d;
            chart.RemoveLogicalChild(e.OldValue);
            chart.AddLogicalChild(e.NewValue);
        }
    }

    public abstract class ChartAxis : Control
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(object), typeof(ChartAxis));

        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }

        internal virtual (double, double) Range => (0, 1);
    }

    public abstract class ChartAxisBase2D : ChartAxis { }

    /// <summary>Range is Minimum..Maximum; an unset end defaults to 0..1.</summary>
    public abstract class RangeAxisBase : ChartAxisBase2D
    {
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(double?), typeof(RangeAxisBase));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(double?), typeof(RangeAxisBase));

        public double? Minimum { get => (double?)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }
        public double? Maximum { get => (double?)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }

        internal override (double, double) Range
        {
            get
            {
                double min = Minimum ?? 0, max = Maximum ?? min + 1;
                return (min, max > min ? max : min + 1);
            }
        }
    }

    /// <summary>
    /// With no Range override, a category axis spans a fixed 0..1 here. SfChart's category axis
    /// spans the data points' indexes, so ValueToPoint places category values differently in this
    /// stub.
    /// </summary>
    public class CategoryAxis : ChartAxisBase2D { }

    public class NumericalAxis : RangeAxisBase { }

    public abstract class ChartSeriesBase : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = Register<IEnumerable>(nameof(ItemsSource));
        public static readonly DependencyProperty XBindingPathProperty = Register<string>(nameof(XBindingPath));
        public static readonly DependencyProperty YBindingPathProperty = Register<string>(nameof(YBindingPath));
        public static readonly DependencyProperty LabelProperty = Register<string>(nameof(Label));
        public static readonly DependencyProperty InteriorProperty = Register<Brush>(nameof(Interior));

        static DependencyProperty Register<T>(string name) => DependencyProperty.Register(name, typeof(T), typeof(ChartSeriesBase));

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public string XBindingPath { get => (string)GetValue(XBindingPathProperty); set => SetValue(XBindingPathProperty, value); }
        public string YBindingPath { get => (string)GetValue(YBindingPathProperty); set => SetValue(YBindingPathProperty, value); }
        public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
        public Brush Interior { get => (Brush)GetValue(InteriorProperty); set => SetValue(InteriorProperty, value); }

        /// <summary>Index of the selected data point, -1 for none.</summary>
        public int SelectedIndex { get; set; } = -1;
    }

    public class FastScatterBitmapSeries : ChartSeriesBase { }

    public class FastLineSeries : ChartSeriesBase { }

    public class ColumnSeries : ChartSeriesBase { }

    public class ChartLegend : ContentControl { }

    public class PieSeries : ChartSeriesBase { }

    public class ChartSegment
    {
        /// <summary>
        /// Item has no setter and stays null here, unlike SfChart, where it is the data object
        /// behind the segment.
        /// </summary>
        public object Item { get; }
    }

    public class ChartSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// None of these four has a setter, so in this stub they always keep false, 0, null and
        /// null.
        /// </summary>
        public bool IsDataPointSelection { get; }
        public int SelectedIndex { get; }
        public ChartSegment SelectedSegment { get; }
        public ChartSeriesBase SelectedSeries { get; }
    }

    public abstract class ChartBehavior : DependencyObject { }

    /// <summary>
    /// This class is empty, so adding it selects nothing here, whereas in SfChart it lets a click
    /// select a segment and raise SelectionChanged.
    /// </summary>
    public class ChartSelectionBehavior : ChartBehavior { }

    public enum CoordinateUnit { Axis }

    /// <summary>Annotations are kept in SfChart.Annotations, not drawn. The corners are dependency properties, so a
    /// line can be bound to a label's corner.</summary>
    public abstract class Annotation : ContentControl
    {
        public static readonly DependencyProperty X1Property = Register(nameof(X1), typeof(Annotation));
        public static readonly DependencyProperty Y1Property = Register(nameof(Y1), typeof(Annotation));

        internal static DependencyProperty Register(string name, Type owner) => DependencyProperty.Register(name, typeof(object), owner);

        public CoordinateUnit CoordinateUnit { get; set; }
        public HorizontalAlignment HorizontalTextAlignment { get; set; }
        public VerticalAlignment VerticalTextAlignment { get; set; }
        public object Text { get; set; }
        public object X1 { get => GetValue(X1Property); set => SetValue(X1Property, value); }
        public object Y1 { get => GetValue(Y1Property); set => SetValue(Y1Property, value); }
    }

    public abstract class ShapeAnnotation : Annotation
    {
        public static readonly DependencyProperty X2Property = Register(nameof(X2), typeof(ShapeAnnotation));
        public static readonly DependencyProperty Y2Property = Register(nameof(Y2), typeof(ShapeAnnotation));

        public bool CanDrag { get; set; }
        public Brush Stroke { get; set; }
        public object X2 { get => GetValue(X2Property); set => SetValue(X2Property, value); }
        public object Y2 { get => GetValue(Y2Property); set => SetValue(Y2Property, value); }
    }

    public abstract class SolidShapeAnnotation : ShapeAnnotation
    {
        public Brush Fill { get; set; }
    }

    public class RectangleAnnotation : SolidShapeAnnotation { }

    public class LineAnnotation : ShapeAnnotation { }

    public class AnnotationCollection : ObservableCollection<Annotation> { }
}
