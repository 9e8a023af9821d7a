using System.Windows.Forms;

namespace ExcelAddIn1.TaskPane
{
    /// <summary>
    /// 유전자 그룹 작업 팬 ("Cat."): 유전자 카테고리 / 세포 유형 / HVG 필터(Control.GeneGroupFilter)를 담는다.
    /// </summary>
    public partial class GeneGroupPane : UserControl
    {
        public GeneGroupPane()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 팬의 체크를 모두 지운다. 시트는 다시 필터하지 않는다 (Venn 그래프가 영역을 필터할 때 호출).
        /// </summary>
        public void SelectGOClear()
        {
            (geneGroupFilter1.DataContext as ViewModel.GeneGroupViewModel)?.UnSelectAll();
        }
    }
}
