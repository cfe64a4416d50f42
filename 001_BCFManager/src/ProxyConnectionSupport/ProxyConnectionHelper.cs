/*
 * Connects a settings dialog to the global ProxyHost.AppSettings. The getters read the stored
 * email and proxy fields, and ApplyProxySettings writes all of them back and then calls
 * RefreshSettings. ConnectToJaltaTra passes the proxy values into the shared data model and
 * reports the outcome in a message box. Arguments arrive as object and are cast straight to
 * string, so a non-string value throws InvalidCastException while null passes through as null. The
 * short internal wrappers at the end each forward a single call to AppSettings, the data model,
 * WinForms or a text provider.
 */
using System;

namespace ProxyConnectionSupport
{
	internal class ProxyConnectionHelper
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string GetUserEmail()
		{
			return ProxyHost.AppSettings.mWS_Params.User_email_OFFLINE;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void SetUserEmail(object email)
		{
			ProxyHost.AppSettings.mWS_Params.User_email_OFFLINE=(System.String)email;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string GetProxyServer()
		{
			return ProxyHost.AppSettings.sProxyServer;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static int GetProxyPort()
		{
			return ProxyHost.AppSettings.iProxyPort;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string GetProxyUserName()
		{
			return ProxyHost.AppSettings.sProxyName;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string GetProxyPassword()
		{
			return ProxyHost.AppSettings.sProxyPass;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static bool IsProxyEnabled()
		{
			return ProxyHost.AppSettings.bProxyEnabled;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string ConvertToString(object value)
		{
			// Whatever JvImv408lK returns must be a string or null, otherwise the cast throws.
			return (System.String)UnwrapObject(value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void ApplyProxySettings(object userEmail,object proxyServer,object proxyPort,object proxyUser,object proxyPassword,bool proxyEnabled)
		{
			// Fields are assigned one at a time, so a failed cast partway through leaves the
			// earlier fields changed and skips RefreshSettings.
			ProxyHost.AppSettings.mWS_Params.User_email_OFFLINE=(System.String)userEmail;
			ProxyHost.AppSettings.sProxyServer=(System.String)proxyServer;
			// TryParse writes directly into the stored port and sets it to 0 on failure. For
			// example, "8080" stores 8080, while "abc" or null stores 0.
			System.Int32.TryParse((System.String)proxyPort,out ProxyHost.AppSettings.iProxyPort);
			ProxyHost.AppSettings.sProxyName=(System.String)proxyUser;
			ProxyHost.AppSettings.sProxyPass=(System.String)proxyPassword;
			ProxyHost.AppSettings.bProxyEnabled=proxyEnabled;
			RefreshSettings();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void ConnectToJaltaTra(object userEmail,object proxyServer,object proxyPort,object proxyUser,object proxyPassword)
		{
			// The wait cursor is set before the try, and it is restored after a catch that takes
			// every exception, so the default cursor comes back whether or not the steps succeed.
			SetCursor(GetWaitCursor());
			// Starts at -1, so a port that fails to parse, or an exception before ValidateAddress
			// returns, ends in the default branch.
			int result=-1;
			try
			{
				int port=0;
				if(System.Int32.TryParse((System.String)proxyPort,out port))
				{
					// RUtBd8pCPr runs on the shared model before the new values are stored, and
					// that same model instance receives every later call.
					CloseDataModel(ProxyHost.AppSettings.mDataModel);
					StoreItem(ProxyHost.AppSettings.mDataModel,proxyServer,(System.UInt32)port,proxyUser,proxyPassword);
					// Depends on bProxyUse, which is a different flag from the bProxyEnabled that
					// ApplyProxySettings writes.
					if(ProxyHost.AppSettings.bProxyUse)
					{
						UpdateItem(ProxyHost.AppSettings.mDataModel,proxyServer,(System.UInt32)port,proxyUser,proxyPassword);
					}
					result=ValidateAddress(ProxyHost.AppSettings.mDataModel,ProxyHost.AppSettings.TEXT_EMPTY_JALTATRA_ADDRESS);
				}
			}
			catch(System.Exception ex)
			{
				LogException(ex);
			}
			SetCursor(GetDefaultCursor());
			// A result of 0 shows the success text, 2 the authentication text, and any other
			// value, including the initial -1, the join error. All three use caption 16082 and the
			// Asterisk icon. These message boxes sit outside the try, so an exception raised there
			// propagates to the caller.
			switch(result)
			{
				case 0:
					ShowMessage(GetLocalizedText(ProxyHost.AppSettings.TEXT_CONNECT_TEXT_OK),GetMessageText(16082),System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Asterisk);
					break;
				case 2:
					ShowMessage(GetLocalizedText(ProxyHost.AppSettings.TEXT_COULD_NOT_CONNECT_AUTH_1),GetMessageText(16082),System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Asterisk);
					break;
				default:
					ShowMessage(GetLocalizedText(ProxyHost.AppSettings.ERROR_JALTATRA_CONNECT_JOIN),GetMessageText(16082),System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Asterisk);
					break;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static internal object UnwrapObject(object value){return ProxyHost.AppSettings.JvImv408lK(value);}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static internal void RefreshSettings(){ProxyHost.AppSettings.LJHee9WYs1();}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static internal object GetWaitCursor(){return System.Windows.Forms.Cursors.WaitCursor;}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static internal void SetCursor(object cursor){System.Windows.Forms.Cursor.Current=(System.Windows.Forms.Cursor)cursor;}

		/// <summary>
		/// Each model wrapper casts to DataModelBridge.IDataModel, so a model of any other type
		/// throws InvalidCastException, which ConnectToJaltaTra's catch then logs.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static internal void CloseDataModel(object model){((DataModelBridge.IDataModel)model).RUtBd8pCPr();}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static internal void StoreItem(object model,object server,uint port,object user,object password){((DataModelBridge.IDataModel)model).SpZBxnxRid((System.String)server,port,(System.String)user,(System.String)password);}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static internal void UpdateItem(object model,object server,uint port,object user,object password){((DataModelBridge.IDataModel)model).ThZBTesqgF((System.String)server,port,(System.String)user,(System.String)password);}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static internal int ValidateAddress(object model,object address){return ((DataModelBridge.IDataModel)model).QbwB8hVfPP((System.String)address);}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static internal void LogException(object exception){ProxyHost.AppSettings.Ghpe355IEN(exception);}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static internal object GetDefaultCursor(){return System.Windows.Forms.Cursors.Default;}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static internal object GetLocalizedText(object key){return PRIVIVEX.Localization.GetText((System.String)key);}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static internal object GetMessageText(int id){return MessageTextResources.MessageTextProvider.zciRU4OoIhu(id);}

		/// <summary>
		/// Text and caption are cast to string, so a lookup that returns a non-string value throws
		/// here.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static internal System.Windows.Forms.DialogResult ShowMessage(object text,object caption,System.Windows.Forms.MessageBoxButtons buttons,System.Windows.Forms.MessageBoxIcon icon){return System.Windows.Forms.MessageBox.Show((System.String)text,(System.String)caption,buttons,icon);}
	}
}
