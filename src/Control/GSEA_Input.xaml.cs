/*
 * WPF code-behind: the export click calls ExportData_GseaGct on a HeatmapViewModel DataContext and
 * does nothing for any other or null DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using ExcelAddIn1.ViewModel;

namespace ExcelAddIn1.Control { 
    public partial class GSEA_Input : UserControl
    {
        public GSEA_Input()
        {
            InitializeComponent();
        }
        private void OnDataExport(object sender, RoutedEventArgs e)
        {
            HeatmapViewModel model = this.DataContext as HeatmapViewModel;
            if (model != null)
            {
                model.ExportData_GseaGct();
            }

        }
    }
}
