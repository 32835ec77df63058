using System;
using System.IO;
using System.Runtime.InteropServices;

namespace LorroRex.Wpf
{
	/// <summary>
	/// Activates, on the calling thread, the activation context of the common controls version 6 manifest, so that
	/// Windows Forms dialogs opened from WPF get visual styles. Disposing deactivates it. Failures are ignored.
	/// </summary>
	public class EnableThemingInScope : IDisposable
	{
		private const int ACTCTX_FLAG_ASSEMBLY_DIRECTORY_VALID = 0x004;
		private const int ACTCTX_FLAG_RESOURCE_NAME_VALID = 0x008;

		private static readonly object m_sync = new object();
		private static IntPtr m_context = IntPtr.Zero;
		private static bool m_contextCreated;
		private IntPtr m_cookie;

		/// <summary>
		/// Activates the themed context if <paramref name="enable"/> is true.
		/// </summary>
		/// <param name="enable">Whether to enable theming.</param>
		public EnableThemingInScope(bool enable)
		{
			if (!enable)
				return;
			try
			{
				IntPtr context = GetContext();
				if (context != IntPtr.Zero && !ActivateActCtx(context, out m_cookie))
					m_cookie = IntPtr.Zero;
			}
			catch (Exception err) when (err is DllNotFoundException || err is EntryPointNotFoundException)
			{
				m_cookie = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Deactivates the context.
		/// </summary>
		public void Dispose()
		{
			if (m_cookie == IntPtr.Zero)
				return;
			try
			{
				DeactivateActCtx(0, m_cookie);
			}
			catch (Exception err) when (err is DllNotFoundException || err is EntryPointNotFoundException)
			{
			}
			m_cookie = IntPtr.Zero;
		}

		private static IntPtr GetContext()
		{
			lock (m_sync)
			{
				if (m_contextCreated)
					return m_context;
				m_contextCreated = true;

				// System.Windows.Forms.dll carries the common controls v6 manifest as resource 101.
				string source = typeof(System.Windows.Forms.Form).Assembly.Location;
				ACTCTX context = new ACTCTX();
				context.cbSize = Marshal.SizeOf(typeof(ACTCTX));
				context.lpSource = source;
				context.lpAssemblyDirectory = Path.GetDirectoryName(source);
				context.lpResourceName = (IntPtr)101;
				context.dwFlags = ACTCTX_FLAG_RESOURCE_NAME_VALID | ACTCTX_FLAG_ASSEMBLY_DIRECTORY_VALID;
				IntPtr handle = CreateActCtx(ref context);
				m_context = handle == new IntPtr(-1) ? IntPtr.Zero : handle;
				return m_context;
			}
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct ACTCTX
		{
			public int cbSize;
			public int dwFlags;
			public string lpSource;
			public ushort wProcessorArchitecture;
			public ushort wLangId;
			public string lpAssemblyDirectory;
			public IntPtr lpResourceName;
			public string lpApplicationName;
			public IntPtr hModule;
		}

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern IntPtr CreateActCtx(ref ACTCTX actctx);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool ActivateActCtx(IntPtr hActCtx, out IntPtr lpCookie);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool DeactivateActCtx(int dwFlags, IntPtr lpCookie);
	}
}
