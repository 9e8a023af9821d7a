/*
 * Holds the data filter's criteria and sample checkboxes, and re-filters the current report
 * whenever any of them changes. The setters of FoldValue, ReadValue, pValue and Type call Filter,
 * and so does each sample's IsSelected through its model back-reference. Filter copies the
 * criteria into the report's UserInfo and onto the report. It then either lets the report
 * controller update or filters by an expression built from the selected samples. The constructor
 * registers the instance as UserInfo.DataFilterViewModel, where the analysis pane reaches it to
 * clear the selection.
 */
using ExcelAddIn1.Code;
using Syncfusion.Windows.Shared;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace ExcelAddIn1.ViewModel
{
    /// <summary>
    /// 데이터 필터: 선택한 샘플(비교군)과 fold change / read count / p-value 기준, up / down / both 로
    /// 보고서를 필터하고, 그래프가 읽는 UserInfo 값을 채운다.
    /// </summary>
    public class DataFilterViewModel : NotificationObject
    {
        /// <summary>
        /// One comparison checkbox; model is the owner to re-filter on a change, and it is left
        /// null (so no re-filter) while UnSelectAll resets the boxes.
        /// </summary>
        public class ElementModel : NotificationObject
        {
            private bool isSelected;
            public DataFilterViewModel model;

            public bool IsSelected
            {
                get { return this.isSelected; }
                set
                {
                    this.isSelected = value;
                    this.RaisePropertyChanged("IsSelected");
                    model?.Filter();
                }
            }

            public string Name { get; set; }
        }

        /// <summary>
        /// The chosen entries of FoldValues and ReadValues are kept as text; Filter parses them
        /// with the invariant culture, so "1.5" means 1.5 in any locale.
        /// </summary>
        private string foldValue;
        private string readValue;
        private float pvalue;
        private int type = (int)FoldType.Both;
        private bool isEnabled = true;

        /// <summary>
        /// 보고서의 IReportInfo 목록과 기본값으로 시작하고, 보고서의 UserInfo에 자신을 등록한다. 실패는 무시되고 등록되지 않는다.
        /// </summary>
        public DataFilterViewModel()
        {
            // Any failure (no current report, a report that isn't an IReportInfo, or an index out
            // of range) is swallowed: fields set before it keep their values and the instance
            // stays unregistered.
            try
            {
                BaseReport report = Globals.ExDEGAAddIn.CurrentReport;
                IReportInfo info = report as IReportInfo;
                FoldValues = info.FC_Values;
                ReadValues = info.NRC_Values;
                foldValue = FoldValues[info.Default_FC_Index];
                readValue = ReadValues[info.Default_NRC_Index];
                pvalue = float.Parse(info.PV_Values[info.Default_PV_Index], CultureInfo.InvariantCulture);
                // Distinct leaves one box per comparison name: Compares A, B, A give boxes A and
                // B.
                Samples = new ObservableCollection<ElementModel>(report.Compares.Distinct().Select(name => new ElementModel { Name = name, model = this }));
                report.UserInfo.DataFilterViewModel = this;
            }
            catch (Exception)
            { }
        }

        public ObservableCollection<ElementModel> Samples { get; private set; }
        public string[] FoldValues { get; private set; }
        public string[] ReadValues { get; private set; }

        public string FoldValue
        {
            get { return this.foldValue; }
            set
            {
                this.foldValue = value;
                this.RaisePropertyChanged("FoldValue");
                // Filters on every set, even when the value is unchanged.
                this.Filter();
            }
        }

        public string ReadValue
        {
            get { return this.readValue; }
            set
            {
                this.readValue = value;
                this.RaisePropertyChanged("ReadValue");
                this.Filter();
            }
        }

        public float pValue
        {
            get { return this.pvalue; }
            set
            {
                this.pvalue = value;
                this.RaisePropertyChanged("pValue");
                this.Filter();
            }
        }

        /// <summary>
        /// FoldType 값: 0 Both, 1 Up, 2 Dn.
        /// </summary>
        public int Type
        {
            get { return this.type; }
            set
            {
                this.type = value;
                this.RaisePropertyChanged("Type");
                this.Filter();
            }
        }

        /// <summary>
        /// IsEnabled only notifies; it never re-filters.
        /// </summary>
        public bool IsEnabled
        {
            get { return this.isEnabled; }
            set
            {
                this.isEnabled = value;
                this.RaisePropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// 기준값과 샘플 선택을 보고서에 넣고 UserInfo를 채운 뒤 시트를 필터한다. 샘플이 선택되어 있으면
        /// 모든 선택 샘플의 유의 조건(AND)으로 Report.Filter를 부르고 (UserInfo.FindIDS 기록),
        /// 아니면 IReportController.Update가 선택된 유전자 그룹만으로 (없으면 전체 데이터로) 필터한다.
        /// </summary>
        public void Filter()
        {
            BaseReport report = Globals.ExDEGAAddIn.CurrentReport;
            UserInfo user = report.UserInfo;
            // The list is rebuilt in Samples order, so the AND expression below follows that
            // order.
            user.FilterSamples = Samples.Where(s => s.IsSelected).Select(s => s.Name).ToList();
            user.FoldValue = float.Parse(FoldValue, CultureInfo.InvariantCulture);
            user.ReadValue = float.Parse(ReadValue, CultureInfo.InvariantCulture);
            user.PValue = pValue;

            report.Foldchange = user.FoldValue;
            report.NormalizedRC = user.ReadValue;
            report.pValue = user.PValue;
            // The report's selection is replaced, not added to, so it matches FilterSamples.
            report.RemoveSelectAllSample();
            user.FilterSamples.ForEach(report.AddSelectSample);

            // With no sample checked, the controller's Update takes over with the fold type and no
            // expression is built.
            if (report.SelectedSampleCount == 0)
            {
                (report as IReportController).Update((FoldType)type);
                return;
            }
            // Samples A and B give "(exprA) AND (exprB)"; each part uses report.UPFoldchange and
            // report.DNFoldchange rather than the Foldchange just set.
            string expression = string.Join(" AND ", user.FilterSamples.Select(sample => "(" +
                report.GetSignificantExpression(sample, report.UPFoldchange, report.DNFoldchange, report.NormalizedRC, report.pValue, (FoldType)type) + ")"));
            report.Filter(expression);
        }

        /// <summary>
        /// 샘플 선택을 지운다. 시트는 다시 필터하지 않는다.
        /// </summary>
        public void UnSelectAll()
        {
            // Detaching model first stops each IsSelected change from calling Filter; reattaching
            // it keeps later clicks filtering.
            foreach (ElementModel sample in Samples)
            {
                sample.model = null;
                sample.IsSelected = false;
                sample.model = this;
            }
            // Since Filter is not run, the report and UserInfo selections are cleared here by
            // hand.
            Globals.ExDEGAAddIn.CurrentReport.RemoveSelectAllSample();
            Globals.ExDEGAAddIn.CurrentReport.UserInfo.FilterSamples.Clear();
        }

        /// <summary>
        /// 현재 필터 결과(UserInfo)로 유전자 카테고리 그래프 창을 연다.
        /// </summary>
        public void OpenGeneCategoryGraph()
        {
            // A new non-modal window is made on each call; Show returns at once.
            var window = new Window
            {
                Title = "Gene Category Graph",
                Content = new Control.GeneCategoryPlot { DataContext = new GeneCategoryPlotViewModel() }
            };
            window.CenterWpfWindowInExcel();
            window.Show();
        }
    }
}
