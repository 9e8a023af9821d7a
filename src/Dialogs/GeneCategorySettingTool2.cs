namespace ExcelAddIn1.Dialogs
{
    /// <summary>
    /// 세포 유형(cell type) 그룹 설정 도구.
    /// </summary>
    public class GeneCategorySettingTool2 : GeneCategorySettingTool
    {
        public GeneCategorySettingTool2() : base(2, "Cell Type Settings") { }
    }
}
