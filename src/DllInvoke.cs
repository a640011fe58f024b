using System;
using System.Runtime.InteropServices;

namespace yasaCS
{
    /// <summary>
    /// Binds exports of a native library by name at run time; the library stays loaded until this
    /// object is finalized.
    /// </summary>
    public class DllInvoke
    {
        [DllImport("kernel32.dll")]

        private static extern IntPtr LoadLibrary(string path);

        [DllImport("kernel32.dll")]

        private static extern IntPtr GetProcAddress(IntPtr lib, String funcName);

        [DllImport("kernel32.dll")]

        private static extern bool FreeLibrary(IntPtr lib);

        private IntPtr hLib;



        public DllInvoke(string DLLPath)
        {

            hLib = LoadLibrary(DLLPath);

        }



        ~DllInvoke()
        {

            FreeLibrary(hLib);

        }



        /// <summary>
        /// If the export is missing or cannot be bound, the binding error is thrown to the caller.
        /// </summary>
        public Delegate Invoke(string APIName, Type t)
        {

            IntPtr addr = GetProcAddress(hLib, APIName);

            return Marshal.GetDelegateForFunctionPointer(addr, t);

        }

    }

}
