/*
 * Passes error details to LogWriter under module "ErrorLog", so they append to
 * App_Data/ErrorLog.log.
 */
namespace FT.GenericBL {
    public class ErrorLog {
        public static void WriteLog(string page, string method, string message) {
            FT.LogWriter.WriteLog(page, method, message, "ErrorLog");
        }
    }
}
