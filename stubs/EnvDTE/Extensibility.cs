// Stand-in for Visual Studio's Extensibility assembly: the interface an add-in implements to be
// loaded by the host. Only the members that the add-in and its host call are here.
using System;

namespace Extensibility
{
	/// <summary>
	/// How the host loads an add-in.
	/// </summary>
	public enum ext_ConnectMode
	{
		ext_cm_AfterStartup = 0,
		ext_cm_Startup = 1
	}

	/// <summary>
	/// How the host unloads an add-in.
	/// </summary>
	public enum ext_DisconnectMode
	{
	}

	/// <summary>
	/// Implemented by an add-in; called by the host as it loads and unloads it.
	/// </summary>
	public interface IDTExtensibility2
	{
		void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom);
		void OnDisconnection(ext_DisconnectMode disconnectMode, ref Array custom);
		void OnAddInsUpdate(ref Array custom);
		void OnStartupComplete(ref Array custom);
		void OnBeginShutdown(ref Array custom);
	}
}
