// Stands in for the SyraTix program: its installer's registry entry, and opening the model
// that the add-in exported for it.
using System;
using System.IO;
using System.Xml.Linq;
using Microsoft.Win32;

namespace SyraTix
{
    public static class Program
    {
        /// <summary>
        /// SyraTix.exe --install records the program's folder; SyraTix.exe &lt;revit&gt; &lt;UniqueId&gt;
        /// opens that project's exported model.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args[0] == "--install")
            {
                Registry.LocalMachine.CreateSubKey(@"Software\SyraTix\Init")
                    .SetValue("Path", AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/'));
                return 0;
            }
            string model = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolderOption.DoNotVerify) + "\\SyraTix\\Revit\\" + args[1]
                + "\\exported_model.xml";
            if (!File.Exists(model))
            {
                Console.Error.WriteLine("SyraTix: no exported model '" + model + "'");
                return 1;
            }
            XElement gbXml = XElement.Load(model);
            XElement campus = gbXml.Element(gbXml.Name.Namespace + "Campus");
            Console.WriteLine("SyraTix opened model " + args[1] + " from " + model + ": " + gbXml.Name.LocalName
                + " campus " + (campus == null ? "none" : (string)campus.Attribute("id")));
            return 0;
        }
    }
}
