using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Diagnostics;
using System.Security.Cryptography;

namespace VeltaLor
{
    public static class Program
    {
        public static string SettingsDirectory { get; private set; }
        static readonly string USER_ID_PATH;
        public static bool Mturk { get; set; }

        public static void OpenVeltaLorUrl(string url)
        {
            new Thread(() =>
            {
                string loc = string.Format("http://www.helpdesk-portal.example/s/{0}{1}", GetUserId(), url);
                Process.Start(loc);
            }) { IsBackground = true }.Start();
        }

        public static string GetUserId()
        {
            if (!File.Exists(USER_ID_PATH))
                return "0";

            return File.ReadAllText(USER_ID_PATH);
        }

        public static void SetUserId(string id)
        {
            File.WriteAllText(USER_ID_PATH, id);
        }

        public static string GetMturkVerificationCode()
        {
            string userId = GetUserId();

            MD5 md5 = MD5.Create();
            byte[] hashBytes = md5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(userId));

            StringBuilder sb = new StringBuilder();
            for (int z = 0; z < hashBytes.Length; z++)
                sb.Append(hashBytes[z].ToString("X2"));

            return sb.ToString();
        }

        public static void GetUserIdFromInstallId(int count = 0)
        {
            if (count > 300)
                return;

            string iidLoc = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "iid");
            if (File.Exists(iidLoc))
            {
                try
                {
                    File.ReadAllText(iidLoc);
                }
                catch
                {
                    Thread.Sleep(1000);
                    GetUserIdFromInstallId(count + 1);
                    return;
                }
                WebClient client = new WebClient();
                var userId = client.DownloadString("http://www.helpdesk-portal.example/iu/" + File.ReadAllText(iidLoc));
                if(Regex.IsMatch(userId, @"^\d+$"))
                {
                    SetUserId(userId);
                    return;
                }
            }
            else
            {
                // don't have the iid, try to make the request
                try
                {
                    string requestInfoLoc = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "iaid");
                    if (File.Exists(requestInfoLoc))
                    {
                        string id = File.ReadAllText(requestInfoLoc);
                        string requestUri = string.Format("http://www.helpdesk-portal.example/is/{0}/{1}", Assembly.GetExecutingAssembly().GetName().Version, id);
                        WebClient client = new WebClient();
                        client.DownloadFile(requestUri, iidLoc);
                    }
                }
                catch
                {
                }
                Thread.Sleep(1000);
                GetUserIdFromInstallId(count + 1);
            }
        }

        static Program()
        {
            USER_ID_PATH = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "veltalor");

            SettingsDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VeltaLor");
            if (!Directory.Exists(SettingsDirectory))
                Directory.CreateDirectory(SettingsDirectory);
        }
    }
}
