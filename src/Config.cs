/*
 * Reads settings from appSettings: isDebug is true only for "true" in any letter case and is read
 * once, on first use, while getUrl falls back to a built-in login page when no url is set.
 */
using System;
using System.Configuration;

namespace DordeTor
{
    /// <summary>
    /// 程序设置，读取 App.config 的 appSettings
    /// </summary>
    public class Config
    {
        public static bool isDebug = "true".Equals(ConfigurationManager.AppSettings["isDebug"], StringComparison.OrdinalIgnoreCase);

        public static string getUrl()
        {
            return ConfigurationManager.AppSettings["url"] ?? "https://www.labelhost.example:7080/UI/project/aprint/html/login/dl.html";
        }
    }
}
