/*
 * Builds a Revit ribbon panel at startup with two push buttons that run the settings and export
 * commands from this assembly, then loads their icons from the SyraTix install folder. That folder
 * is read from a machine-wide registry value, which the export command also uses to find
 * SyraTix.exe. If either icon file is missing, startup shows a message box and returns Failed,
 * even though both buttons have already been added.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Microsoft.Win32;
using System.Windows.Media.Imaging;

namespace RevitAddIn
{
    [Regeneration(RegenerationOption.Manual), Transaction(TransactionMode.Manual)]
    public class SyraTixPanel : IExternalApplication
    {
        private const string PluginName = "SyraTix";

        public Result OnStartup(UIControlledApplication application)
        {
            // Each PushButtonData pairs this assembly's file path with a full class name, so Revit
            // loads the command type from this same DLL when the button is pressed.
            string addInPath = Assembly.GetExecutingAssembly().Location;
            RibbonPanel ribbonPanel = application.CreateRibbonPanel(PluginName);

            // add buttons of the DB panel

            PushButton settingsButton = (PushButton)ribbonPanel.AddItem(new PushButtonData("DBSettings", 
                "Settings", addInPath, "RevitAddIn.SyraTixSettingsCmd"));
            settingsButton.ToolTip = "SyraTix Settings";

            PushButton exportButton = (PushButton)ribbonPanel.AddItem(new PushButtonData("exportToDB", 
                "Open", addInPath, "RevitAddIn.SyraTixExportCmd"));
            exportButton.ToolTip = "Open in SyraTix";

            try
            {
                // GetDBProgramFolder throws when neither registry key exists, and the catch below
                // turns that into the same message box and Failed result as a missing icon.
                string openButtonIcon = GetDBProgramFolder() + "\\Pictures\\DBRevit.PNG";

                // tell the Revit plugin the actual path to the images
                if (File.Exists(openButtonIcon))
                {
                    exportButton.LargeImage = new BitmapImage(new Uri(openButtonIcon, UriKind.Absolute));
                }
                else
                {
                    throw new Exception("couldn't locate open button image file '" + openButtonIcon + "'");
                }

                string settingsButtonIcon = GetDBProgramFolder() + "\\Pictures\\DBRevit-Options.gif";
                
                if (File.Exists(settingsButtonIcon))
                {
                    settingsButton.LargeImage = new BitmapImage(new Uri(settingsButtonIcon, UriKind.Absolute));
                }
                else
                {
                    throw new Exception("couldn't locate settings button image file '" + settingsButtonIcon + "'");
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("DBRevitPlugin failed: " + e.Message);
                return Result.Failed;
            }

            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }

        public static string GetDBProgramFolder()
        {
            // The native key is tried first, then the Wow6432Node path, where entries written by a
            // 32-bit installer appear under HKLM.
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"Software\SyraTix\Init");
            if (regKey == null)
            {
                regKey = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\SyraTix\Init");
            }
            if (regKey == null)
            {
                throw new Exception("Failed to locate SyraTix install folder - SyraTix has not been installed or installation is corrupt");
            }
            // The using block disposes the key once the Path value has been read.
            using (regKey)
            {
                return (string)regKey.GetValue("Path");
            }
        }
    }
}
