// Stand-in for Syncfusion.SfGrid.WPF (namespace Syncfusion.UI.Xaml.Grid): a plain WPF class set holding only what the
// add-in's XAML and code use, no renderer. Written from those uses, not from Syncfusion's code.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.UI.Xaml.Grid")]

namespace Syncfusion.UI.Xaml.Grid
{
    public class GridSelectionChangedEventArgs : EventArgs { }

    public class SfDataGrid : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = Register<IEnumerable>(nameof(ItemsSource));
        public static readonly DependencyProperty AutoGenerateColumnsProperty = Register<bool>(nameof(AutoGenerateColumns), true);
        public static readonly DependencyProperty AllowEditingProperty = Register<bool>(nameof(AllowEditing));
        public static readonly DependencyProperty ColumnsProperty = Register<ObservableCollection<GridColumn>>(nameof(Columns));
        public static readonly DependencyProperty SelectedItemsProperty = Register<ObservableCollection<object>>(nameof(SelectedItems));

        static DependencyProperty Register<T>(string name, object value = null) =>
            DependencyProperty.Register(name, typeof(T), typeof(SfDataGrid), new FrameworkPropertyMetadata(value ?? default(T)));

        /// <summary>
        /// Columns stay empty here even with AutoGenerateColumns true, while SfDataGrid makes one
        /// column per property of the items.
        /// </summary>
        public SfDataGrid()
        {
            Columns = new ObservableCollection<GridColumn>();
            SelectedItems = new ObservableCollection<object>();
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public bool AutoGenerateColumns { get => (bool)GetValue(AutoGenerateColumnsProperty); set => SetValue(AutoGenerateColumnsProperty, value); }
        public bool AllowEditing { get => (bool)GetValue(AllowEditingProperty); set => SetValue(AllowEditingProperty, value); }
        public ObservableCollection<GridColumn> Columns { get => (ObservableCollection<GridColumn>)GetValue(ColumnsProperty); set => SetValue(ColumnsProperty, value); }
        public ObservableCollection<object> SelectedItems { get => (ObservableCollection<object>)GetValue(SelectedItemsProperty); set => SetValue(SelectedItemsProperty, value); }

        /// <summary>Selects every row of ItemsSource.</summary>
        public void SelectAll() => Select(ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>());

        /// <summary>Clears the selection.</summary>
        public void ClearSelections(bool exceptCurrentRow) => Select(new object[0]);

        /// <summary>
        /// Backs SelectAll and ClearSelections. ClearSelections ignores exceptCurrentRow here,
        /// which in SfDataGrid keeps the current row selected when true.
        /// </summary>
        void Select(System.Collections.Generic.IEnumerable<object> items)
        {
            var selected = SelectedItems ?? (SelectedItems = new ObservableCollection<object>());
            selected.Clear();
            foreach (var item in items.ToList()) selected.Add(item);
        }
    }

    public abstract class GridColumn : DependencyObject
    {
        public static readonly DependencyProperty MappingNameProperty = Register<string>(nameof(MappingName), typeof(GridColumn));
        public static readonly DependencyProperty HeaderTextProperty = Register<string>(nameof(HeaderText), typeof(GridColumn));
        public static readonly DependencyProperty HeaderTemplateProperty = Register<DataTemplate>(nameof(HeaderTemplate), typeof(GridColumn));
        public static readonly DependencyProperty AllowEditingProperty = Register<bool>(nameof(AllowEditing), typeof(GridColumn), true);

        internal static DependencyProperty Register<T>(string name, Type owner, object value = null) =>
            DependencyProperty.Register(name, typeof(T), owner, new PropertyMetadata(value ?? default(T)));

        public string MappingName { get => (string)GetValue(MappingNameProperty); set => SetValue(MappingNameProperty, value); }
        public string HeaderText { get => (string)GetValue(HeaderTextProperty); set => SetValue(HeaderTextProperty, value); }
        public DataTemplate HeaderTemplate { get => (DataTemplate)GetValue(HeaderTemplateProperty); set => SetValue(HeaderTemplateProperty, value); }
        public bool AllowEditing { get => (bool)GetValue(AllowEditingProperty); set => SetValue(AllowEditingProperty, value); }
    }

    public class GridTextColumn : GridColumn { }

    public class GridCheckBoxColumn : GridColumn { }

    public class GridComboBoxColumn : GridColumn
    {
        public static readonly DependencyProperty ItemsSourceProperty = Register<IEnumerable>(nameof(ItemsSource), typeof(GridComboBoxColumn));

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    }
}
