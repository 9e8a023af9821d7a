using Syncfusion.Windows.Shared;
using System;
using System.Linq;
using System.Windows;

namespace ExcelAddIn1.ViewModel
{
    /// <summary>
    /// 사용자가 입력한 보고서 ID들로 유전자 그래프를 연다.
    /// </summary>
    public class SelectedGeneGraphViewModel : NotificationObject
    {
        private string geneIDs;

        /// <summary>
        /// 쉼표, 공백 또는 줄바꿈으로 구분한 ID 목록.
        /// </summary>
        public string GeneIDs
        {
            get { return this.geneIDs; }
            set
            {
                this.geneIDs = value;
                this.RaisePropertyChanged("GeneIDs");
            }
        }

        /// <summary>
        /// 입력한 ID를 Globals.ExDEGAAddIn.OpenGeneGraph로 넘긴다. 보고서가 받지 않는 ID면 보고서의 ErrorMassage를 보여준다.
        /// </summary>
        public void OpenGeneGraph()
        {
            var ids = (GeneIDs ?? string.Empty).Split(new[] { ',', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            try
            {
                Globals.ExDEGAAddIn.OpenGeneGraph(ids);
            }
            catch (Exception)
            {
                MessageBox.Show((Globals.ExDEGAAddIn.CurrentReport as IReportGeneGraph)?.ErrorMassage, "ExSCEA");
            }
        }
    }
}
