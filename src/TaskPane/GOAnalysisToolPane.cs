using System.Windows.Forms;

namespace ExcelAddIn1.TaskPane
{
    /// <summary>
    /// 유전자 분석 작업 팬 ("DE"): 데이터 필터, 그래프, 유전자 검색, 내보내기 페이지(Controls.DEGAnalysisPage)를 담는다.
    /// </summary>
    public partial class GOAnalysisToolPane : UserControl
    {
        public GOAnalysisToolPane()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 팬에 담긴 WPF 페이지 (그래프 도구가 열려 있는 동안 비활성화된다).
        /// </summary>
        public System.Windows.FrameworkElement Page
        {
            get { return degAnalysisPage1; }
        }

        /// <summary>
        /// 데이터 필터의 샘플 선택을 지운다. 시트는 다시 필터하지 않는다 (Venn 그래프가 영역을 필터할 때 호출).
        /// </summary>
        public void UnSelectSample()
        {
            Globals.ExDEGAAddIn.CurrentReport.UserInfo.DataFilterViewModel?.UnSelectAll();
        }
    }
}
