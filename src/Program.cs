/*
 * Deletes every existing file named on a line of undelfile, then clears each environment variable
 * named on a line of undelenv. Both lists sit beside the executable. It then writes uninstall.bat
 * and starts it in a separate cmd process to remove both lists, the executable and the batch file.
 * An exception while reading either list ends that list's loop but not the steps after it.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;

namespace UninstallAddIn
{
    class Program
    {
        static void Main(string[] args)
        {
            string storagePath = System.Windows.Forms.Application.StartupPath;
            string undelFilePath = storagePath + @"\undelfile";
            if (File.Exists(undelFilePath))
            {
                StreamReader fileReader;
                string fileLine;
                try
                {
                    fileReader = new StreamReader(undelFilePath, Encoding.UTF8);
                    fileLine = string.Empty;
                    while ((fileLine = fileReader.ReadLine()) != null)
                    {
                        if (File.Exists(fileLine))
                        {
                            File.Delete(fileLine);
                        }
                    }
                    fileReader.Close();
                }
                catch (Exception)
                {
                }
            }

            string undelEnvPath = storagePath+@"\undelenv";
            if(File.Exists(undelEnvPath))
            {
                StreamReader sr;
                string readLine;
                try
                {
                    sr = new StreamReader(undelEnvPath, Encoding.UTF8);
                    readLine = string.Empty;
                    while ((readLine = sr.ReadLine()) != null)
                    {
                        // An empty value removes the variable, first for this process and then for
                        // the user.
                        System.Environment.SetEnvironmentVariable(readLine, string.Empty);
                        System.Environment.SetEnvironmentVariable(readLine, string.Empty, EnvironmentVariableTarget.User);
                    }
                    sr.Close();
                }
                catch(Exception)
                {
                }   
            }

            StreamWriter sw = new StreamWriter(storagePath+@"\uninstall.bat", false, Encoding.UTF8);
            sw.WriteLine(@"@echo off");
            sw.WriteLine(@"@del /q "+ "\"undelfile\"");
            sw.WriteLine(@"@del /q " + "\"undelenv\"");
            sw.WriteLine(@"@del /q " + "\"UninstallAddIn.exe\"");
            // %~f0 expands to the batch file's own full path.
            sw.WriteLine(@"@del /q " + "\"%~f0\"");
            sw.Close();
            // cd /d also switches drive, so the relative names in uninstall.bat resolve against
            // the startup folder.
            Process.Start("cmd", "/C cd /d \"" + storagePath + "\" & uninstall.bat");
        }
    }
}
