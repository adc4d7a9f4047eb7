/*
 * Dialog in which the user places a rectangle, shown as panelCal with a background image, inside
 * panelWin by dragging, double-clicking or picking a corner from the combo box. Each move clamps
 * the panel inside panelWin, stores its position into mPrm relative to panelWin's current size,
 * picks a corner code and shows mPrm's text in the status box. On load and resize the panel is
 * laid out again from mPrm, so it keeps its relative place as the window changes size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxsaNix
{
	/// <summary>
	/// 表示位置を指定するフォーム
	/// </summary>
	public partial class SelectFormPosition : Form
	{
		/// <summary>
		/// True only between mouse down and mouse up on panelCal, so mouse moves drag the panel
		/// only while a button is held.
		/// </summary>
		bool mActive = false;
		Point mBeginPos = new Point();
		SelRectParam  mPrm = new SelRectParam();
		Image mCalenderImage = null;
		public SelectFormPosition()
		{
			// The default 168x168 size is given against a 1280x720 base, before the controls
			// exist.
			mPrm.SetWHByBaseWH(168, 168, 1280, 720);
			InitializeComponent();
		}
		private void btnOK_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		public void SetCalendarImage(Image img)
		{
			mCalenderImage = img;
		}
		public void SetRectParam(SelRectParam src)
		{
			// A new instance is stored, so the form never holds the caller's object itself.
			mPrm = new SelRectParam(src);
		}
		public SelRectParam GetRectParam()
		{
			return new SelRectParam(mPrm);
		}

		public SelRectParam defaultPosParam
		{
			// 左上
			get
			{
				return new SelRectParam(0, 0, 168, 168, 1280, 720, SelRectParam.PosCode.Code_LT); 
			}
		}

		public void SetXYByBaseWH(int x,int y,int basew,int baseh)
		{
			mPrm.SetXYByBaseWH(x, y, basew, baseh);
		}

		public void SetWHByBaseWH(int w,int h,int basew,int baseh)
		{
			mPrm.SetWHByBaseWH(w, h, basew, baseh);
		}

		//---
		private Rectangle GetRectCal(int pa_w,int pa_h)
		{
			return mPrm.GetRect(pa_w, pa_h);
		}
		private void SetCalPos(int x, int y,int pa_w,int pa_h)
		{
			mPrm.SetXYByBaseWH(x, y, pa_w, pa_h);
		}
		private void SetCalWH(int w,int h,int pa_w,int pa_h)
		{
			mPrm.SetWHByBaseWH(w, h, pa_w, pa_h);
		}

		/// <summary>
		/// メモリ上の要素をパネル要素に適用する
		/// </summary>
		private void calResetPanelCalFromCalRect()
		{
			// Scales mPrm to the current panelWin size, then shifts the panel back inside if it
			// overflows: with panelWin 215 high, a top of 200 and a height of 57 reach 257, so the
			// top becomes 158. A panel larger than panelWin is pinned at 0 and keeps its size.
			Rectangle rect = GetRectCal(panelWin.Width,panelWin.Height);
			int nleft = rect.X;
			int ntop = rect.Y;
			int nw = rect.Width;
			int nh = rect.Height;

			int nMax_panelwin_w = panelWin.Width;
			int nMax_panelwin_h = panelWin.Height;

			// 収まりきらない場合
			if( nMax_panelwin_h < ntop+nh )
			{
				ntop = nMax_panelwin_h - nh;
			}
			if (nMax_panelwin_w < nleft + nw)
			{
				nleft = nMax_panelwin_w - nw;
			}
			if (ntop < 0) ntop = 0;
			if (nleft < 0) nleft = 0;
			panelCal.Left = nleft;
			panelCal.Top = ntop;
			panelCal.Width = rect.Width;
			panelCal.Height = rect.Height;
		}

		/// <summary>
		/// 移動する際にコード番号を自動設定
		/// </summary>
		private void AutoPosCode()
		{
			// 窓サイズから配置座標を０～０．５の間の値にする
			var xn = mPrm.normL();
			// Compares the gaps to the left and right edges, and to the top and bottom; the nearer
			// side wins, with ties going left or top. For example, normL 0.1 and normR 0.7 give
			// gaps of 0.1 and 0.3, so the left side wins.
			var yn = mPrm.normT();
			var nxn = 1.0f - mPrm.normR();
			var nyn = 1.0f - mPrm.normB();
			if( xn <= nxn ) {
				if (yn <= nyn) {
					mPrm.SetPosType(SelRectParam.PosCode.Code_LT);
				} else {
					mPrm.SetPosType(SelRectParam.PosCode.Code_LB);
				}
			}
			else {
				if (yn <= nyn) {
					mPrm.SetPosType(SelRectParam.PosCode.Code_RT);
				} else {
					mPrm.SetPosType(SelRectParam.PosCode.Code_RB);
				}
			}
		}

		private void SelectFormPosition_Load(object sender, EventArgs e)
		{
			panelCal.BackgroundImage = mCalenderImage;
			calResetPanelCalFromCalRect();
			return;
		}

		private void panelCal_MouseDown(object sender, MouseEventArgs e)
		{
			mBeginPos = new Point() { X = e.X, Y = e.Y };
			mActive = true;
		}

		private void panelCal_MouseMove(object sender, MouseEventArgs e)
		{
			if (mActive == false) return;
			// e.X and e.Y are relative to panelCal, which moves with the drag, so subtracting the
			// press point gives the panel's new left and top.
			int nleft = panelCal.Left + e.X - mBeginPos.X;
			int ntop = panelCal.Top + e.Y - mBeginPos.Y;
			int nx_max = panelWin.Width - panelCal.Width;
			int ny_max = panelWin.Height - panelCal.Height;
			if (nleft > nx_max) nleft=nx_max;
			if (nleft < 0) nleft = 0;
			if (ntop > ny_max) ntop=ny_max;
			if (ntop < 0) ntop = 0;
			panelCal.Left = nleft;
			panelCal.Top = ntop;
			SetCalPos(nleft, ntop, panelWin.Width, panelWin.Height);
			AutoPosCode();
			textBoxStatus.Text = mPrm.GetShowString();
            if (comboBoxSimpleSel.SelectedIndex != -1)
            {
                // Clearing the preset marks the position as custom; this raises
                // SelectedIndexChanged, whose default branch leaves the panel where it is.
                comboBoxSimpleSel.SelectedIndex = -1;
            }
		}

		private void panelCal_MouseUp(object sender, MouseEventArgs e)
		{
			mActive = false;
		}

		private void SelectFormPosition_Resize(object sender, EventArgs e)
		{
			// Layout is redone only in the normal or maximized state, not while minimized.
			if (WindowState == FormWindowState.Normal
				|| WindowState == FormWindowState.Maximized )
			{
				calResetPanelCalFromCalRect();
			}
		}


		/// <summary>
		/// カレンダーの左上の座標を移動する
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		private void moveCalPos(int x,int y)
		{
			int n_cal_x_max = panelWin.Width - panelCal.Width;
			int n_cal_y_max = panelWin.Height - panelCal.Height;
			if (x > n_cal_x_max) x = n_cal_x_max;
			if (x < 0) x = 0;
			if (y > n_cal_y_max) y = n_cal_y_max;
			if (y < 0) y = 0;
			panelCal.Left = x;
			panelCal.Top = y;
			SetCalPos(x, y, panelWin.Width, panelWin.Height);
			AutoPosCode();
			textBoxStatus.Text = mPrm.GetShowString();
		}

		private void comboBoxSimpleSel_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The corner margin is 3% of panelWin's smaller side: at 381x215 this gives
			// round(11.43)=11 and round(6.45)=6, so 6 is used on both axes.
			int ng = (int)Math.Round(panelWin.Width * 0.03);
			int ng_y = (int)Math.Round(panelWin.Height * 0.03);
			ng = Math.Min(ng, ng_y);
			ng_y = ng;
			// Indexes 0 to 3 follow the item order top-left, top-right, bottom-left, bottom-right;
			// -1 falls to default and nothing moves.
			switch (comboBoxSimpleSel.SelectedIndex)
			{
				case 0:
					moveCalPos(ng, ng_y);
					break;
				case 1:
					moveCalPos(panelWin.Width - panelCal.Width - ng, ng_y);
					break;
				case 2:
					moveCalPos(ng, panelWin.Height - panelCal.Height - ng_y);
					break;
				case 3:
					moveCalPos(panelWin.Width - panelCal.Width - ng, panelWin.Height - panelCal.Height - ng_y);
					break;

				default:
				break;
			}
		}

		/// <summary>
		/// 指定位置の設定
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void panelWin_DoubleClick(object sender, EventArgs e)
		{
			Point pos_abs = Control.MousePosition;

			// Converts the screen mouse position into panelWin coordinates and centres panelCal on
			// it; moveCalPos clamps the result inside panelWin.
			Point pos_panelwin = panelWin.PointToScreen(new Point(0, 0));
			int x_dif_panelwin = pos_abs.X - pos_panelwin.X;    // このDLGの座標
			int y_dif_panelwin = pos_abs.Y - pos_panelwin.Y;
			moveCalPos(x_dif_panelwin-panelCal.Width/2, y_dif_panelwin-panelCal.Height/2);
		}
	}
}
