using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Microsoft.Win32;

namespace RevitAddIn
{
    /// <summary>
    /// Manual transaction mode, since the body opens a Transaction that is always rolled back
    /// after the export.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class SyraTixExportCmd : IExternalCommand
    {        
        public const string ExportFileName = "exported_model.xml";

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            try {
                Document activeDoc = commandData.Application.ActiveUIDocument.Document;

                if(activeDoc == null){
                    message = "Active view is null.";
                    return Result.Failed;
                }

                string uniqueModelId = activeDoc.ProjectInformation.UniqueId;
                string interchangeFolder = ProjectUtils.GetInterchangePath(activeDoc);

                // Family docs are model documents with the IsFamilyDocument flag set to true.
                // SyraTix can't open these at all, so return an error message to that effect.
                if (activeDoc.IsFamilyDocument)
                {
                    message = "Family documents can not be exported to SyraTix.";
                    return Result.Failed;
                }

                // Export to gbXML, into a folder that the first export of a project creates.
                Directory.CreateDirectory(interchangeFolder);
                bool bResult = false;
                // The gbXML export runs inside a transaction that is rolled back, so any changes
                // the export makes to the model are discarded.
                using (Transaction t = new Transaction(activeDoc))
                {
                    if (t.Start("Exporting...") == TransactionStatus.Started)
                    {
                        bResult = activeDoc.Export(interchangeFolder, ExportFileName, 
                            new GBXMLExportOptions());
                        t.RollBack();
                    }
                }

                // A false result, or a transaction that never started, both end here with the same
                // message.
                if (bResult == false)
                {
                    message = "Active document export failed.";
                    return Result.Failed;
                }

                string programFile = SyraTixPanel.GetDBProgramFolder() + "\\SyraTix.exe";

                // The program receives the model id, not a file path, and finds the export from it
                // under the same per-project folder.
                string param = "<revit> " + uniqueModelId;

                // run SyraTix
                Process.Start(programFile, param);
            }
            catch (Exception e) {
                // The full exception text, stack trace included, goes into Revit's failure
                // message.
                message = e.ToString();
                return Result.Failed;
            }

            return Result.Succeeded;
        }
    }
}
