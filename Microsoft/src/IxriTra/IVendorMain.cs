/*
 * Declares a native COM interface reached through IUnknown; string inputs are marshaled as UTF-8,
 * and outputs come back as raw IntPtr values the caller must decode.
 */
using System;
using System.Runtime.InteropServices;

namespace IxriTra
{


	/// <summary>
	/// Methods bind by declaration order in the vtable, so reordering or inserting members breaks
	/// every later call.
	/// </summary>
	[ComImport, Guid("A4201223-29ED-41C6-BBEC-C11820B7B029"),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IVendorMain
	{
		void get_vendor([MarshalAs(UnmanagedType.LPUTF8Str)] string key, IntPtr vendor_p);
		void set_server([MarshalAs(UnmanagedType.LPUTF8Str)] string server);
		void set_tokens([MarshalAs(UnmanagedType.LPUTF8Str)] string access,
			[MarshalAs(UnmanagedType.LPUTF8Str)] string refresh);
		void get_server(IntPtr server);
		void login([MarshalAs(UnmanagedType.LPUTF8Str)] string user_id,
			[MarshalAs(UnmanagedType.LPUTF8Str)] string password);
		/// <summary>
		/// Both pointers are passed by reference so the native side can write them back.
		/// </summary>
		void get_tokens([In, Out] ref IntPtr access, [In, Out] ref IntPtr refresh);
		void get_version([In, Out] ref IntPtr version_string);
		void set_param([MarshalAs(UnmanagedType.LPUTF8Str)] string name,
			[MarshalAs(UnmanagedType.LPUTF8Str)] string value);
		void get_param([MarshalAs(UnmanagedType.LPUTF8Str)] string name, [In, Out] ref IntPtr value);
		void reset_meta_cache();
	}
}
