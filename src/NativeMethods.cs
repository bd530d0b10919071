using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace PrinoVel {
	/// <summary>
	/// The kernel32 calls that load the calculation library and find its functions.
	/// </summary>
	static class NativeMethods {
		[DllImport("kernel32.dll")]
		public static extern IntPtr LoadLibrary(string path);

		[DllImport("kernel32.dll")]
		public static extern IntPtr GetProcAddress(IntPtr library, string name);

		[DllImport("kernel32.dll")]
		public static extern bool FreeLibrary(IntPtr library);
	}

	/// <summary>
	/// Writes a manifest resource of the running assembly to a file.
	/// </summary>
	static class ResourceExtractor {
		public static void ExtractResourceToFile(string resourceName, string path) {
			using (Stream resource = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
			using (FileStream file = File.Create(path)) {
				resource.CopyTo(file);
			}
		}
	}
}
