/*
 * A WPF window, built wholly in code, that edits two per-project settings as plain text: a model
 * name on one tab and a geometry tolerance on another. Load and Save read and write them as a
 * small XML file in a folder the caller passes. The dialog never touches the file by itself, so
 * the caller decides when Load and Save run around showing it. The tolerance is never parsed or
 * range-checked here.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace WpfUtils
{
    /// <summary>
    /// The settings of one project, kept in settings.xml in its interchange folder: the model's
    /// name on the Basic tab and the geometry tolerance on the Advanced tab.
    /// </summary>
    public class SettingsDialog : Window
    {
        /// <summary>
        /// The leading backslash joins directly onto folder, so folder is expected without a
        /// trailing separator: C:\p gives C:\p\settings.xml.
        /// </summary>
        private const string SettingsFileName = "\\settings.xml";

        private readonly TextBox modelNameBox = new TextBox();
        private readonly TextBox toleranceBox = new TextBox();
        /// <summary>
        /// Kept as a field so that AdvancedTabVisibility can hide or show this tab after
        /// construction.
        /// </summary>
        private readonly TabItem advancedTab;

        public SettingsDialog()
        {
            Title = "SyraTix Settings";
            Width = 360;
            SizeToContent = SizeToContent.Height;

            TabControl tabs = new TabControl();
            tabs.Items.Add(new TabItem { Header = "Basic", Content = LabelledBox("Model name", modelNameBox) });
            advancedTab = new TabItem { Header = "Advanced", Content = LabelledBox("Geometry tolerance", toleranceBox) };
            tabs.Items.Add(advancedTab);

            Button okButton = new Button { Content = "OK", IsDefault = true, Width = 75, Margin = new Thickness(4) };
            // Setting DialogResult closes a window shown with ShowDialog and makes that call
            // return true. Cancel needs no handler, because IsCancel closes the dialog with false.
            okButton.Click += (sender, e) => DialogResult = true;
            Button cancelButton = new Button { Content = "Cancel", IsCancel = true, Width = 75, Margin = new Thickness(4) };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(okButton);
            buttons.Children.Add(cancelButton);

            DockPanel root = new DockPanel();
            // The buttons are added before the tabs so that the tabs, as the DockPanel's last
            // child, fill the space above the docked buttons.
            DockPanel.SetDock(buttons, Dock.Bottom);
            root.Children.Add(buttons);
            root.Children.Add(tabs);
            Content = root;
        }

        /// <summary>
        /// Only the tab's visibility changes, so the tolerance box is still filled by Load and
        /// written by Save while the tab is hidden.
        /// </summary>
        public Visibility AdvancedTabVisibility
        {
            get { return advancedTab.Visibility; }
            set { advancedTab.Visibility = value; }
        }

        /// <summary>
        /// Fills the boxes from folder's settings.xml; without that file they stay empty.
        /// </summary>
        public void Load(string folder)
        {
            if (File.Exists(folder + SettingsFileName))
            {
                XElement settings = XElement.Load(folder + SettingsFileName);
                // A missing element casts to a null string instead of throwing, so a file that
                // lacks either value still loads.
                modelNameBox.Text = (string)settings.Element("ModelName");
                toleranceBox.Text = (string)settings.Element("GeometryTolerance");
            }
        }

        public void Save(string folder)
        {
            // Creates the folder if it is missing. The existing file is then replaced as a whole,
            // holding both values exactly as typed.
            Directory.CreateDirectory(folder);
            new XElement("Settings", new XElement("ModelName", modelNameBox.Text),
                new XElement("GeometryTolerance", toleranceBox.Text)).Save(folder + SettingsFileName);
        }

        private static StackPanel LabelledBox(string label, TextBox box)
        {
            StackPanel panel = new StackPanel { Margin = new Thickness(8) };
            panel.Children.Add(new Label { Content = label });
            panel.Children.Add(box);
            return panel;
        }
    }
}
