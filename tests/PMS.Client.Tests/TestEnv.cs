using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using PMS.Client.Manager;
using PMS.Client.Model;

namespace PMS.Client.Tests
{
    /// <summary>
    /// What the tests share: the runnable tree bin/ as working directory (where the client finds its
    /// plug-ins), the client's settings, fresh singletons and free ports.
    /// </summary>
    public static class TestEnv
    {
        public static string RepoDir
        {
            get
            {
                string dir = Path.GetDirectoryName(typeof(TestEnv).Assembly.Location);
                while (!File.Exists(Path.Combine(dir, "PMS.sln")))
                    dir = Path.GetDirectoryName(dir);
                return dir;
            }
        }

        public static string BinDir
        {
            get { return Path.Combine(RepoDir, "bin"); }
        }

        /// <summary>A new empty folder under the test's own output.</summary>
        public static string NewDir(string name)
        {
            string dir = Path.Combine(Path.GetDirectoryName(typeof(TestEnv).Assembly.Location), "data", name);
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Works from bin/ with the given client settings stored, as the client starts.</summary>
        public static Setting Configure(Action<Setting> change)
        {
            Environment.CurrentDirectory = BinDir;
            Setting setting = new Setting();
            change(setting);
            ClientSettingManager.GetInstance().StoreSetting(setting);
            return setting;
        }

        /// <summary>Drops the instance a singleton keeps, so the next GetInstance() builds it anew.</summary>
        public static void Reset(Type singleton)
        {
            foreach (FieldInfo field in singleton.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
            {
                if (field.FieldType == singleton)
                    field.SetValue(null, null);
            }
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
