// Stand-in for the Windows Script Host Shell object (IWshRuntimeLibrary.WshShell, a COM class of Windows)
// that OldExeFirstUpgradeBI uses to put a desktop shortcut to the program. It is not part of the program and
// is compiled into Selrolio.BI only because Windows' COM object can't be had under Mono: CreateShortcut gives
// a shortcut whose Save writes its settings as text to the shortcut's path.
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        public object CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink);
        }

        private class WshShortcut : IWshShortcut
        {
            public WshShortcut(string fullName)
            {
                FullName = fullName;
            }

            public string FullName { get; private set; }
            public string Arguments { get; set; }
            public string Description { get; set; }
            public string TargetPath { get; set; }
            public int WindowStyle { get; set; }
            public string WorkingDirectory { get; set; }

            public void Save()
            {
                File.WriteAllText(FullName, "[Shortcut]\nTargetPath=" + TargetPath + "\nArguments=" + Arguments
                    + "\nWorkingDirectory=" + WorkingDirectory + "\nWindowStyle=" + WindowStyle + "\nDescription=" + Description + "\n", Encoding.UTF8);
            }
        }
    }
}
