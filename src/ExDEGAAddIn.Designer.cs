namespace ExcelAddIn1
{
    public sealed partial class ExDEGAAddIn
    {
        /// <summary>
        /// VSTO asks the add-in for its ribbons once, while it starts.
        /// </summary>
        protected override Microsoft.Office.Tools.Ribbon.IRibbonExtension[] CreateRibbonObjects()
        {
            return new Microsoft.Office.Tools.Ribbon.IRibbonExtension[] { new Ribbon() };
        }
    }

    internal sealed partial class Globals
    {
        private Globals() { }

        private static ThisRibbonCollection ribbons;

        internal static ExDEGAAddIn ExDEGAAddIn { get; set; }

        internal static Microsoft.Office.Tools.Excel.ApplicationFactory Factory { get; set; }

        internal static ThisRibbonCollection Ribbons
        {
            get { return ribbons ?? (ribbons = new ThisRibbonCollection(Factory.GetRibbonFactory())); }
        }
    }
}
