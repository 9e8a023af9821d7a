/*
 * Lets the user tick up to four compared samples and choose fold-change, second-cutoff and p-value
 * thresholds, then builds a Venn diagram model from the current report and passes it to the host
 * through OnView. OnLoaded must run after construction: it fills the sample stack from the
 * report's Compares, fills the three combo boxes from the report's IReportInfo values, and only
 * then sets DataContext. Selecting a combo item parses its text into Foldchange, NormalizedRC or
 * pValue, and ticking a sample updates selectSampleList. OnView_Click reads all of these, so it
 * depends on OnLoaded having run.
 */
using ExcelAddIn1.Models;
using ExcelAddIn1.Models.Version3;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ExcelAddIn1.Controls
{
    /// <summary>
    /// VennDiagramTool2.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class VennDiagramTool2 : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is copied to a local so that a subscriber removed between the null check and
        /// the call cannot cause a null invocation.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Read from the add-in on every access, so each use sees whichever report is current at
        /// that moment.
        /// </summary>
        private BaseReport report
        {
            get
            {
                return Globals.ExDEGAAddIn.CurrentReport;
            }
        }

        /// <summary>
        /// These never raise PropertyChanged, so only values set before DataContext is assigned
        /// reach the bindings.
        /// </summary>
        public string FoldchangeTitle { get; set; }
        public string RCTitle { get; set; }
        public string PValueTitle { get; set; }

        /// <summary>
        /// Selected sample names in selection order, never more than four; passed to Make as an
        /// array.
        /// </summary>
        List<string> selectSampleList = new List<string>();

        /// <summary>
        /// Both start at 2; the Selected handlers attached in the Init methods overwrite them when
        /// a combo item is selected.
        /// </summary>
        public float Foldchange { get; set; } = 2;
        public float pValue { get; set; } = 2;


        public VennDiagramTool2()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Adds items and handlers each time it runs, so calling it twice duplicates the samples
        /// and combo entries.
        /// </summary>
        public void OnLoaded()
        {
            foreach (string key in this.report.Compares)
            {
                AddSampleFilter(key);
            }

            InitFVController();
            InitRCVController();
            InitPVController();
            // Bindings to FoldchangeTitle, RCTitle and PValueTitle resolve against this control, once they are set.
            this.DataContext = this;
        }
        void AddSampleFilter(string name)
        {
            GoDBItem item = new GoDBItem();
            item.GoName = name;
            item.IsSelected = false;
            item.OnSelect += OnSelectItem;
            item.HideDelete = Visibility.Hidden;
            mGoDBStack.Children.Add(item);
        }

        /// <summary>
        /// When a fifth sample is ticked, the handler is detached before IsSelected is reset, so
        /// the reset cannot re-enter this method; the rejected name was never added, and an untick
        /// removes only the first matching name.
        /// </summary>
        private void OnSelectItem(GoDBItem item)
        {
            if (item.IsSelected)
            {
                if (selectSampleList.Count >= 4)
                {
                    item.OnSelect -= OnSelectItem;
                    item.IsSelected = false;
                    item.OnSelect += OnSelectItem;


                    MessageBox.Show("Venn Diagram은 4개 이상의 샘플을 그릴 수 없습니다.", "lordalor");
                    return;
                }
                selectSampleList.Add(item.GoName);
            }
            else
            {
                selectSampleList.Remove(item.GoName);
            }
        }

        /// <summary>
        /// The choices and the default index both come from the report, so the index must fall
        /// inside FC_Values.
        /// </summary>
        private void InitFVController()
        {
            ComboBoxItem item = null;
            IReportInfo report = this.report as IReportInfo;
            FoldchangeTitle = report.FC_Title_Values;
            foreach (string value in report.FC_Values)
            {
                item = new ComboBoxItem();
                item.Content = value;
                item.Selected += this.OnFoldchange_Changed;
                this.mFoldchangeComboBox.Items.Add(item);
            }
            this.mFoldchangeComboBox.SelectedIndex = report.Default_FC_Index;

        }

        private void OnFoldchange_Changed(object sender, RoutedEventArgs e)
        {
            ComboBoxItem item = sender as ComboBoxItem;
            string value = item.Content as string;
            // float.Parse throws if the item text is not a number.
            this.Foldchange = float.Parse(value);
        }

        private void InitRCVController()
        {
            ComboBoxItem item = null;
            IReportInfo report = this.report as IReportInfo;
            RCTitle = report.B_Controller_Title;
            // Fixed choices; index 0 makes "0.2" the default.
            string[] rc = new string[] { "0.2", "0.4", "0.6", "0.8", "1.0" };
            foreach (string value in rc)
            {
                item = new ComboBoxItem();
                item.Content = value;
                item.Selected += this.OnRCV_Changed;
                this.mRCComboBox.Items.Add(item);
            }
            this.mRCComboBox.SelectedIndex = 0;
        }

        private void OnRCV_Changed(object sender, RoutedEventArgs e)
        {
            ComboBoxItem item = sender as ComboBoxItem;
            string value = item.Content as string;
            this.NormalizedRC = value;
        }

        private void InitPVController()
        {
            ComboBoxItem item = null;
            IReportInfo report = this.report as IReportInfo;
            PValueTitle = report.C_Controller_Title;
            foreach (string value in report.PV_Values)
            {
                item = new ComboBoxItem();
                item.Content = value;
                item.Selected += this.OnPValue_Changed;
                this.mPValueComboBox.Items.Add(item);
            }
            this.mPValueComboBox.SelectedIndex = report.Default_PV_Index;

            // The p-value box is enabled only for analysis types at or after Pair in the enum's
            // order.
            if (false == (this.report.Info.AnalysisType < AnalysisType.Pair))
            {
                this.mPValueComboBox.IsEnabled = true;
            }
            else
            {
                this.mPValueComboBox.IsEnabled = false;
            }
        }

        private void OnPValue_Changed(object sender, RoutedEventArgs e)
        {
            ComboBoxItem item = sender as ComboBoxItem;
            string value = item.Content as string;
            // "-" means no p-value condition.
            this.pValue = value == "-" ? float.NaN : float.Parse(value);
        }
        public float UPFoldchange
        {
            get
            {
                return this.Foldchange;
            }
        }
        /// <summary>
        /// For Extra the down threshold is the negated fold change, e.g. 2 becomes -2; otherwise it
        /// is the reciprocal, e.g. 2 becomes 0.5.
        /// </summary>
        public float DNFoldchange
        {
            get
            {
                if (report.Info.AnalysisType == AnalysisType.Extra)
                {
                    return -this.Foldchange;
                }
                else
                    return 1 / this.Foldchange;
            }
        }
        public string NormalizedRC { get; set; }
        private void OnView_Click(object sender, RoutedEventArgs e)
        {
            // Every listed version uses the Version3 model.
            BaseVennDiagramModel model = null;
            switch (report.Info.Version)
            {
                case "1.0":
                case "2.0":
                case "3.0":
                case "4.0":
                    model = new Models.Version3.VennDiagramModel();
                    break;
            }

            BaseVennDiagramModel.GeneFilterType = report.GeneGroupFilterType;
            float rc;
            // A null or non-numeric NormalizedRC becomes float.MaxValue.
            if (float.TryParse(NormalizedRC, out rc) == false)
            {
                rc = float.MaxValue;
            }
            float pv;
            // pValue goes through its string form, and a failed parse also becomes float.MaxValue.
            if (float.TryParse(pValue.ToString(), out pv) == false)
            {
                pv = float.MaxValue;
            }

            // Extra passes the thresholds as they are (2 and -2); other types pass base-2 logs, so
            // a fold change of 2 gives 1 and -1.
            switch (report.Info.AnalysisType)
            {
                case AnalysisType.Extra:
                    model.Make(report, selectSampleList.ToArray(), UPFoldchange, DNFoldchange, rc, pv);
                    break;

                default:
                    model.Make(report, selectSampleList.ToArray(), (float)Math.Log(UPFoldchange, 2), (float)Math.Log(DNFoldchange, 2), rc, pv);
                    break;
            }

            // Only the OnView call is guarded; an exception, including one from an unset OnView,
            // is shown in a message box.
            try
            {
                OnView(model);
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "lordalor");
            }
        }
        /// <summary>
        /// Set by the host to display the model that was built.
        /// </summary>
        public Action<IVennDiagramModel> OnView;


        private void OnAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OnAll();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "lordalor");
            }
        }

        /// <summary>
        /// Set by the host; OnAll_Click shows any exception it throws in a message box.
        /// </summary>
        public Action OnAll;

        private void mFlagComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
