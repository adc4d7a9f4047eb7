/*
 * Detects another running copy of this program and brings its window forward. One path compares
 * process names and restores the main window of the first other process it finds. The other looks
 * up top-level windows that share the calling form's window class, restores any that are minimized
 * and brings them to the foreground. SetForeCheckEx joins the two: it checks process names first
 * and searches windows only when another process exists.
 */
namespace IxsaNix
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Runtime.InteropServices;
	using System.Diagnostics;
	using System.Resources;
	using System.Security.Policy;
	using System.Windows.Forms;

	internal class SetForeMultiProcess
	{
		// 起動パラメータ
		// "/n" 本プロセスを「強制的に」起動する
		// "/m" 起動している本プロセスを所定の方法で、最前面表示する

		private const int SW_NORMAL=  1;	// 元に戻す
		/// <summary>
		/// Used only with ShowWindowAsync on windows that IsIconic reports as minimized;
		/// SetForeCheck uses SW_NORMAL without that check.
		/// </summary>
		private const int SW_RESTORE =9;

		// 参考
		// http://codezine.jp/article/detail/2342?p=2
		//
		#region DllImport

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

		/// <summary>
		/// ウィンドウにフォーカスを与える。
		/// </summary>
		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		static extern bool SetForegroundWindow(IntPtr hWnd);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		static extern int GetClassName(IntPtr hWnd, [Out] StringBuilder lpClassName, int nMaxCount);

		// ウィンドウクラス名もしくはウィンドウ名からウィンドウハンドルを得る
		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		static extern IntPtr FindWindowEx(IntPtr hWndParent, IntPtr hWndChildAfter, string lpClassName, string lpWindowName);


		/// <summary>
		/// ウィンドウの表示状態を非同期で変更する。
		/// </summary>
		/// <param name="hWnd">HWND.</param>
		/// <param name="nCmdShow">Command show.</param>
		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

		[DllImport("user32.dll")]
		static extern bool IsIconic(IntPtr hWnd);

		#endregion

		public static bool SetForeCheck()
		{
			Process currentProcess = Process.GetCurrentProcess();
			Process[] processes = Process.GetProcessesByName(currentProcess.ProcessName);
			// Looking up by name also returns this process, so its own id is skipped; only the
			// first other match is raised.
			int currentPid = currentProcess.Id;	// 起動している自分のPID(プロセスID)

			// プロセスの数だけ繰り返す
			foreach(Process p in processes) {
				// 現在起動中のプロセスと異なるプロセスが見つかれば
				if(p.Id != currentPid) {
					// そのプロセスの起動状態を「元に戻す」
					ShowWindow(p.MainWindowHandle, SW_NORMAL);

					// 起動しているプロセスを前面に持ってくる
					SetForegroundWindow(p.MainWindowHandle);

					return true;
				}
			}
			return false;
		}


		public static bool IsMultiProcessByName()
		{
			// 「プロセス1」が実行された。しかし、
			// 1)プロセス1は、フォームの初期化が実行されていない。
			//		⇒独自の方法でプロセス2の存在確認を行う。
			// 2)プロセス1は、フォームの初期化が実行されている。
			//		⇒プロセス2の存在確認は、GetWindowhandle()を使った方が簡単。
			try {
				// 現在のプロセスの「プロセス名」を取得する
				Process[] processes = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);

				// プロセス名の一覧に２つ以上が存在していれば
				if(processes != null && processes.Length > 1) {
					// The list includes the current process, so more than one entry means another
					// process shares the name; any exception counts as no other copy.
					return true;
				}
			} catch(Exception) {
				return false;
			}

			return false;
		}

		public static int SetForeCheckEx(IWin32Window owner)
		{
			// Returns 0 with no other process, 3 when at least one other window of the form's
			// class was found, and 1 when another process exists but no such window was found.
			if(!IsMultiProcessByName())
				return 0;

			if(WakeupWindow(owner) > 0)
				return 3;
			else
				return 1;
		}

		/// <summary>
		/// Windows Formのクラス名を取得する。
		/// </summary>
		/// <returns>The window class.</returns>
		/// <param name="owner">Owner.</param>
		public static string GetFormClassName(IWin32Window owner)
		{
			StringBuilder clsName = new StringBuilder(64 * 32); // 256*8
			int result = GetClassName(owner.Handle, clsName, clsName.Capacity);
			if(result != 0) {
				return clsName.ToString();	// classname
			}
			return null;
		}


		/// <summary>
		/// Wakeups the window.
		/// この機能は「まぎらわしい？」かも...。
		/// </summary>
		/// <returns>0:起動ウィンドウ(プロセス)なし、
		///		非0:あり、かつ、起動(操作対象)が可能。</returns>
		/// <param name="owner">Owner.</param>
		public static int WakeupWindow(IWin32Window owner)
		{
			StringBuilder clsName = new StringBuilder(64 * 32); // 256*8
			GetClassName(owner.Handle, clsName, clsName.Capacity);
			return WakeupWindow(clsName.ToString(), true, owner.Handle);
		}

		/// <summary>
		/// Searches with all set to false, so FindWindow takes the first window of the class and
		/// does not exclude this form's own handle.
		/// </summary>
		public static int WakeupWindowBeforeInitializeComponent(IWin32Window owner)
		{
			StringBuilder clsName = new StringBuilder(64 * 32); // 256*8
			GetClassName(owner.Handle, clsName, clsName.Capacity);
			return WakeupWindow(clsName.ToString(), false);
		}


		private static int WakeupWindow(string classname, bool all, IntPtr self = default(IntPtr))
		{
			bool result = false;
			if(!all) {
				try {
					IntPtr handle = FindWindow(classname, null);	// (classname, winname)

					// フォームのハンドルが取れたら
					if(handle != IntPtr.Zero) {
						// 起動しているフォーム(WIndow)が最小化(Iconic)ならば
						if(IsIconic(handle)) {
							// 通常に戻す
							ShowWindowAsync(handle, SW_RESTORE);
						}

						// ポインタをウインドウに持ってくる
						result = SetForegroundWindow(handle);
					}
					else {
						result = false;
					}
				} catch(Exception) {
				}

				// Yields 1 only when SetForegroundWindow succeeded; it yields 0 when no window was
				// found, foregrounding failed or a call threw.
				if(!result)
					return 0;
				else
					return 1;
			}
			else {

				// 起動中のプロセスが見つかった場合、
				// プロセス名を変更して、より上位階層から起動する場合、
				// 目的の別プロセス以外も見つかるので、
				// プロセスIDの一致も条件にいれた方が親切。
				//
				List<IntPtr> process_window = new List<IntPtr>();

				try {
					IntPtr handle = FindWindowEx(IntPtr.Zero, IntPtr.Zero, classname, null);

					int loop_max = 10;
					int loop = 0;
					// Each pass asks for the next top-level window of the class after the previous
					// handle. The limit is checked after the add, so at most 12 handles are
					// visited: the 12th is added at loop 11, and 11 > 10 stops the search.
					while(handle != IntPtr.Zero) {
						if(handle != self)	// 自分自身のウィンドウは除く
							process_window.Add(handle);
						if(loop > loop_max)
							break;
						handle = FindWindowEx(IntPtr.Zero, handle, classname, null);
						loop++;
					}
				} catch(Exception) {
				}


				if(process_window.Count > 0) {
					foreach(IntPtr p in process_window) {
						if(p != IntPtr.Zero) {
							if(IsIconic(p)) {
								ShowWindowAsync(p, SW_RESTORE);
							}
							result = SetForegroundWindow(p);
						}
					}
				}
				// The count of other windows found is returned whether or not bringing them
				// forward succeeded.
				return process_window.Count;
			}
		}
	}

}
