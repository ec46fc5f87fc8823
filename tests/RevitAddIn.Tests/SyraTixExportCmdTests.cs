/*
 * Tests the SyraTix export command by running it through the Revit stub's Program.Run, the same
 * path the stub's Main uses. They check four cases: success with an install path in the registry,
 * failure on a family document, failure with no install entry, and the WOW6432Node fallback of
 * GetDBProgramFolder. The constructor and Dispose both delete both Init keys under HKLM, so each
 * test starts and ends with no install entry.
 */
using System;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Microsoft.Win32;
using Xunit;

namespace RevitAddIn.Tests
{
    /// <summary>
    /// The Open button and the install lookup it rests on; one class, since all of them share the
    /// machine's registry.
    /// </summary>
    public class SyraTixExportCmdTests : IDisposable
    {
        private const string InitKey = @"Software\SyraTix\Init";
        private const string Wow6432InitKey = @"Software\Wow6432Node\SyraTix\Init";

        public SyraTixExportCmdTests()
        {
            // Clearing both keys here as well keeps an entry from an earlier run, or from an
            // installed SyraTix, from changing the outcome of the not-installed test.
            Dispose();
        }

        public void Dispose()
        {
            // Passing false lets the delete go through without an exception when the key is
            // absent.
            Registry.LocalMachine.DeleteSubKeyTree(InitKey, false);
            Registry.LocalMachine.DeleteSubKeyTree(Wow6432InitKey, false);
        }

        private static Result Open(Document document, out string message)
        {
            message = "";
            // Run reads the command's TransactionAttribute and sets document.IsReadOnly from it
            // before calling Execute.
            return Program.Run(new SyraTixExportCmd(), document, ref message);
        }

        [Fact]
        public void OpenExportsTheModelAndStartsTheInstalledProgram()
        {
            // The folder that holds SyraTix.exe, as its installer records it.
            Registry.LocalMachine.CreateSubKey(InitKey)
                .SetValue("Path", AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/'));
            // Passing false makes this a project document, so the command's family-document check
            // passes.
            Document document = new Document(Guid.NewGuid().ToString(), false);
            string message;

            Assert.Equal(Result.Succeeded, Open(document, out message));
            Assert.True(File.Exists(ProjectUtils.GetInterchangePath(document) + "\\" + SyraTixExportCmd.ExportFileName));
        }

        [Fact]
        public void OpenFailsOnAFamilyDocument()
        {
            string message;

            Assert.Equal(Result.Failed, Open(new Document(Guid.NewGuid().ToString(), true), out message));
            Assert.Equal("Family documents can not be exported to SyraTix.", message);
        }

        [Fact]
        public void OpenFailsWhenSyraTixIsNotInstalled()
        {
            string message;

            Assert.Equal(Result.Failed, Open(new Document(Guid.NewGuid().ToString(), false), out message));
            Assert.Contains("SyraTix has not been installed", message);
        }

        [Fact]
        public void ProgramFolderFallsBackToTheWow6432NodeKey()
        {
            // Only the WOW6432Node key is set, because the constructor removed the other one, so
            // the lookup can succeed only through the fallback.
            Registry.LocalMachine.CreateSubKey(Wow6432InitKey).SetValue("Path", "program folder");

            Assert.Equal("program folder", SyraTixPanel.GetDBProgramFolder());
        }
    }
}
