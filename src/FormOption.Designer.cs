namespace Report1
{
    partial class FormOption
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
            this.label1 = new System.Windows.Forms.Label();
            this.cbUnit = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.numHypo = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.numPreMin = new System.Windows.Forms.NumericUpDown();
            this.numPreMax = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.numPostMin = new System.Windows.Forms.NumericUpDown();
            this.numPostMax = new System.Windows.Forms.NumericUpDown();
            this.labelClock0 = new System.Windows.Forms.Label();
            this.numClockPrebr = new System.Windows.Forms.NumericUpDown();
            this.labelClock1 = new System.Windows.Forms.Label();
            this.numClockPostbr = new System.Windows.Forms.NumericUpDown();
            this.labelClock2 = new System.Windows.Forms.Label();
            this.numClockPrelu = new System.Windows.Forms.NumericUpDown();
            this.labelClock3 = new System.Windows.Forms.Label();
            this.numClockPostlu = new System.Windows.Forms.NumericUpDown();
            this.labelClock4 = new System.Windows.Forms.Label();
            this.numClockPredi = new System.Windows.Forms.NumericUpDown();
            this.labelClock5 = new System.Windows.Forms.Label();
            this.numClockPostdi = new System.Windows.Forms.NumericUpDown();
            this.labelClock6 = new System.Windows.Forms.Label();
            this.numClockBedti = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.dtpFrom = new System.Windows.Forms.DateTimePicker();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.label6 = new System.Windows.Forms.Label();
            this.dtpStart = new System.Windows.Forms.DateTimePicker();
            this.label7 = new System.Windows.Forms.Label();
            this.numDays = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Name = "label1";
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Size = new System.Drawing.Size(90, 20);
            this.label1.Text = "Unit:";
            this.label1.TabIndex = 0;
            // 
            // cbUnit
            // 
            this.cbUnit.Name = "cbUnit";
            this.cbUnit.Location = new System.Drawing.Point(120, 12);
            this.cbUnit.Size = new System.Drawing.Size(100, 20);
            this.cbUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUnit.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.Name = "label2";
            this.label2.Location = new System.Drawing.Point(12, 42);
            this.label2.Size = new System.Drawing.Size(100, 20);
            this.label2.Text = "Hypoglycemia:";
            this.label2.TabIndex = 2;
            // 
            // numHypo
            // 
            this.numHypo.Name = "numHypo";
            this.numHypo.Location = new System.Drawing.Point(120, 39);
            this.numHypo.Size = new System.Drawing.Size(80, 21);
            this.numHypo.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numHypo.DecimalPlaces = 0;
            this.numHypo.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.Name = "label3";
            this.label3.Location = new System.Drawing.Point(12, 69);
            this.label3.Size = new System.Drawing.Size(100, 20);
            this.label3.Text = "Pre-Meal Target:";
            this.label3.TabIndex = 4;
            // 
            // numPreMin
            // 
            this.numPreMin.Name = "numPreMin";
            this.numPreMin.Location = new System.Drawing.Point(120, 66);
            this.numPreMin.Size = new System.Drawing.Size(80, 21);
            this.numPreMin.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numPreMin.DecimalPlaces = 0;
            this.numPreMin.TabIndex = 5;
            // 
            // numPreMax
            // 
            this.numPreMax.Name = "numPreMax";
            this.numPreMax.Location = new System.Drawing.Point(210, 66);
            this.numPreMax.Size = new System.Drawing.Size(80, 21);
            this.numPreMax.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numPreMax.DecimalPlaces = 0;
            this.numPreMax.TabIndex = 6;
            // 
            // label4
            // 
            this.label4.Name = "label4";
            this.label4.Location = new System.Drawing.Point(12, 96);
            this.label4.Size = new System.Drawing.Size(100, 20);
            this.label4.Text = "Post-Meal Target:";
            this.label4.TabIndex = 7;
            // 
            // numPostMin
            // 
            this.numPostMin.Name = "numPostMin";
            this.numPostMin.Location = new System.Drawing.Point(120, 93);
            this.numPostMin.Size = new System.Drawing.Size(80, 21);
            this.numPostMin.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numPostMin.DecimalPlaces = 0;
            this.numPostMin.TabIndex = 8;
            // 
            // numPostMax
            // 
            this.numPostMax.Name = "numPostMax";
            this.numPostMax.Location = new System.Drawing.Point(210, 93);
            this.numPostMax.Size = new System.Drawing.Size(80, 21);
            this.numPostMax.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numPostMax.DecimalPlaces = 0;
            this.numPostMax.TabIndex = 9;
            // 
            // labelClock0
            // 
            this.labelClock0.Name = "labelClock0";
            this.labelClock0.Location = new System.Drawing.Point(310, 15);
            this.labelClock0.Size = new System.Drawing.Size(100, 20);
            this.labelClock0.Text = "Pre-Breakfast:";
            this.labelClock0.TabIndex = 10;
            // 
            // numClockPrebr
            // 
            this.numClockPrebr.Name = "numClockPrebr";
            this.numClockPrebr.Location = new System.Drawing.Point(420, 12);
            this.numClockPrebr.Size = new System.Drawing.Size(80, 21);
            this.numClockPrebr.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            this.numClockPrebr.DecimalPlaces = 0;
            this.numClockPrebr.TabIndex = 11;
            // 
            // labelClock1
            // 
            this.labelClock1.Name = "labelClock1";
            this.labelClock1.Location = new System.Drawing.Point(310, 42);
            this.labelClock1.Size = new System.Drawing.Size(100, 20);
            this.labelClock1.Text = "Post-Breakfast:";
            this.labelClock1.TabIndex = 12;
            // 
            // numClockPostbr
            // 
            this.numClockPostbr.Name = "numClockPostbr";
            this.numClockPostbr.Location = new System.Drawing.Point(420, 39);
            this.numClockPostbr.Size = new System.Drawing.Size(80, 21);
            this.numClockPostbr.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            this.numClockPostbr.DecimalPlaces = 0;
            this.numClockPostbr.TabIndex = 13;
            // 
            // labelClock2
            // 
            this.labelClock2.Name = "labelClock2";
            this.labelClock2.Location = new System.Drawing.Point(310, 69);
            this.labelClock2.Size = new System.Drawing.Size(100, 20);
            this.labelClock2.Text = "Pre-Lunch:";
            this.labelClock2.TabIndex = 14;
            // 
            // numClockPrelu
            // 
            this.numClockPrelu.Name = "numClockPrelu";
            this.numClockPrelu.Location = new System.Drawing.Point(420, 66);
            this.numClockPrelu.Size = new System.Drawing.Size(80, 21);
            this.numClockPrelu.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            this.numClockPrelu.DecimalPlaces = 0;
            this.numClockPrelu.TabIndex = 15;
            // 
            // labelClock3
            // 
            this.labelClock3.Name = "labelClock3";
            this.labelClock3.Location = new System.Drawing.Point(310, 96);
            this.labelClock3.Size = new System.Drawing.Size(100, 20);
            this.labelClock3.Text = "Post-Lunch:";
            this.labelClock3.TabIndex = 16;
            // 
            // numClockPostlu
            // 
            this.numClockPostlu.Name = "numClockPostlu";
            this.numClockPostlu.Location = new System.Drawing.Point(420, 93);
            this.numClockPostlu.Size = new System.Drawing.Size(80, 21);
            this.numClockPostlu.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            this.numClockPostlu.DecimalPlaces = 0;
            this.numClockPostlu.TabIndex = 17;
            // 
            // labelClock4
            // 
            this.labelClock4.Name = "labelClock4";
            this.labelClock4.Location = new System.Drawing.Point(310, 123);
            this.labelClock4.Size = new System.Drawing.Size(100, 20);
            this.labelClock4.Text = "Pre-Dinner:";
            this.labelClock4.TabIndex = 18;
            // 
            // numClockPredi
            // 
            this.numClockPredi.Name = "numClockPredi";
            this.numClockPredi.Location = new System.Drawing.Point(420, 120);
            this.numClockPredi.Size = new System.Drawing.Size(80, 21);
            this.numClockPredi.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            this.numClockPredi.DecimalPlaces = 0;
            this.numClockPredi.TabIndex = 19;
            // 
            // labelClock5
            // 
            this.labelClock5.Name = "labelClock5";
            this.labelClock5.Location = new System.Drawing.Point(310, 150);
            this.labelClock5.Size = new System.Drawing.Size(100, 20);
            this.labelClock5.Text = "Post-Dinner:";
            this.labelClock5.TabIndex = 20;
            // 
            // numClockPostdi
            // 
            this.numClockPostdi.Name = "numClockPostdi";
            this.numClockPostdi.Location = new System.Drawing.Point(420, 147);
            this.numClockPostdi.Size = new System.Drawing.Size(80, 21);
            this.numClockPostdi.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            this.numClockPostdi.DecimalPlaces = 0;
            this.numClockPostdi.TabIndex = 21;
            // 
            // labelClock6
            // 
            this.labelClock6.Name = "labelClock6";
            this.labelClock6.Location = new System.Drawing.Point(310, 177);
            this.labelClock6.Size = new System.Drawing.Size(100, 20);
            this.labelClock6.Text = "Bedtime:";
            this.labelClock6.TabIndex = 22;
            // 
            // numClockBedti
            // 
            this.numClockBedti.Name = "numClockBedti";
            this.numClockBedti.Location = new System.Drawing.Point(420, 174);
            this.numClockBedti.Size = new System.Drawing.Size(80, 21);
            this.numClockBedti.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            this.numClockBedti.DecimalPlaces = 0;
            this.numClockBedti.TabIndex = 23;
            // 
            // label5
            // 
            this.label5.Name = "label5";
            this.label5.Location = new System.Drawing.Point(12, 141);
            this.label5.Size = new System.Drawing.Size(100, 20);
            this.label5.Text = "Date Interval:";
            this.label5.TabIndex = 24;
            // 
            // dtpFrom
            // 
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Location = new System.Drawing.Point(120, 138);
            this.dtpFrom.Size = new System.Drawing.Size(120, 21);
            this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpFrom.TabIndex = 25;
            // 
            // dtpTo
            // 
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.Location = new System.Drawing.Point(120, 165);
            this.dtpTo.Size = new System.Drawing.Size(120, 21);
            this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpTo.TabIndex = 26;
            // 
            // label6
            // 
            this.label6.Name = "label6";
            this.label6.Location = new System.Drawing.Point(12, 200);
            this.label6.Size = new System.Drawing.Size(100, 20);
            this.label6.Text = "Summary Start:";
            this.label6.TabIndex = 27;
            // 
            // dtpStart
            // 
            this.dtpStart.Name = "dtpStart";
            this.dtpStart.Location = new System.Drawing.Point(120, 197);
            this.dtpStart.Size = new System.Drawing.Size(120, 21);
            this.dtpStart.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpStart.TabIndex = 28;
            // 
            // label7
            // 
            this.label7.Name = "label7";
            this.label7.Location = new System.Drawing.Point(12, 227);
            this.label7.Size = new System.Drawing.Size(100, 20);
            this.label7.Text = "Number of Days:";
            this.label7.TabIndex = 29;
            // 
            // numDays
            // 
            this.numDays.Name = "numDays";
            this.numDays.Location = new System.Drawing.Point(120, 224);
            this.numDays.Size = new System.Drawing.Size(80, 21);
            this.numDays.Maximum = new decimal(new int[] { 365, 0, 0, 0 });
            this.numDays.DecimalPlaces = 0;
            this.numDays.TabIndex = 30;
            // 
            // btnOK
            // 
            this.btnOK.Name = "btnOK";
            this.btnOK.Location = new System.Drawing.Point(300, 220);
            this.btnOK.Size = new System.Drawing.Size(95, 26);
            this.btnOK.Text = "OK";
            this.btnOK.TabIndex = 31;
            // 
            // btnCancel
            // 
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Location = new System.Drawing.Point(405, 220);
            this.btnCancel.Size = new System.Drawing.Size(95, 26);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TabIndex = 32;
            // 
            // FormOption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(512, 260);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbUnit);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numHypo);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.numPreMin);
            this.Controls.Add(this.numPreMax);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.numPostMin);
            this.Controls.Add(this.numPostMax);
            this.Controls.Add(this.labelClock0);
            this.Controls.Add(this.numClockPrebr);
            this.Controls.Add(this.labelClock1);
            this.Controls.Add(this.numClockPostbr);
            this.Controls.Add(this.labelClock2);
            this.Controls.Add(this.numClockPrelu);
            this.Controls.Add(this.labelClock3);
            this.Controls.Add(this.numClockPostlu);
            this.Controls.Add(this.labelClock4);
            this.Controls.Add(this.numClockPredi);
            this.Controls.Add(this.labelClock5);
            this.Controls.Add(this.numClockPostdi);
            this.Controls.Add(this.labelClock6);
            this.Controls.Add(this.numClockBedti);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.dtpFrom);
            this.Controls.Add(this.dtpTo);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.dtpStart);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.numDays);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormOption";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Option";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.cbUnit.SelectedIndexChanged += new System.EventHandler(this.cbUnit_SelectedIndexChanged);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbUnit;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numHypo;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numPreMin;
        private System.Windows.Forms.NumericUpDown numPreMax;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numPostMin;
        private System.Windows.Forms.NumericUpDown numPostMax;
        private System.Windows.Forms.Label labelClock0;
        private System.Windows.Forms.NumericUpDown numClockPrebr;
        private System.Windows.Forms.Label labelClock1;
        private System.Windows.Forms.NumericUpDown numClockPostbr;
        private System.Windows.Forms.Label labelClock2;
        private System.Windows.Forms.NumericUpDown numClockPrelu;
        private System.Windows.Forms.Label labelClock3;
        private System.Windows.Forms.NumericUpDown numClockPostlu;
        private System.Windows.Forms.Label labelClock4;
        private System.Windows.Forms.NumericUpDown numClockPredi;
        private System.Windows.Forms.Label labelClock5;
        private System.Windows.Forms.NumericUpDown numClockPostdi;
        private System.Windows.Forms.Label labelClock6;
        private System.Windows.Forms.NumericUpDown numClockBedti;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.DateTimePicker dtpFrom;
        private System.Windows.Forms.DateTimePicker dtpTo;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.DateTimePicker dtpStart;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown numDays;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
