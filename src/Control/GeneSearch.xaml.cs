/*
 * WPF code-behind that hands search and cancel button clicks to the GeneSearchViewModel held in
 * the control's DataContext.
 */
using ExcelAddIn1.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace ExcelAddIn1.Control
{
    public partial class GeneSearch : UserControl
    {
        public GeneSearch()
        {
            InitializeComponent();
        }

        private void OnGeneSearch_Click(object sender, RoutedEventArgs e)
        {
            // The as-cast gives null when the DataContext is missing or of another type, so the
            // click is then ignored.
            GeneSearchViewModel viewModel = this.DataContext as GeneSearchViewModel;
            viewModel?.Search();
        }

        private void OnGeneSearchCancel_Click(object sender, RoutedEventArgs e)
        {
            GeneSearchViewModel viewModel = this.DataContext as GeneSearchViewModel;
            viewModel?.Cancel();
        }
    }
}
