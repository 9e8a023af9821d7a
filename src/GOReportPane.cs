using System.Windows.Forms;

namespace ExcelAddIn1
{
    /// <summary>
    /// Report content pane control
    /// </summary>
    public class GOReportPane : UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Ctor
        /// </summary>
        public GOReportPane()
        {
            // The pane is laid out at 878 by 326 for a 7 by 12 font. AutoScaleMode.Font rescales
            // that size when the font differs.
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Contained components are released only on an explicit Dispose, not from the
            // finalizer. Base cleanup runs either way.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Custom Windows Forms Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // GOPaneView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "GOPaneView";
            this.Size = new System.Drawing.Size(878, 326);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
