/*
 * The game's saved config (cash, outfit, missions, unlocks). LoadIfNotExists loads it once from the
 * persistent data folder through DataSerialization, or creates the defaults and saves them;
 * SaveConfig writes it back. File name: MainDefines.SAVE_NAME + VERSION_NUMBER + ".dat".
 */
namespace ZENVOVIK
{
    public class ConfigSaver
    {
        public static ConfigSaver CONFIG_SAVER = null;

        public ConfigParameters parameters = new ConfigParameters();

        static string FileName
        {
            get { return MainDefines.SAVE_NAME + MainDefines.VERSION_NUMBER + ".dat"; }
        }

        public static void LoadIfNotExists()
        {
            if (CONFIG_SAVER != null)
            {
                return;
            }

            CONFIG_SAVER = new ConfigSaver();
            if (DataSerialization.IsFileExists(FileName))
            {
                CONFIG_SAVER.parameters = DataSerialization.Load<ConfigParameters>(FileName);
            }
            else
            {
                CONFIG_SAVER.SaveConfig();
            }
        }

        public void SaveConfig()
        {
            DataSerialization.Save(FileName, parameters);
        }
    }
}
