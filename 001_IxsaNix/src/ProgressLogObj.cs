/*
 * Wraps a progress/log dialog behind ICallProgress so workers can report text and progress values.
 * When the work ends, DoCallWhenEnd keeps the log text and moves the form aside so later updates
 * do nothing. Dispose releases both the live and the finished form.
 */
using System;
using System.Windows.Forms;

namespace IxsaNix
{
	public interface ICallProgress 
	{
		void ShowText( string str );
		void SetProgressType( int mode );
		void SetMaxProgressValue( float val );
		void SetCurProgressValue( float val );

	}
	internal interface ICallWhenEnd
	{
		void DoCallWhenEnd();
	}
	/// <summary>
	/// Every setter checks that the form exists and is not disposed, so calls before Setup or after
	/// the end are ignored.
	/// </summary>
	internal class ProgressLogObj : ICallProgress, ICallWhenEnd, IDisposable      
	{
		private ProgressLogForm mForm;
		public virtual void Dispose()
		{
			if(mForm != null){
				mForm.Dispose();
				mForm = null;
			}
			if(mEndForm != null){
				mEndForm.Dispose();
				mEndForm = null;
			}
		}
		public void Setup()
		{
			if( mForm == null) {
				mForm = new ProgressLogForm();
				mForm.StartPosition = FormStartPosition.CenterParent;
			}
		}
		/// <summary>
		/// Returns 1 for OK, -1 for any other result and 0 when Setup has not created the form.
		/// </summary>
		public int ShowDialog(Form parent)
		{
			if( mForm != null) {
				DialogResult dr = mForm.ShowDialog(parent);
				if( dr == DialogResult.OK ){
					return 1;
				} else {
					return -1;
				}
			}
			return 0;
		}
		public void ShowText( string str )
		{
			// Only ShowText and DoCallWhenEnd take the lock, so text output cannot interleave with
			// the end handover.
			lock( syncObject ){
				if(mForm != null && (!mForm.IsDisposed) ){
					mForm.ShowText(str);
				}
			}
		}
		public void SetProgressType( int mode )
		{
			if(mForm != null && (!mForm.IsDisposed) ){
				mForm.SetProgressType(mode);
			}
		}
		public void SetMaxProgressValue( float val )
		{
			if(mForm != null && (!mForm.IsDisposed) ){
				mForm.SetMaxProgressValue(val);
			}
		}
		public void SetCurProgressValue( float val )
		{
			if(mForm != null && (!mForm.IsDisposed) ){
				mForm.SetCurProgressValue(val);
			}
		}
		// ICallWhenEnd
		public void DoCallWhenEnd()
		{
			lock( syncObject ){
				// Requires a created handle; the form is moved to mEndForm so Dispose still frees
				// it, while GetLogText then returns the cached mLogText.
				if(mForm != null && mForm.IsHandleCreated && (!mForm.IsDisposed) ){
					mForm.DoCallWhenEnd();
					//終了したのでプログレスフォームはなくす
					// もとの画面に戻りログの中身を見る
					if( mForm != null ){
						mLogText = mForm.LogText;
						mEndForm = mForm;	// 破棄はDisposeで
						mForm = null;
					}
				}
			}
		}

		public void SetWindowState(FormWindowState state)
		{
			if(mForm != null && (!mForm.IsDisposed) ){
				mForm.WindowState = state;
			}
		}
		public void SetPos(int x, int y)
		{
			if(mForm != null && (!mForm.IsDisposed) ){
				mForm.Left = x;
				mForm.Top = y;
			}
		}
		public string GetLogText()
		{
			if(mForm != null && (!mForm.IsDisposed) ){
				return mForm.LogText;
			}
			return mLogText;
		}

		private object syncObject = new object();
		private string mLogText = "";
		private ProgressLogForm mEndForm;
	}
}
