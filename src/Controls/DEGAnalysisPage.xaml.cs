/*
 * Builds the task-pane page for the current report: it shows the report's graph titles, opens the
 * plot dialogs, runs a gene text search, and exports data. Each use of report reads the add-in's
 * current report again, so handlers act on whichever report is current at the moment of the click.
 * The gene search finds matching cells, turns their sheet rows into key indexes, and filters the
 * report by the matching keys. Embedded controls receive their view models from Loaded handlers,
 * and the export handlers depend on those view models being set already.
 */
using ExcelAddIn1.ViewModel;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Command = ExcelAddIn1.Commands.BaseCommand;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelAddIn1.Controls
{
    public partial class DEGAnalysisPage : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Not cached: each read goes back to Globals, so two reads within one method can return
        /// different reports if the current report changes in between.
        /// </summary>
        BaseReport report
        {
            get
            {
                return Globals.ExDEGAAddIn.CurrentReport;
            }
        }

        public DEGAnalysisPage()
        {
            InitializeComponent();
            
            // The page binds to its own properties, which is why InitControlMenu must raise a
            // change notification afterwards.
            this.DataContext = this;

            // Any exception from Update is caught and ignored, so the page is still created, with
            // empty titles.
            try
            {
                Update();
            }
            catch (Exception e)
            {

            }
        }

        private void Update()
        {
            if (report.Info.ReportType.Equals("RNA"))
                InitControlMenu();
            else
                InitControlMenu();
        }

        private void InitControlMenu()
        {
            // The titles are read through IReportInfo, so the current report is expected to
            // implement it.
            IReportInfo rpt = report as IReportInfo;

            GeneGraphTitle = rpt.GeneGraphTitle;
            A_Controller_Title = rpt.FC_Title_Values;
            B_Controller_Title = rpt.B_Controller_Title;
            C_Controller_Title = rpt.C_Controller_Title;
            // Set after DataContext, so the bound titles are read again.
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// These auto-properties raise no change event on their own; bindings see new values only
        /// through the empty-name notification in InitControlMenu.
        /// </summary>
        public string A_Controller_Title { get; set; }
        public string B_Controller_Title { get; set; }
        public string C_Controller_Title { get; set; }
        public string GeneGraphTitle { get; set; }

        private void OnScatterPlot_Click(object sender, RoutedEventArgs e)
        {
            Dialogs.ScatterPlotGraphTool dialog = new Dialogs.ScatterPlotGraphTool();
            dialog.Show(Globals.ExDEGAAddIn.Application.ActiveWindow as System.Windows.Forms.IWin32Window);
        }

        private void OnVennDiagram_Click(object sender, RoutedEventArgs e)
        {
            Globals.ExDEGAAddIn.OpenVennDiagram();
        }

        private void OnVolcanoPlot_Click(object sender, RoutedEventArgs e)
        {
            Dialogs.VolcanoPlotGraphTool dialog = new Dialogs.VolcanoPlotGraphTool();
            dialog.Show(Globals.ExDEGAAddIn.Application.ActiveWindow as System.Windows.Forms.IWin32Window);
        }

        private string geneSearch;
        /// <summary>
        /// The setter raises PropertyChanged, so clearing it in code also clears the bound search
        /// box.
        /// </summary>
        public string GeneSearch
        {
            get { return geneSearch; }
            set
            {
                geneSearch = value;
                OnPropertyChanged("GeneSearch");
            }
        }

        private void OnGeneSearch_Click(object sender, RoutedEventArgs e)
        {
            Excel.Range find = null;
            Excel.Range firstFind = null;

            if (String.IsNullOrEmpty(GeneSearch))
            {
                MessageBox.Show("검색 정보를 넣어주세요.");
                return;
            }

            try
            {
                Globals.ExDEGAAddIn.Application.ScreenUpdating = false;

                report.FilterAllData(true);
                // Searches with xlPart, so any cell that contains the text matches, not only cells
                // equal to it.
                find = report.Sheet.UsedRange.Find(GeneSearch, Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlLookAt.xlPart, Type.Missing, Microsoft.Office.Interop.Excel.XlSearchDirection.xlNext, Type.Missing, Type.Missing, Type.Missing);

                List<int> rows = new List<int>();

                try
                {
                    string firstAddress = find.get_Address(Type.Missing, Type.Missing, Excel.XlReferenceStyle.xlA1);

                    do
                    {
                        // Hits in sheet rows 1 and 2 are not counted, and a row with several
                        // matching cells counts once; for example, a hit in sheet row 5 is stored
                        // as 3.
                        if (find.Row > 2 && !rows.Contains(find.Row - 2))
                            rows.Add(find.Row - 2);

                        // FindNext wraps around the range, so the loop ends when it comes back to
                        // the first hit's address.
                        find = report.Sheet.UsedRange.FindNext(find);
                    } while (find.get_Address(Type.Missing, Type.Missing, Excel.XlReferenceStyle.xlA1) != firstAddress);

                    MessageBoxResult result = MessageBox.Show("Match Count: " + rows.Count, "찾기 결과", MessageBoxButton.YesNo);

                    if (result == MessageBoxResult.Yes)
                    {
                        List<string> keyData = report.GetKeyData(false);
                        List<string> matchedKeys = new List<string>();

                        foreach (int row in rows)
                        {
                            // The stored value is shifted down once more to index keyData; sheet
                            // row 5, stored as 3, reads keyData[2].
                            matchedKeys.Add(keyData[row - 1]);
                        }

                        report.FilterWithKey(matchedKeys.ToArray(), true);
                    }
                    else
                    {
                        // On No, nothing is filtered and the collected rows are dropped.
                        rows.Clear();
                    }
                }
                catch (Exception ex)
                {
                    // Only a missing first match is "no match"; any other error is shown as it is.
                    MessageBox.Show(find == null ? "매치되는 데이터가 없습니다." : ex.Message);
                    return;
                }

            }
            finally
            {
                // Runs on every exit, including the early return from the catch, so the screen is
                // always turned back on.
                Globals.ExDEGAAddIn.Application.ScreenUpdating = true;
                if (find != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(find);
                if (firstFind != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(firstFind);
            }


        }

        private void OnGeneSearchCancel_Click(object sender, RoutedEventArgs e)
        {
            GeneSearch = String.Empty;
            // Cancelling clears the text and has the report re-apply its fold-type view through
            // IReportController.
            IReportController controller = report as IReportController;
            controller.Update(FoldType.Both);
        }



        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the handler first means the null check and the call use the same delegate,
            // even if a subscriber is removed in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Gives an embedded control its view model once; Loaded is raised again whenever the pane is shown.
        /// </summary>
        private static void SetViewModel<T>(object sender) where T : new()
        {
            // The cast throws if sender is not a FrameworkElement.
            var element = (FrameworkElement)sender;
            // An existing view model of type T is kept, so its state survives later Loaded events.
            if (!(element.DataContext is T))
                element.DataContext = new T();
        }

        private void Heatmap_Loaded(object sender, RoutedEventArgs e)
        {
            SetViewModel<HeatmapViewModel>(sender);
        }

        private void DataFilter_Loaded(object sender, RoutedEventArgs e)
        {
            SetViewModel<DataFilterViewModel>(sender);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Control.GenePatternPage dialog = new Control.GenePatternPage();
            dialog.Show();
        }

        private void GraphMenu_Loaded(object sender, RoutedEventArgs e)
        {
            SetViewModel<GraphMenuViewModel>(sender);
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {

        }

        private void OnDataExport_KEGG(object sender, RoutedEventArgs e)
        {

            // Relies on KEGG_Input_Loaded having already given keggInput a HeatmapViewModel.
            ViewModel.HeatmapViewModel viewModel = keggInput.DataContext as ViewModel.HeatmapViewModel;

            viewModel.ExportData3();
        }

        private void OnDataExport_DAVID(object sender, RoutedEventArgs e)
        {
            (davidInput.DataContext as HeatmapViewModel).ExportData2();
        }

        private void KEGG_Input_Loaded(object sender, RoutedEventArgs e)
        {
            SetViewModel<HeatmapViewModel>(sender);
        }

        private void DAVID_Input_Loaded(object sender, RoutedEventArgs e)
        {
            SetViewModel<HeatmapViewModel>(sender);
        }
    }
}
