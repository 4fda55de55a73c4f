/*
 * Resolves assemblies the runtime cannot find by loading them from interop folders named in the
 * local machine registry. The static constructor fills the directory list once, and the callback
 * tries each directory in order, returning the first assembly that loads or null so normal
 * resolution failure follows.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Reflection;
using System.IO;

namespace TellaTra
{
    static class InteropLoader
    {

        static readonly string REG_KEY_FOLDER = @"SOFTWARE\Project MT\PRMT9\Folders";
        static readonly string REG_FIELD_INTEROPS = @"Interops";

        private static List<string> m_InteropDir;

        static InteropLoader()
        {
            InteropDirectories = new List<string>();
            RegistryKey folderKey = Registry.LocalMachine.OpenSubKey(REG_KEY_FOLDER);
            if (folderKey != null)
            {
                InteropDirectories.Add((string)folderKey.GetValue(REG_FIELD_INTEROPS));
                folderKey.Close();
            }
        }

        public static Assembly AssemblyResolveCallBack(object sender, ResolveEventArgs args)
        {
            Assembly loadedAssembly = null;

            foreach (var directory in InteropDirectories)
            {
                int commaIndex = args.Name.IndexOf(",");
                string simpleName = commaIndex >= 0 ? args.Name.Substring(0, commaIndex) : args.Name;
                string location = Path.Combine(directory, simpleName + ".dll");
                try
                {
                    loadedAssembly = Assembly.LoadFrom(location);
                    break;
                }
                catch (Exception)
                {
                    // Any load failure, such as a missing file, moves on to the next directory.
                    loadedAssembly = null;
                }
            }

            return loadedAssembly;
        }

        public static List<string> InteropDirectories
        {
            get { return m_InteropDir; }
            private set { m_InteropDir = value; }
        }
    }
}
