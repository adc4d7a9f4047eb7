/*
 * Writes an exception's type, message and throwing method as one ErrLog line through
 * MsgBoxLog.ShowRemoteLine.
 */
using System;

namespace IxsaNix.Remote {
	public class RemoteLogMsg {
		/// <summary>
		/// 例外の表示
		/// </summary>
		/// <param name="e">表示する例外</param>
		public static void ShowException( Exception e ) {
			MsgBoxLog.ShowRemoteLine( MsgBoxLog.Level.ErrLog, "error {0}: {1}{2}",
									e.GetType().ToString() ,
									e.Message ,
									e.TargetSite.ToString()
					);
		}
	}
}
