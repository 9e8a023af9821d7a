namespace ExcelAddIn1.Dialogs
{
    /// <summary>
    /// HVG(highly variable gene) 그룹 설정 도구.
    /// </summary>
    public class GeneCategorySettingTool3 : GeneCategorySettingTool
    {
        public GeneCategorySettingTool3() : base(3, "HVG Settings") { }
    }
}
