using System.Windows.Forms;

namespace ExcelAddIn1.Dialogs
{
    /// <summary>
    /// 유전자 카테고리 설정 도구: Controls.GeneFilterSettings 를 담는다.
    /// </summary>
    public partial class GeneCategorySettingTool : Form
    {
        /// <summary>
        /// 설정할 레포트. 설정 페이지에 넘기고 그룹 목록을 채운다.
        /// </summary>
        public BaseReport Report
        {
            get { return geneFilterSettings1.Report; }
            set
            {
                geneFilterSettings1.Report = value;
                geneFilterSettings1.UpdateGeneGroupList();
            }
        }

        public GeneCategorySettingTool()
        {
            InitializeComponent();
            // 열려 있는 동안 그룹이 바뀌면 목록도 따라 바뀐다.
            ExDEGAEventManager.UpdateGeneGroupEvent += geneFilterSettings1.UpdateGeneGroupList;
            FormClosed += (sender, e) => ExDEGAEventManager.UpdateGeneGroupEvent -= geneFilterSettings1.UpdateGeneGroupList;
        }

        /// <summary>
        /// 세포 유형(2) / HVG(3) 그룹 설정 도구가 쓰는 생성자.
        /// </summary>
        protected GeneCategorySettingTool(int groupType, string text) : this()
        {
            geneFilterSettings1.GroupType = groupType;
            Text = text;
        }
    }
}
