using System;

namespace IxsaNix.Remote {
	/// <summary>
	/// IPCでやり取りするイベントオブジェクト（IxsaNix と WPChgScreenSaver の両方がこのファイルをコンパイルする）
	/// </summary>
	public class RemoteEvtData : MarshalByRefObject {
		/// <summary>イベント引数</summary>
		[Serializable]
		public class MyEventArgs {
			/// <summary>コマンド名</summary>
			public string Name;
			/// <summary>パラメータ</summary>
			public object[] Params;
		}

		/// <summary>イベントハンドラ</summary>
		public delegate void CallEventhandler( MyEventArgs e );

		/// <summary>受信イベント</summary>
		public event CallEventhandler OnEvent;

		/// <summary>
		/// データを送る（受け側でOnEventが呼ばれる）
		/// </summary>
		public void DataTrans( string name, params object[] prms ) {
			CallEventhandler h = OnEvent;
			if( h != null ) h( new MyEventArgs() { Name = name, Params = prms } );
		}

		/// <summary>
		/// リース無期限（Mono では LeaseTime=0 が無期限にならないため）
		/// </summary>
		public override object InitializeLifetimeService() {
			return null;
		}
	}
}
