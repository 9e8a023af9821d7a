namespace ExcelAddIn1
{
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Windows.Forms;
    using Microsoft.Office.Tools.Ribbon;
    using Office = Microsoft.Office.Core;
    
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
    internal sealed class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonCollectionBase
    {
        internal Ribbon Ribbon2
        {
            get
            {
                return this.GetRibbon<Ribbon>();
            }
        }

        internal ThisRibbonCollection(Microsoft.Office.Tools.Ribbon.RibbonFactory factory)
            : base(factory)
        {
        }
    }
}
