using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitAddIn
{
    [Regeneration(RegenerationOption.Manual), Transaction(TransactionMode.Manual)]
    public class SyraTixSettingsCmd : IExternalCommand
    {
        /// <summary>
        /// Opens the settings form
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message,
            ElementSet elements)
        {           
            Result result = Result.Failed;

            Document activeDoc = commandData.Application.ActiveUIDocument.Document;
            // The folder is keyed by the project information UniqueId, so the settings dialog and
            // the export both use the same per-project folder.
            string strInterFolder =ProjectUtils.GetInterchangePath(activeDoc);
            
            WpfUtils.SettingsDialog view = new WpfUtils.SettingsDialog();

            view.Load(strInterFolder);

            // The advanced tab is hidden here, so this command only exposes the basic settings.
            view.AdvancedTabVisibility = System.Windows.Visibility.Collapsed;
            view.ShowDialog();
            // Settings are saved only when the dialog closes with an explicit true result; cancel
            // or close leaves the folder untouched.
            if (view.DialogResult == true)
            {
                view.Save(strInterFolder);
                result = Result.Succeeded;
            }
            
            return result;
        }
    }

    public static class ProjectUtils
    {
        /// <summary>
        /// Gets the path to the DB interchange folder where
        /// output files are place.  We use the Revit project information
        /// UniqueId so any exported model ends up in the same folder each
        /// time, DB will see repeated exports in the folder.
        /// </summary>
        /// <param name="activeDoc">The currently active Revit document</param>
        /// <returns>Path to the folder, not guaranteed to exist</returns>
        public static string GetInterchangePath(Document activeDoc)
        {
            // UniqueId stays the same for the project across sessions, so repeated exports
            // overwrite the same folder rather than creating new ones.
            string interchangeDirName
                = activeDoc.ProjectInformation.UniqueId;
            // DoNotVerify returns the path even if the folder does not exist yet; nothing here
            // creates it.
            string interchangeDir
                = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData, 
                    System.Environment.SpecialFolderOption.DoNotVerify) + "\\SyraTix\\Revit\\" 
                    + interchangeDirName;
            return interchangeDir;
        }
    }

}
