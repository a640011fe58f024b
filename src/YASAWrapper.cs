/*
 * Runs getTF from yasadll.dll on a file and returns its native return code, with the text at the
 * returned pointer as a string.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace yasaCS
{
	class YASAWrapper
	{
		[DllImport("yasadll.dll", EntryPoint = "getTF", SetLastError = true)]
		public static extern int getTF([MarshalAs(UnmanagedType.LPStr)]
		   string file, int utf8_enable, int max_length, out IntPtr out_ptr);

		public int DoSuffix(string filepath, int type, int max_len, bool doTCF, out string outUTF8Str)
		{
			IntPtr resultPtr;
			int returnCode = getTF(filepath, type, max_len, out resultPtr);
			// Reads the native buffer as UTF-16, turns those characters back into their bytes and
			// decodes the bytes as UTF-8.
			outUTF8Str = Encoding.UTF8.GetString(Encoding.Unicode.GetBytes(Marshal.PtrToStringUni(resultPtr)));
			return returnCode;
		}
	}
}
