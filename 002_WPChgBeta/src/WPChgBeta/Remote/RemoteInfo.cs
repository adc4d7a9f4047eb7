/*
 * Builds the IPC port, service and URI names, with the user name appended to the port.
 */
using System;

namespace IxsaNix.Remote {
	public class RemoteInfo {
		protected string mPortName = "SelberaWPChgB";
		protected string mServName = "screensaver";

		protected string UserName() {
			return Environment.UserName;
		}

		public virtual string GetPortName() {
			return mPortName + "_" + UserName();
		}

		public virtual string GetServiceName() {
			return mServName;
		}

		public virtual string GetUri() {
			return "ipc://" + GetPortName() + "/" + GetServiceName();
		}

	}

	public class RemoteReplyInfo : RemoteInfo {
		/// <summary>
		/// Placed before the user name, so distinct codes give distinct reply ports.
		/// </summary>
		public string mClientCode = "1";

		public RemoteReplyInfo() {
			mPortName = "SelberaWPChgC";
			mServName = "toclient";
		}
		public override string GetPortName() {
			return mPortName + mClientCode + "_" + UserName();
		}

	}
}
