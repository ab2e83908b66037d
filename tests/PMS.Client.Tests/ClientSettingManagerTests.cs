/*
 * Checks that client settings survive on disk. Storing a setting writes both client_setting.cfg
 * and client_setting.bak. Loading falls back to the backup when the main file is missing or cut
 * short, and to defaults when both files are gone.
 */
using System.IO;
using PMS.Client.Manager;
using PMS.Client.Model;
using Xunit;

namespace PMS.Client.Tests
{
    public class ClientSettingManagerTests
    {
        /// <summary>
        /// The settings files are looked for in the folder of the assembly that defines
        /// ClientSettingManager, as the asserts below expect.
        /// </summary>
        static string Dir
        {
            get { return Path.GetDirectoryName(typeof(ClientSettingManager).Assembly.Location); }
        }

        [Fact]
        public void StoresAndLoadsAndRestoresFromBackup()
        {
            ClientSettingManager manager = ClientSettingManager.GetInstance();
            Setting setting = new Setting();
            setting.PhoneSetting.PhoneBillPort = 9123;
            setting.IpmsNotifySetting.IpmsAddressList.Add("127.0.0.1");
            manager.StoreSetting(setting);
            Assert.True(File.Exists(Path.Combine(Dir, "client_setting.cfg")));
            Assert.True(File.Exists(Path.Combine(Dir, "client_setting.bak")));
            Assert.Equal(9123, manager.LoadSetting().PhoneSetting.PhoneBillPort);

            File.Delete(Path.Combine(Dir, "client_setting.cfg"));
            // With the main file deleted, loading reads the backup and also writes the main file
            // again, as the assert after the next two shows.
            Setting restored = manager.LoadSetting();
            Assert.Equal(9123, restored.PhoneSetting.PhoneBillPort);
            Assert.Equal("127.0.0.1", restored.IpmsNotifySetting.IpmsAddressList[0]);
            Assert.True(File.Exists(Path.Combine(Dir, "client_setting.cfg")));

            // A main file cut short is read from the backup too.
            File.WriteAllText(Path.Combine(Dir, "client_setting.cfg"), "<Setting><Pass");
            Assert.Equal(9123, manager.LoadSetting().PhoneSetting.PhoneBillPort);

            File.Delete(Path.Combine(Dir, "client_setting.cfg"));
            File.Delete(Path.Combine(Dir, "client_setting.bak"));
            // With neither file present, the loaded setting carries the default bill port, 8880.
            Assert.Equal(8880, manager.LoadSetting().PhoneSetting.PhoneBillPort);
        }
    }
}
