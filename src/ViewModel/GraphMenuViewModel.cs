/*
 * Exposes IsReapeat, set once in the constructor to true when the current report's analysis type
 * is Repeat, Repeat_One, Repeat_Two or SingleCell; if reading the report throws, it keeps its
 * default of false.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Windows;
using Syncfusion.Windows.Shared;

namespace ExcelAddIn1.ViewModel
{
    public class GraphMenuViewModel : NotificationObject
    {
        public GraphMenuViewModel()
        {
            try
            {
                ReportInfo info = Globals.ExDEGAAddIn.CurrentReport.Info;
                IsReapeat = (info.AnalysisType == AnalysisType.Repeat || info.AnalysisType == AnalysisType.Repeat_One || info.AnalysisType == AnalysisType.Repeat_Two) || info.AnalysisType == AnalysisType.SingleCell;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Writing the field directly raises no change notification; only the property setter does.
        /// </summary>
        public bool isReapeat = false;
        public bool IsReapeat { get { return this.isReapeat; } set { this.isReapeat = value; RaisePropertyChanged("IsReapeat"); } }
    }
}
