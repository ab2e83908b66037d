using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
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
    

        /// <summary>Starts a second instance of a server singleton on the port the first one holds; true once it
        /// shows a message holding failure.</summary>
        public static bool StartsOnTakenPort(Type server, string failure)
        {
            Reset(server);
            server.GetMethod("Start").Invoke(server.GetMethod("GetInstance").Invoke(null, null), null);
            for (int i = 0; i < 50; i++, Thread.Sleep(100))
            {
                while (MessageManager.GetInstance().HasMoreMessage())
                    if (MessageManager.GetInstance().GetMessage().Contains(failure))
                        return true;
            }
            return false;
        }

        /// <summary>Connects to a loopback port, retrying while its server starts.</summary>
        public static TcpClient Connect(int port)
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    return new TcpClient("127.0.0.1", port);
                }
                catch (SocketException)
                {
                    if (i == 50)
                        throw;
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>One pass of a manager's timer worker (its private ThreadMethod), with a PMS client connected to
        /// the bill server on billPort answering reply to each bill; gives back the bills the client got.</summary>
        public static List<string> RunPass(Type manager, object billServer, int billPort, string reply)
        {
            Type serverType = billServer.GetType();
            serverType.GetMethod("Start").Invoke(billServer, null);
            List<string> bills = new List<string>();
            using (TcpClient client = Connect(billPort))
            {
                IList clients = (IList)serverType.GetField("clients", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(billServer);
                for (int i = 0; i < 50 && clients.Count == 0; i++)
                    Thread.Sleep(100);
                NetworkStream stream = client.GetStream();
                Task pms = Task.Run(() =>
                {
                    byte[] buffer = new byte[4096];
                    string text = "";
                    int n;
                    while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        text += Encoding.UTF8.GetString(buffer, 0, n);
                        for (int end; (end = text.IndexOf('\0')) >= 0; text = text.Substring(end + 1))
                        {
                            bills.Add(text.Substring(0, end));
                            byte[] answer = Encoding.UTF8.GetBytes(reply);
                            stream.Write(answer, 0, answer.Length);
                        }
                    }
                });
                try
                {
                    manager.GetMethod("ThreadMethod", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(manager.GetMethod("GetInstance").Invoke(null, null), null);
                }
                finally
                {
                    serverType.GetMethod("Stop").Invoke(billServer, null);
                }
                Xunit.Assert.True(pms.Wait(5000));
            }
            return bills;
        }
    }
}
