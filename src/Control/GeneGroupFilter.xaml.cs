/*
 * Code-behind for the gene-group filter panel: it creates the gene-group view model and picks a
 * settings controller by report version. Tab changes and the all-data button reset the view
 * model's listing through AllDataView. The three settings buttons delegate to the controller.
 */
using ExcelAddIn1.Controls;
using ExcelAddIn1.Controls.Version3;
using ExcelAddIn1.Models;
using ExcelAddIn1.ViewModel;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Windows;
using System.Windows.Controls;


namespace ExcelAddIn1.Control
{
    /// <summary>
    /// GeneGroupFilter.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class GeneGroupFilter : UserControl
    {
        /// <summary>
        /// Assigned only in the constructor. Report versions 1.0 through 4.0 all share the Version3
        /// implementation, and any other version leaves it unassigned.
        /// </summary>
        IGeneGroupFilter Controller;

        public GeneGroupFilter()
        {
            InitializeComponent();
            // 뷰 모델은 생성자에서 현재 레포트의 UserInfo에 자신을 등록하고 목록을 채운다.
            DataContext = new GeneGroupViewModel();

            var version = Globals.ExDEGAAddIn.CurrentReport.Info.Version;
            switch (version)
            {
                case "1.0":
                case "2.0":
                case "3.0":
                case "4.0":
                    Controller = new ExcelAddIn1.Controls.Version3.GeneGroupFilter(Globals.ExDEGAAddIn.CurrentReport);
                    break;
            }
                
        }

        private void OnAllDataView(object sender, RoutedEventArgs e)
        {
            // Reads the view model back from the report's user info, where its constructor
            // registered it, rather than from DataContext; when none is registered the click does
            // nothing.
            var viewModel = Globals.ExDEGAAddIn.CurrentReport.UserInfo.GeneGroupViewModel;
            viewModel?.AllDataView();
        }

        private void OnOpenGeneCategorySettings(object sender, RoutedEventArgs e)
        {
            Controller.OpenGeneGroupSettings();
        }

        private void OnOpenGeneCategorySettings_CT(object sender, RoutedEventArgs e)
        {
            Controller.OpenGeneGroupSettings_CT();
        }     

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // 탭 안의 AND / OR 콤보 박스의 SelectionChanged도 여기로 올라온다: 탭 변경만 처리한다.
            if (e.Source != tabControl) return;
            var viewModel = Globals.ExDEGAAddIn.CurrentReport.UserInfo.GeneGroupViewModel;
            viewModel?.AllDataView();
        }

        private void OnOpenGeneCategorySettings_HVG(object sender, RoutedEventArgs e)
        {
            Controller.OpenGeneGroupSettings_HVG();
        }
    }
}
