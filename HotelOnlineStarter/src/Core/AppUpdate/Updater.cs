/*
 * Downloads the latest installation package and launches it later. DownloadUpdate gets the package
 * URL from StarterInstallHelper and saves the response body to AppUpdate.msix under the common
 * application data folder. It then sets the shared IsPendingUpdate flag. UpdateApp, shaped as an
 * event handler, opens that file only while the flag is set, so it must run after a successful
 * download.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using ApplicationCommon.InstallHelper;
using NLog;

namespace HotelOnlineStarter.Core.AppUpdate;

public class Updater
{
    public static string DirectoryPath => 
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), 
            "HotelOnline");

    public static string FilePath
    {
        get
        {
            return Path.Combine(DirectoryPath, "AppUpdate.msix");
        }
    }
    
    public static async Task<bool> DownloadUpdate()
    {
        try
        {
            // Pobierz link do ostatniej wersji
            var downloadUrlToFile = await StarterInstallHelper.GetUrlToLastInstallationPackage();

            if (!Directory.Exists(DirectoryPath))
            {
                Directory.CreateDirectory(DirectoryPath);
            }
                
            // Pobierz plik asynchronicznie
            using var client = new HttpClient();
            var response = await client.GetAsync(downloadUrlToFile);
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsByteArrayAsync();
                // Overwrites any earlier package at the same path; the whole body is held in
                // memory first.
                File.WriteAllBytes(FilePath, content);
                    
                VirtualEnvironmentVariables.IsPendingUpdate = true;
                return true;
            } 
            // A non-success status returns false but leaves IsPendingUpdate as it was.
            return false;
        }
        catch (Exception e)
        {
            LogManager.GetCurrentClassLogger().Error(e);
            VirtualEnvironmentVariables.IsPendingUpdate = false;
            return false;
        }
    }
    
    public static void UpdateApp(object sender, EventArgs e)
    {
        try
        {
            if (VirtualEnvironmentVariables.IsPendingUpdate)
            {
                // Shell execution lets the system open the .msix with its associated application
                // instead of running it as an executable.
                var processStartInfo = new ProcessStartInfo(FilePath)
                {
                    UseShellExecute = true
                };
                Process.Start(processStartInfo);
                // Cleared only after Process.Start returns, so a failed start leaves the flag set
                // for another attempt.
                VirtualEnvironmentVariables.IsPendingUpdate = false;
            }
        }
        catch (Exception exception)
        {
            // Do nothing
        }
    }
}
