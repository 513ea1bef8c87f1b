/*
 * Appends one tab-separated line (local time in sortable "s" format, page, method, message) to
 * App_Data/<module>.log under the application base directory, creating the folder first if needed.
 */
namespace FT {
    public class LogWriter {
        public static void WriteLog(string page, string method, string message, string module) {
            string folder = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "App_Data");
            System.IO.Directory.CreateDirectory(folder);
            // Each call opens, appends and closes the file, and AppendAllText creates the file
            // when it does not exist yet.
            System.IO.File.AppendAllText(System.IO.Path.Combine(folder, module + ".log"), string.Join("\t", new string[] {
                        System.DateTime.Now.ToString("s"), page, method, message}) + System.Environment.NewLine);
        }
    }
}
