namespace ExcelAddIn1
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.Excel;

    using UserControl = System.Windows.Forms.UserControl;
    using Clipboard = System.Windows.Forms.Clipboard;
    using System.Security.Permissions;
    using ExcelAddIn1.Code;
    using ExcelAddIn1.TaskPane;
    using ExcelAddIn1.Dialogs;
    using System.IO;
    using System.Diagnostics;
    using System.Windows.Forms;
    using Microsoft.Office.Tools;

    /// <summary>
    /// Addin 메인 클래스
    /// </summary>
    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObject(0)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ExDEGAAddIn : Microsoft.Office.Tools.AddInBase
    {
        /* ========================================================================== */
        /* 테이터 관리부 */
        /* ========================================================================== */

        #region 시트 보호 암호
        /// <summary>
        /// 시트 보호 암호
        /// </summary>
        private const string SheetPassword = "SHEET_PROTECTION_PASSWORD";
        #endregion

        #region 작성한 레포트들을 관리하는 인스턴스 변수
        /// <summary>
        /// 작성한 레포트들을 관리하는 인스턴스 변수
        /// </summary>
        private Dictionary<int, BaseReport> reports = new Dictionary<int, BaseReport>();
        #endregion
        
        #region 리본에 출력할 애드인 버전을 조회하는 속성
        /// <summary>
        /// 리본에 출력할 애드인 버전을 조회하는 속성
        /// </summary>
        public string Version
        {
            get
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\Excel\Addins\ExSCEA"))
                {
                    if (key != null)
                    {
                        var friendlyName = key.GetValue("FriendlyName") as string;
                        return friendlyName.Remove(0, "ExSCEA ".Length);
                    }
                    else
                        return "1.0.0.0";
                }
            }
        }
        #endregion


        #region 현재 활성화된 레포트를 조회 또는 변경하는 속성
        /// <summary>
        /// 현재 활성화된 레포트를 조회 또는 변경하는 속성
        /// </summary>
        public BaseReport CurrentReport
        {
            get 
            { 
                return this.GetReport(Application.ActiveWorkbook.Name);
            }
        }
        #endregion

        #region 레포트를 추가하는 메소드
        /// <summary>
        /// 레포트를 추가하는 메소드
        /// </summary>
        /// <param name="bookName">노트 명</param>
        /// <param name="data">레포트</param>
        public void AddReport(string bookName, BaseReport data)
        {
            string tag = $"{bookName}|Report";
            try
            {
                reports.Add(tag.GetHashCode(), data);
            }
            catch(Exception dummy)
            {
                reports[tag.GetHashCode()] = data;
            }            
        }
        #endregion

        #region 현재 활성화된 엑셀의 아웃풋 아티픽트를 조회하는 메소드
        /// <summary>
        /// 현재 활성화된 엑셀의 아웃풋 아티픽트를 조회하는 메소드
        /// </summary>
        /// <param name="bookName">노트 명</param>
        /// <returns>엑셀의 아웃풋 아티픽트 인스턴스</returns>
        public BaseReport GetReport(string bookName)
        {
            string tag = $"{bookName}|Report";
            int key = tag.GetHashCode();
            if (reports.ContainsKey(key) == false)
                return null;
            return reports[key];
        }

        #endregion

        #region 엑셀이 닫히는 것을 감지하는 모니터 클래스 프로퍼티
        /// <summary>
        /// 엑셀이 닫히는 것을 감지하는 모니터 클래스 프로퍼티
        /// </summary>
        private Code.WorkbookClosedMonitor Monitor { get; set; }
        #endregion

        #region 통합문서 저장 후의 데이터 처리 이벤트
        /// <summary>
        /// 통합문서 저장 후의 데이터 처리 이벤트
        /// </summary>
        /// <param name="Wb">저장한 엑셀 데이터</param>
        /// <param name="Success">성공 여부</param>
        private void Application_WorkbookAfterSave(Workbook Wb, bool Success)
        {
            if (Success)
            {
                BaseReport report = this.CurrentReport;
                if (report != null)
                    report.OnAfterSave();
            }
        }
        #endregion

        #region 통합문서 저장전 데이터 처리 이벤트
        /// <summary>
        /// 통합문서 저장전 데이터 처리 이벤트
        /// </summary>
        /// <param name="Wb">저장할 엑셀 데이터</param>
        /// <param name="SaveAsUI">기다림</param>
        /// <param name="Cancel">유저가 취소하면 True</param>
        private void Application_WorkbookBeforeSave(Workbook Wb, bool SaveAsUI, ref bool Cancel)
        {
            try
            {
                BaseReport report = this.CurrentReport;
                if (report != null)
                    report.OnBeforeSave();
            }
            catch(Exception dummy)
            {
                MessageBox.Show("This Excel file is the Lordalor's report.", "Lordalor");
                Cancel = true;
            }
        }
        #endregion

        #region 레포트를 닫을 때는 보호를 수행한다
        /// <summary>
        /// 레포트를 닫을 때는 보호를 수행한다
        /// </summary>
        /// <param name="Wb"></param>
        /// <param name="Cancel"></param>
        private void Application_WorkbookBeforeClose(Workbook Wb, ref bool Cancel)
        {
            GetReport(Wb.Name)?.Sheet.Protect(Password: SheetPassword, UserInterfaceOnly: true, AllowFormattingColumns: true, AllowSorting: true, AllowFiltering: true);
        }
        #endregion

        #region 셀의 값이 변경된 후의 이벤트 처리
        /// <summary>
        /// 셀의 값이 변경된 후의 이벤트 처리
        /// </summary>
        private void Application_AfterCalculate()
        {
        }

        #region TaskPane 관리부 - 엑셀 문서가 닫힐 때 TASK PANE을 같이 닫아줍니다.
        /// <summary>
        /// 엑셀 문서가 닫혔을 때 호출하는 메소드, 관련한 작업 페인을 제거한다
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnApplication_WorkbookClosed(object sender, Code.WorkbookClosedEventArgs e)
        {
            string paneName = $"{e.Name}|GoToolPane";

            int key = paneName.GetHashCode();
            if (paneDict.ContainsKey(key))
                CustomTaskPanes.Remove(paneDict[key]);
            paneDict.Remove(key);
            key = $"{e.Name}|GoAnalysisPane".GetHashCode();
            if (paneDict.ContainsKey(key))
                CustomTaskPanes.Remove(paneDict[key]);
            paneDict.Remove(key);
        }
        #endregion

        #region 엑셀을 열면 작업 페인을 열어준다
        /// <summary>
        /// 엑셀을 열면 작업 페인을 열어준다
        /// </summary>
        /// <param name="Wb"></param>
        private void OnApplication_WorkbookOpen(Workbook Wb)
        {
            OpenReportInfo = new ReportInfo(Wb);
            if (OpenReportInfo.IsLORDALOR() == true)
            {
                OpenReportInfo.Worksheet.Unprotect(SheetPassword);

                if (OpenReportInfo.AnalysisType == AnalysisType.SingleCell)
                {
                    var dlg = new Control.ExDEGADlg();
                    dlg.CenterWpfWindowInExcel();
                    dlg.ShowDialog();


                    Worksheet sheet = Application.ActiveSheet;
                    sheet.Unprotect(SheetPassword);


                    var report = GetReport(Wb.Name);
                    if (report != null && report.IsOpenSuccessed)
                    {
                        this.OpenGoToolPane();
                        this.OpenGoAnalysisToolPane();
                    }
                }

            }
        }
        #endregion
        #endregion

        #region 분석 보고서들

        #region 유전자 분석 작업 페인을 엽니다.
        /// <summary>
        /// 유전자 분석 작업 페인을 엽니다.
        /// </summary>
        private void OpenGoAnalysisToolPane_Metagenome()
        {
            // 서식변경
            Worksheet sheet = Application.ActiveSheet;
            sheet.Unprotect(SheetPassword);

            GoAnalysisToolPane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;
            GoAnalysisToolPane.Width = 350;
            GoAnalysisToolPane.Visible = true;
        }
        #endregion

        #region 유전자 작업 페인을 엽니다.
        /// <summary>
        /// 유전자 작업 페인을 엽니다.
        /// </summary>
        private void OpenGoToolPane_Metagenome()
        {
            // 서식변경
            Worksheet sheet = Application.ActiveSheet;
            sheet.Unprotect(SheetPassword);

            GoToolPane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionLeft;
            GoToolPane.Visible = true;
            Globals.Ribbons.Ribbon2.GOTool.Checked = true;
        }
        #endregion

        #region 활성화 이벤트
        /// <summary>
        /// 활성화 이벤트
        /// </summary>
        /// <param name="Wb"></param>
        private void OnApplication_WorkbookActivate(Workbook Wb)
        {
            var currentReport = GetReport(Wb.Name);
            if (currentReport != null && currentReport.IsOpenSuccessed)
            {
                foreach (Microsoft.Office.Tools.Ribbon.RibbonTab tab in Globals.Ribbons.Ribbon2.Tabs)
                {
                    if (tab.Name.Equals("Tab1"))
                    {
                        tab.Visible = true;
                        break;
                    }
                }
            }
            else
            {
                foreach (Microsoft.Office.Tools.Ribbon.RibbonTab tab in Globals.Ribbons.Ribbon2.Tabs)
                {
                    if (tab.Name.Equals("Tab1"))
                    {
                        tab.Visible = false;
                        break;
                    }
                }
            }

            // 서식변경
            if (currentReport != null)
            {
                Worksheet sheet = Application.ActiveSheet;
                sheet.Unprotect(SheetPassword);
            }
        }
        #endregion

        #region OnSheetChange
        /// <summary>
        /// OnSheetChange
        /// </summary>
        /// <param name="Target"></param>
        private void OnSheet_Change(Range Target)
        {
            try
            {
                Application.EnableEvents = false;
                Application.Undo();
                MessageBox.Show("This report cannot be changed.", "Lordalor");
            }
            catch (Exception dummy)
            { }
            finally
            {
                Application.EnableEvents = true;
            }
        }
        #endregion


        #region Add-In 시작과 종료, 레포트 열기
        /// <summary>
        /// Hooks the add-in to the Excel events it handles.
        /// </summary>
        private void ThisAddIn_Startup(object sender, EventArgs e)
        {
            Application.WorkbookOpen += OnApplication_WorkbookOpen;
            Application.WorkbookActivate += OnApplication_WorkbookActivate;
            Application.WorkbookBeforeSave += Application_WorkbookBeforeSave;
            Application.WorkbookAfterSave += Application_WorkbookAfterSave;
            Application.WorkbookBeforeClose += Application_WorkbookBeforeClose;
            Application.SheetBeforeRightClick += Application_SheetBeforeRightClick;
            Application.AfterCalculate += Application_AfterCalculate;
            Monitor = new Code.WorkbookClosedMonitor(Application);
            Monitor.WorkbookClosed += OnApplication_WorkbookClosed;
        }

        private void ThisAddIn_Shutdown(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds the report of the workbook being opened (ExDEGADlg's Start): an older report is
        /// updated where it can be, its data is read from the sheet properties, and the report sheet
        /// is guarded against edits.
        /// </summary>
        public void OnExDEGAStart()
        {
            BaseReport report = ReportFactory.Create(OpenReportInfo);
            if (report == null)
                return;
            if (!OpenReportInfo.IsLUVCheck() && report is IReportUpdater updater && updater.IsUpdateable())
                updater.UpdateReport();
            report.GenerateReportData();
            AddReport(OpenReportInfo.Workbook.Name, report);
            report.FreezePane();
            OpenReportInfo.Worksheet.Change += OnSheet_Change;
        }
        #endregion

        #region VSTO 에서 자동으로 생성한 코드 부분 수제 코드가 아님
        private void InternalStartup()
        {
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }
        #endregion
        #endregion

        #region Auto Complete 및 텍스트 출력을 위한 코드
        private Microsoft.Office.Interop.Excel.Range selectedCells;
        private Microsoft.Office.Core.CommandBarButton writeToText;
        private Microsoft.Office.Core.CommandBarControl split;

        /// <summary>
        /// textFile 버튼 클릭 시 메모장에 세포 내용을 저장한다.
        /// </summary>
        /// <param name="Ctrl"></param>
        /// <param name="CancelDefault"></param>
        [Obsolete]
        private void writeToText_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                DateTime date = DateTime.Now;
                string time = date.ToString("dMMMMyyyy_hh.mm.ss");
                string filename = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + time + ".txt";

                StreamWriter file = new StreamWriter(filename);

                foreach (Microsoft.Office.Interop.Excel.Range currentCell in selectedCells.Cells)
                {
                    if (currentCell.Value2 != null)
                    {
                        file.WriteLine(currentCell.Value2.ToString());
                    }
                }
                file.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        [Obsolete]
        private void Application_SheetBeforeRightClick(object Sh, Microsoft.Office.Interop.Excel.Range Target, ref bool Cancel)
        {
            selectedCells = Target;
        }

        [Obsolete]
        private void DefineShortcutMenu()
        {

                Microsoft.Office.Core.MsoControlType newControlTypeButton = Microsoft.Office.Core.MsoControlType.msoControlButton;
                
                writeToText = (Microsoft.Office.Core.CommandBarButton)this.Application.CommandBars["Cell"].Controls.Add(newControlTypeButton, missing, missing, 1, true);

                writeToText.Style = Microsoft.Office.Core.MsoButtonStyle.msoButtonCaption;
                writeToText.Caption = "Write to a Text File";
                writeToText.Tag = "0";
            
                
                Microsoft.Office.Core.MsoControlType newControlTypePopup = Microsoft.Office.Core.MsoControlType.msoControlPopup;
                
                split = (Microsoft.Office.Core.CommandBarPopup)this.Application.CommandBars["Cell"].Controls.Add(newControlTypePopup, missing, missing, 1, true);

                split.Caption = "lordalor";
                split.Tag = "1";
        }
        #endregion


        #region VSTO에서 생성한 멤버 변수
        internal Microsoft.Office.Tools.CustomTaskPaneCollection CustomTaskPanes;

        internal Microsoft.Office.Tools.SmartTagCollection VstoSmartTags;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        private object missing = System.Type.Missing;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        internal Microsoft.Office.Interop.Excel.Application Application;
        #endregion

        #region Workbook to OpeningReportInfo, ReportMemoryModel
        public ReportInfo OpenReportInfo = null;
        #endregion

        #region 유전자 그룹 관리 도구 팬
        /// <summary>
        /// 유전자 그룹 관리 도구 팬
        /// </summary>
        public Microsoft.Office.Tools.CustomTaskPane GoToolPane
        {
            get
            {
                string paneName = $"{Application.ActiveWorkbook.Name}|GoToolPane";
                int key = paneName.GetHashCode();
                if (paneDict.ContainsKey(key) == false)
                    paneDict[key] = this.CustomTaskPanes.Add(new TaskPane.GeneGroupPane(), " ", Application.ActiveWindow);
                return paneDict[key];
            }
        }
        /// <summary>
        /// GoTool를 조회, Excel Add-In 1
        /// </summary>
        /// <param name="bookName">엑셀 책 이름</param>
        /// <returns>GeneGroupPane 클래스</returns>
        public TaskPane.GeneGroupPane GetGOTool(string bookName = "")
        {
            string paneName = $"{(string.IsNullOrEmpty(bookName) ? Application.ActiveWorkbook.Name : bookName )}|GoToolPane";
            int key = paneName.GetHashCode();
            if (paneDict.ContainsKey(key) == false)
                paneDict[key] = this.CustomTaskPanes.Add(new TaskPane.GeneGroupPane(), " ", Application.ActiveWindow);
            return paneDict[key].Control as TaskPane.GeneGroupPane;
        }

        /// <summary>
        /// 유전자 그룹 관리 도구를 엽니다.
        /// </summary>
        public void OpenGoToolPane()
        {
            GoToolPane.DockPosition = Microsoft.Office.Core.MsoCTPDockPosition.msoCTPDockPositionLeft;
            GoToolPane.Visible = true;
            Globals.Ribbons.Ribbon2.GOTool.Checked = true;
        }

        /// <summary>
        /// 유전자 그룹 관리 도구를 닫습니다.
        /// </summary>
        public void CloseGoToolPane()
        {
            GoToolPane.Visible = false;
        }
        #endregion

        #region 유전자 분석 작업 팬
        /// <summary>
        /// 유전자 분석 작업 팬
        /// </summary>
        public Microsoft.Office.Tools.CustomTaskPane GoAnalysisToolPane
        {
            get
            {
                string paneName = $"{Application.ActiveWorkbook.Name}|GoAnalysisPane";
                int key = paneName.GetHashCode();
                if (paneDict.ContainsKey(key) == false)
                    paneDict[key] = this.CustomTaskPanes.Add(new TaskPane.GOAnalysisToolPane(), " ", Application.ActiveWindow);
                return paneDict[key];
            }
        }

        public TaskPane.GOAnalysisToolPane GetAnalysisTool(string bookName = "")
        {
            string paneName = $"{(string.IsNullOrEmpty(bookName) ? Application.ActiveWorkbook.Name  : bookName)}|GoAnalysisPane";
            int key = paneName.GetHashCode();
            if (paneDict.ContainsKey(key) == false)
                paneDict[key] = this.CustomTaskPanes.Add(new TaskPane.GOAnalysisToolPane(), " ", Application.ActiveWindow);
            return (paneDict[key].Control as TaskPane.GOAnalysisToolPane);
        }

        /// <summary>
        /// 유전자 분석 작업 페인을 엽니다.
        /// </summary>
        public void OpenGoAnalysisToolPane()
        {
            GoAnalysisToolPane.DockPosition = Microsoft.Office.Core.MsoCTPDockPosition.msoCTPDockPositionRight;
            GoAnalysisToolPane.Width = 350;
            GoAnalysisToolPane.Visible = true;
            Globals.Ribbons.Ribbon2.DEGTool.Checked = true;            
        }

        /// <summary>
        /// 유전자 분석 작업 페인을 닫습니다.
        /// </summary>
        public void CloseAnalysisToolPane()
        {
            GoAnalysisToolPane.Visible = false;
        }
        #endregion

        #region Gene Graph 보여주기 및 닫기
        /// <summary>
        /// Gene Graph 보여주기 및 닫기
        /// </summary>
        public GeneGraphTool GeneGraph
        {
            get {
                string toolName = Application.ActiveWorkbook.Name + "|GeneGraph";
                int key = toolName.GetHashCode();
                if (graphDict.ContainsKey(key) == false)
                    graphDict[key] = new GeneGraphTool(toolName);
                return graphDict[key] as GeneGraphTool;
            }            
        }

        public void ClosedTool(string name)
        {
            graphDict.Remove(name.GetHashCode());
        }

        /// <summary>
        /// 유전자 그래프를 출력하는 함수
        /// </summary>
        /// <param name="geneList">출력할 유전자의 이름</param>
        public void OpenGeneGraph(List<string> geneList)
        {
            IReportGeneGraph currentReport = this.CurrentReport as IReportGeneGraph;
            if (currentReport == null)
                MessageBox.Show("이 레포트는 유전자 그래프가 지원되지 않습니다.", "ExSCEA");
            else
            {
                var model = new BaseGeneGraphModel(this.CurrentReport);
                foreach (var item in geneList)
                    model.AddGene(item);
                GeneGraph.SetModel(model);
                if (GeneGraph.Visible == false)
                    GeneGraph.Show(Application.ActiveWindow as IWin32Window);
            }
        }
        #endregion

        #region VennDiagram Venn Diagram를 출력하는 작업 페인을 엽니다.
        /// <summary>
        /// VennDiagram Venn Diagram를 출력하는 작업 페인을 엽니다.
        /// </summary>
        public VennGraphTool VennDiagram
        {
            get 
            {
                string toolName = Application.ActiveWorkbook.Name + "|VennDiagram";
                int key = toolName.GetHashCode();
                if (graphDict.ContainsKey(key) == false)
                    graphDict[key] = new VennGraphTool(toolName);
                return graphDict[key] as VennGraphTool;
            }
        }

        /// <summary>
        /// Venn Diagram를 출력하는 작업 페인을 엽니다.
        /// </summary>
        public void OpenVennDiagram()
        {
            if (VennDiagram.Visible == false)
                VennDiagram.Show(Application.ActiveWindow as IWin32Window);
        }
        #endregion

        #region 타스크페인을 보관하기 위한 멤버 변수
        /// <summary>
        /// 통합문서별 작업 페인을 보관하는 딕셔너리
        /// </summary>
        private Dictionary<int, Microsoft.Office.Tools.CustomTaskPane> paneDict = new Dictionary<int, Microsoft.Office.Tools.CustomTaskPane>();
        #endregion

        #region 다이얼로그보드을 보관하기 위한 멤버 변수
        /// <summary>
        /// 통합문서별 다이얼로그를 보관하는 딕셔너리
        /// </summary>
        private Dictionary<int, System.Windows.Forms.Form> graphDict = new Dictionary<int, System.Windows.Forms.Form>();
        #endregion

        /* ========================================================================== */
        /* 시스템 헐수 */
        /* ========================================================================== */

        #region 생성자
        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="factory"></param>
        /// <param name="serviceProvider"></param>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public ExDEGAAddIn(Microsoft.Office.Tools.Excel.ApplicationFactory factory, System.IServiceProvider serviceProvider) :
                base(factory, serviceProvider, "AddIn", "ThisAddIn")
        {
            Globals.Factory = factory;
        }
        #endregion

        #region 멤버 생성자
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void Initialize()
        {
            base.Initialize();
            this.Application = this.GetHostItem<Microsoft.Office.Interop.Excel.Application>(typeof(Microsoft.Office.Interop.Excel.Application), "Application");
            Globals.ExDEGAAddIn = this;
            System.Windows.Forms.Application.EnableVisualStyles();
            this.InitializeCachedData();
            this.InitializeControls();
            this.InitializeComponents();
            this.InitializeData();
        }
        #endregion

        #region Add-In 이 초기화 될 때 수행하는 부분
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void FinishInitialization()
        {   
            this.InternalStartup();
            this.OnStartup();
        }
        #endregion

        #region Add-In 이 초기화 될 때 데이터바인딩을 수행하는 부분
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void InitializeDataBindings()
        {
            this.BeginInitialization();
            this.BindToData();
            this.EndInitialization();
        }
        #endregion

        #region Add-In 이 초기화 될 때 데이터바인딩을 수행하기 위한 캐쉬 초기화
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeCachedData()
        {
            if ((this.DataHost == null))
                return;
            if (this.DataHost.IsCacheInitialized)
                this.DataHost.FillCachedData(this);
        }
        #endregion

        #region Add-In 이 초기화 될 때 데이터를 초기화
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeData()
        {
        }
        #endregion
        
        #region Add-In 이 초기화 될 때 데이터 바인딩
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private void BindToData()
        {
        }
        #endregion

        #region Add-In 이 초기화 될 때 데이터 캐슁하는 기능의 수행
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void StartCaching(string MemberName)
        {
            this.DataHost.StartCaching(this, MemberName);
        }
        #endregion

        #region Add-In 이 초기화 될 때 데이터 캐슁하는 기능을 수행 중지하는 처리
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void StopCaching(string MemberName)
        {
            this.DataHost.StopCaching(this, MemberName);
        }
        #endregion

        #region Add-In 이 초기화 될 때 데이터 캐슁하는 수행
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool IsCached(string MemberName)
        {
            return this.DataHost.IsCached(this, MemberName);
        }
        #endregion

        #region Add-In 이 초기화 될 떄 초기화를 시작한다고 선언을 하는 부분
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private void BeginInitialization()
        {
            this.BeginInit();
            this.CustomTaskPanes.BeginInit();
            this.VstoSmartTags.BeginInit();
        }
        #endregion

        #region Add-In 이 초기화 가 끝났다고 선언을 하는 부분
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private void EndInitialization()
        {
            this.VstoSmartTags.EndInit();
            this.CustomTaskPanes.EndInit();
            this.EndInit();
        }
        #endregion

        #region Add-In 이 초기화 될 때 컨트롤들을 초기화하는 부분
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeControls()
        {
            this.CustomTaskPanes = Globals.Factory.CreateCustomTaskPaneCollection(null, null, "CustomTaskPanes", "CustomTaskPanes", this);
            this.VstoSmartTags = Globals.Factory.CreateSmartTagCollection(null, null, "VstoSmartTags", "VstoSmartTags", this);
        }
        #endregion

        #region Add-In 이 초기화 될 때 부수적인 기능을 초기화하는 부분
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeComponents()
        {
        }
        #endregion

        #region Add-In 이 초기화 될 때 데이터를 초기화 하는 부분
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool NeedsFill(string MemberName)
        {
            return this.DataHost.NeedsFill(this, MemberName);
        }
        #endregion

        #region Add-In 이 제거될 때 수행하는 부분
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void OnShutdown()
        {
            this.VstoSmartTags.Dispose();
            this.CustomTaskPanes.Dispose();
            base.OnShutdown();
        }
        #endregion
    }
}
