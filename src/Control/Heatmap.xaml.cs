/*
 * Code-behind whose export button forwards to HeatmapViewModel.ExportData on the current
 * DataContext.
 */
using ExcelAddIn1.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace ExcelAddIn1.Control
{
    /// <summary>
    /// Heatmap.xaml の相互作用ロジック
    /// </summary>
    public partial class Heatmap : UserControl
    {
        public Heatmap()
        {
            InitializeComponent();
        }

        /// <summary>
        /// データエクスポートボタンイベントハンドラー
        /// </summary>
        private void OnDataExport(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as HeatmapViewModel;
            // Nothing is exported when DataContext is not a HeatmapViewModel.
            viewModel?.ExportData();
        }
    }
}
