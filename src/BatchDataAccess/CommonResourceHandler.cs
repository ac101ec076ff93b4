using System;
using Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Tool.CrossReferenceLibrary.Wrapper;
using Welbetor.IA.iPCS.Platform.Infra.Common;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Inteface Layer for C++ Cross Reference DLL's CommonResourceHandler
    /// </summary>
    public static class CommonResourceHandler
    {
        /// <summary>
        /// Use for retrieving error resource
        /// </summary>
        /// <param name="dllName">error source location</param>
        /// <returns>int value of C++ class CommonResourceHandler</returns>
        public static System.IntPtr LoadModuleResource(string dllName)
        {
            // Stays IntPtr.Zero when the wrapper throws. The exception is logged, not rethrown, so
            // callers check for Zero before using the handle.
            System.IntPtr modulePtr = System.IntPtr.Zero;
            try
            {
                // Wraps the wrapper's numeric result as a pointer-sized handle.
                modulePtr = new System.IntPtr(CResourceHandleWrapper.LoadModuleResourceHandle(dllName));
            }
            catch (Exception ex)
            {
                Logger.SetExceptionLog(LogType.ERROR, 0, Misc.GetErrorSourceLocation(), ex);
            }

            return modulePtr;
        }
    }
}
