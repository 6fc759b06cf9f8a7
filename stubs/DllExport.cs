// Stand-in for the UnmanagedExports package (RGiesecke.DllExport), which is not served here.
// Its Windows-only build step writes the native export; this attribute only marks the method.
using System;
using System.Runtime.InteropServices;

namespace RGiesecke.DllExport
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class DllExportAttribute : Attribute
    {
        public DllExportAttribute(string exportName, CallingConvention callingConvention)
        {
            ExportName = exportName;
            CallingConvention = callingConvention;
        }

        public string ExportName { get; }

        public CallingConvention CallingConvention { get; }
    }
}
