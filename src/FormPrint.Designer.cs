namespace Report1
{
    partial class FormPrint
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
            this.PrintView1 = new Microsoft.Reporting.WinForms.ReportViewer();
            this.SuspendLayout();
            // 
            // PrintView1
            // 
            this.PrintView1.BackColor = System.Drawing.Color.Gainsboro;
            this.PrintView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PrintView1.LocalReport.ReportEmbeddedResource = "";
            this.PrintView1.Location = new System.Drawing.Point(0, 0);
            this.PrintView1.Name = "PrintView1";
            this.PrintView1.ShowCredentialPrompts = false;
            this.PrintView1.ShowDocumentMapButton = false;
            this.PrintView1.ShowFindControls = false;
            this.PrintView1.ShowProgress = false;
            this.PrintView1.Size = new System.Drawing.Size(583, 424);
            this.PrintView1.TabIndex = 1;
            this.PrintView1.ZoomMode = Microsoft.Reporting.WinForms.ZoomMode.Percent;
            // 
            // FormPrint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(583, 424);
            this.Controls.Add(this.PrintView1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FormPrint";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Print Preview";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormPrint_FormClosing);
            this.Load += new System.EventHandler(this.FormPrint_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private Microsoft.Reporting.WinForms.ReportViewer PrintView1;



    }
}
