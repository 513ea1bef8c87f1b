/*
 * Returns the WAVE_API_KEY appSettings value, or null when the key is absent.
 */
namespace FT.GenericBL {
    public class ConfigManager {
        public static string WAVE_API_KEY {
            get {
                return System.Configuration.ConfigurationManager.AppSettings["WAVE_API_KEY"];
            }
        }
    }
}
