// Stands in for Revit, the host program, and its API: only the types and members that the
// add-in calls, and a Main that runs one of its commands on a document as Revit does.
using System;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual, ReadOnly }

    public enum RegenerationOption { Manual }

    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode)
        {
            Mode = mode;
        }

        public TransactionMode Mode { get; private set; }
    }

    public class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option)
        {
        }
    }
}

namespace Autodesk.Revit.DB
{
    public enum TransactionStatus { Started }

    public class GBXMLExportOptions
    {
    }

    public class ElementSet
    {
    }

    public class ProjectInfo
    {
        public string UniqueId { get; set; }
    }

    public class Document
    {
        public Document(string uniqueId, bool isFamilyDocument)
        {
            ProjectInformation = new ProjectInfo { UniqueId = uniqueId };
            IsFamilyDocument = isFamilyDocument;
        }

        public ProjectInfo ProjectInformation { get; private set; }

        public bool IsFamilyDocument { get; private set; }

        /// <summary>
        /// True while a ReadOnly command runs: no transaction can start.
        /// </summary>
        public bool IsReadOnly { get; internal set; }

        /// <summary>
        /// Writes the model as a small gbXML document to folder + "\" + name; the folder must exist.
        /// </summary>
        public bool Export(string folder, string name, GBXMLExportOptions options)
        {
            XNamespace gbXml = "http://www.gbxml.org/schema";
            // Writes only a gbXML root with one Campus whose id is the project's UniqueId, and
            // ignores options, unlike Revit, which exports the model's building data.
            new XElement(gbXml + "gbXML", new XElement(gbXml + "Campus",
                new XAttribute("id", ProjectInformation.UniqueId))).Save(folder + "\\" + name);
            return true;
        }
    }

    public class Transaction : IDisposable
    {
        private readonly Document document;

        public Transaction(Document document)
        {
            this.document = document;
        }

        public TransactionStatus Start(string name)
        {
            if (document.IsReadOnly)
            {
                throw new InvalidOperationException("The document is read-only: a ReadOnly command can't start a transaction.");
            }
            return TransactionStatus.Started;
        }

        /// <summary>
        /// Does nothing in this stub, unlike Revit, where rolling back discards the changes made
        /// since Start.
        /// </summary>
        public void RollBack()
        {
        }

        public void Dispose()
        {
        }
    }
}

namespace Autodesk.Revit.UI
{
    public enum Result { Succeeded, Failed }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);

        Result OnShutdown(UIControlledApplication application);
    }

    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
        }

        public Document Document { get; private set; }
    }

    public class UIApplication
    {
        public UIApplication(UIDocument activeUIDocument)
        {
            ActiveUIDocument = activeUIDocument;
        }

        public UIDocument ActiveUIDocument { get; private set; }
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application)
        {
            Application = application;
        }

        public UIApplication Application { get; private set; }
    }

    public class PushButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className)
        {
        }
    }

    public class RibbonItem
    {
    }

    public class PushButton : RibbonItem
    {
        public string ToolTip { get; set; }

        public System.Windows.Media.ImageSource LargeImage { get; set; }
    }

    public class RibbonPanel
    {
        /// <summary>
        /// Ignores buttonData and returns a bare PushButton, unlike Revit, which builds the button
        /// from the given name, text, assembly and class.
        /// </summary>
        public RibbonItem AddItem(PushButtonData buttonData)
        {
            return new PushButton();
        }
    }

    public class UIControlledApplication
    {
        public RibbonPanel CreateRibbonPanel(string panelName)
        {
            return new RibbonPanel();
        }
    }

    public static class Program
    {
        /// <summary>
        /// Revit.exe &lt;add-in dll&gt; &lt;command class&gt; &lt;project UniqueId&gt; [family]: presses the
        /// button of that command on an active document with that UniqueId.
        /// </summary>
        public static int Main(string[] args)
        {
            Assembly addIn = Assembly.LoadFrom(args[0]);
            IExternalCommand command = (IExternalCommand)addIn.CreateInstance(args[1]);
            Document document = new Document(args[2], args.Length > 3 && args[3] == "family");
            string message = "";
            Result result = Run(command, document, ref message);
            Console.WriteLine(result + " " + message);
            return result == Result.Succeeded ? 0 : 1;
        }

        /// <summary>
        /// Runs command on document in the transaction mode that the command's class declares.
        /// </summary>
        public static Result Run(IExternalCommand command, Document document, ref string message)
        {
            TransactionAttribute transaction = (TransactionAttribute)Attribute.GetCustomAttribute(command.GetType(),
                typeof(TransactionAttribute));
            document.IsReadOnly = transaction.Mode == TransactionMode.ReadOnly;
            return command.Execute(new ExternalCommandData(new UIApplication(new UIDocument(document))),
                ref message, new ElementSet());
        }
    }
}
