/*
 * Loads a native library by file name from an x64 or x86 subfolder of the folder that holds the
 * executing assembly. The subfolder is chosen by the bitness of the running process.
 */
namespace ARotor
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;

    public static class MultiplatformDllLoader
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern void SetDllDirectory(string lpPathName);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr LoadLibrary(string lpFileName);

        public static void InitializeUnmanagedLibrary(string filename)
        {
            LoadLibrary(CurrentPath + ArchSpecificPath + filename);
        }

        /// <summary>
        /// CodeBase is a file URI. AbsolutePath with unescaping turns it into a path with forward
        /// slashes, so a 64-bit process loads from, for example, "C:/app" + "/x64/" + filename.
        /// </summary>
        static readonly string CurrentPath = Uri.UnescapeDataString(new Uri(Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase)).AbsolutePath);
        static readonly string ArchSpecificPath = Environment.Is64BitProcess ? "/x64/" : "/x86/";
    }
}
