namespace ExcelAddIn1.Dialogs
{
    partial class VennGraphTool
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VennGraphTool));
            this.pageTransition = new System.Windows.Forms.Integration.ElementHost();
            this.pageTransition1 = new WpfPageTransitions.PageTransition();
            this.elementHost2 = new System.Windows.Forms.Integration.ElementHost();
            this.vennDiagramTool2 = new ExcelAddIn1.Controls.VennDiagramTool2();
            this.SuspendLayout();
            // 
            // pageTransition
            // 
            this.pageTransition.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pageTransition.Location = new System.Drawing.Point(0, 0);
            this.pageTransition.Margin = new System.Windows.Forms.Padding(0);
            this.pageTransition.Name = "pageTransition";
            this.pageTransition.Size = new System.Drawing.Size(841, 626);
            this.pageTransition.TabIndex = 0;
            this.pageTransition.Text = "pageTransition";
            this.pageTransition.Child = this.pageTransition1;
            // 
            // elementHost2
            // 
            this.elementHost2.Dock = System.Windows.Forms.DockStyle.Right;
            this.elementHost2.Location = new System.Drawing.Point(844, 0);
            this.elementHost2.Name = "elementHost2";
            this.elementHost2.Size = new System.Drawing.Size(238, 626);
            this.elementHost2.TabIndex = 1;
            this.elementHost2.Text = "elementHost2";
            this.elementHost2.ChildChanged += new System.EventHandler<System.Windows.Forms.Integration.ChildChangedEventArgs>(this.elementHost2_ChildChanged);
            this.elementHost2.Child = this.vennDiagramTool2;
            // 
            // VennGraphTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1082, 626);
            this.Controls.Add(this.elementHost2);
            this.Controls.Add(this.pageTransition);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(900, 600);
            this.Name = "VennGraphTool";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Venn Diagram Analysis";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
            this.Load += new System.EventHandler(this.OnLoad);
            this.ResumeLayout(false);

        }

        #endregion

        private WpfPageTransitions.PageTransition pageTransition1;
        private System.Windows.Forms.Integration.ElementHost pageTransition;
        private System.Windows.Forms.Integration.ElementHost elementHost2;
        private Controls.VennDiagramTool2 vennDiagramTool2;
    }
}
