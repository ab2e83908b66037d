/*
 * Loads lookup tables from tab-separated text files in a given directory, one key and value per
 * line. Each public method only picks a fixed file name under dir and hands the path to GetDic. A
 * failure is logged and does not reach the caller, so callers may receive an empty or partial
 * dictionary.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.IO;

namespace PMS.Client.Police
{
    public class CommonInfoManager
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(CommonInfoManager));

        public static Dictionary<string, string> GetIdCardTypeDic(string dir)
        {
            // The backslash is added here, so dir is expected without a trailing separator.
            string path = dir + "\\id_card_type.txt";
            return GetDic(path);
        }

        public static Dictionary<string, string> GetCountryDic(string dir)
        {
            string path = dir + "\\country.txt";
            return GetDic(path);
        }

        public static Dictionary<string, string> GetProvinceDic(string dir)
        {
            string path = dir + "\\province.txt";
            return GetDic(path);
        }

        public static Dictionary<string, string> GetNationDic(string dir)
        {
            string path = dir + "\\nation.txt";
            return GetDic(path);
        }

        private static Dictionary<string, string> GetDic(string path)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            StreamReader reader = null;
            try
            {
                reader = File.OpenText(path);
                while (!reader.EndOfStream)
                {
                    string line = reader.ReadLine();
                    // Only the first two fields count: "a\tb\tc" gives key "a" and value "b". A
                    // line with no tab, including an empty line, makes list[1] throw, which ends
                    // the read.
                    string[] list = line.Split('\t');

                    // Add throws on a repeated key. Reading then stops, and the entries before
                    // that line are still returned.
                    dic.Add(list[0], list[1]);

                }
                reader.Close();
            }
            catch (Exception ex)
            {
                logger.Error("", ex);
            }
            finally
            {
                // Closes the reader when an exception skipped the Close call inside try.
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return dic;
        }




    }
}
