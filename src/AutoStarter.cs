/*
 * Turns launching at user logon on or off through a value in the current user's Windows Run
 * registry key. The value is named after the executing assembly and holds its quoted path plus
 * "/auto". IsAutoStart and SetAutoStart open the key on each call and swallow every exception.
 */
namespace gamepad_map
{
    public class AutoStarter
    {
        static string GetStartCommand()
        {
            try
            {
                string executablePath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                string autoArgument = "/auto";

                // Quoting keeps a path with spaces as one argument, e.g. "C:\My App\x.exe" /auto.
                return string.Format("\"{0}\" {1}", executablePath, autoArgument);
            }
            catch (System.Exception) { }
            // An empty string is returned when the assembly location can't be read.
            return "";
        }

        public static bool IsAutoStart()
        {
            try
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                string productName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

                object value = key.GetValue(productName);
                key.Dispose();
                // Only an exact match counts, so a moved executable reads as not set.
                return value != null && (string)value == GetStartCommand();
            }
            catch (System.Exception) { }

            // A missing Run key makes key null; the resulting exception, like any failure, reports
            // false.
            return false;
        }

        public static void SetAutoStart(bool autoStart)
        {
            try
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                string productName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

                // Passing false to DeleteValue keeps removing an absent value from throwing.
                if (autoStart)
                    key.SetValue(productName, GetStartCommand());
                else
                    key.DeleteValue(productName, false);
                key.Dispose();
            }
            catch (System.Exception) { }
        }
    }
}
