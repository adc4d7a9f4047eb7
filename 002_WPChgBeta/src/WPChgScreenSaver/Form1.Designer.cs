using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuataRen {
	partial class Form1 {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード

		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6f,12f );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size( 233,190 );
			this.ForeColor = System.Drawing.Color.White;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "Form1";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Form1";
			this.Load += new System.EventHandler( this.Form1_Load );
			this.Shown += new System.EventHandler( this.Form1_Shown );
			this.Click += new EventHandler( this.Form1_Click );
			this.Paint += new PaintEventHandler( this.Form1_Paint );
			this.KeyDown += new System.Windows.Forms.KeyEventHandler( this.Form1_KeyDown );
			this.MouseMove += new System.Windows.Forms.MouseEventHandler( this.Form1_MouseMove );
			this.ResumeLayout( false );
		}

		#endregion
	}
}
