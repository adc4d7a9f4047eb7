namespace IxsaNix
{
	partial class SelectFormPosition
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectFormPosition));
			this.panelWin = new System.Windows.Forms.Panel();
			this.panelCal = new System.Windows.Forms.Panel();
			this.textBoxStatus = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.comboBoxSimpleSel = new System.Windows.Forms.ComboBox();
			this.panelWin.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelWin
			// 
			this.panelWin.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panelWin.BackColor = System.Drawing.SystemColors.Window;
			this.panelWin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelWin.Controls.Add(this.panelCal);
			this.panelWin.Location = new System.Drawing.Point(12, 12);
			this.panelWin.Margin = new System.Windows.Forms.Padding(0);
			this.panelWin.Name = "panelWin";
			this.panelWin.Size = new System.Drawing.Size(381, 215);
			this.panelWin.TabIndex = 0;
			this.panelWin.DoubleClick += new System.EventHandler(this.panelWin_DoubleClick);
			// 
			// panelCal
			// 
			this.panelCal.BackColor = System.Drawing.SystemColors.Desktop;
			this.panelCal.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.panelCal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelCal.Location = new System.Drawing.Point(153, 64);
			this.panelCal.Name = "panelCal";
			this.panelCal.Size = new System.Drawing.Size(59, 57);
			this.panelCal.TabIndex = 0;
			this.panelCal.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelCal_MouseDown);
			this.panelCal.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelCal_MouseMove);
			this.panelCal.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelCal_MouseUp);
			// 
			// textBoxStatus
			// 
			this.textBoxStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxStatus.Location = new System.Drawing.Point(84, 242);
			this.textBoxStatus.Name = "textBoxStatus";
			this.textBoxStatus.ReadOnly = true;
			this.textBoxStatus.Size = new System.Drawing.Size(158, 12);
			this.textBoxStatus.TabIndex = 1;
			this.textBoxStatus.TabStop = false;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(253, 237);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(66, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "ＯＫ";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(325, 237);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(68, 23);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "Calcel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// comboBoxSimpleSel
			// 
			this.comboBoxSimpleSel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.comboBoxSimpleSel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSimpleSel.FormattingEnabled = true;
			this.comboBoxSimpleSel.Items.AddRange(new object[] {
			"左上",
			"右上",
			"左下",
			"右下"});
			this.comboBoxSimpleSel.Location = new System.Drawing.Point(12, 237);
			this.comboBoxSimpleSel.Name = "comboBoxSimpleSel";
			this.comboBoxSimpleSel.Size = new System.Drawing.Size(66, 20);
			this.comboBoxSimpleSel.TabIndex = 2;
			this.comboBoxSimpleSel.SelectedIndexChanged += new System.EventHandler(this.comboBoxSimpleSel_SelectedIndexChanged);
			// 
			// SelectFormPosition
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(405, 270);
			this.Controls.Add(this.comboBoxSimpleSel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.textBoxStatus);
			this.Controls.Add(this.panelWin);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "SelectFormPosition";
			this.Text = "表示位置を指定";
			this.Load += new System.EventHandler(this.SelectFormPosition_Load);
			this.Resize += new System.EventHandler(this.SelectFormPosition_Resize);
			this.panelWin.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Panel panelWin;
		private System.Windows.Forms.Panel panelCal;
		private System.Windows.Forms.TextBox textBoxStatus;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ComboBox comboBoxSimpleSel;
	}
}
