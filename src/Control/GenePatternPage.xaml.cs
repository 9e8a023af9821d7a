/*
 * Window for building gene-pattern conditions; its add, delete and search buttons each forward to
 * the GenePatternViewModel in DataContext. The constructor sets no DataContext, so the caller must
 * supply one, and with any other type the buttons do nothing.
 */
using ExcelAddIn1.ViewModel;
using Syncfusion.Windows.Shared;
using System.Windows;
using System.Windows.Controls;

namespace ExcelAddIn1.Control
{
    /// <summary>
    /// GenePatternPage.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class GenePatternPage : ChromelessWindow
    {
        public GenePatternPage()
        {
            InitializeComponent();                       
        }

        private void OnAddPattern(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as GenePatternViewModel;
            viewModel?.AddCondition();
        }

        private void OnDelPattern(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as GenePatternViewModel;
            viewModel?.DelCondition();
        }

        private void OnPatternSearch(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as GenePatternViewModel;
            viewModel?.PatternSearch();
        }
    }
}
