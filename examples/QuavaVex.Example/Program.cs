/*
 * Opens a small window whose label shows the date held in the shared ExampleSettings.Current once
 * a load succeeds. The button drops down a date control; picking a date stores it, saves the
 * settings file and updates the label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuavaVex.Example
{
    /// <summary>
    /// The example's settings, kept in ExampleSettings.xml beside the program.
    /// </summary>
    public class ExampleSettings : XmlConfig<ExampleSettings>
    {
        public DateTime Date { get; set; }
    }

    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            var settings = ExampleSettings.Current;
            var label = new Label { Location = new Point(12, 15), AutoSize = true, Text = "No date picked yet" };
            // With a null name the default settings file is read; a false result, such as for a
            // missing file, keeps the placeholder text.
            if (settings.Load(null))
            {
                label.Text = settings.Date.ToLongDateString();
            }

            var button = new Button { Location = new Point(12, 45), Size = new Size(120, 30), Text = "Pick a date" };
            var form = new Form { Text = "QuavaVex example", ClientSize = new Size(300, 260) };
            form.Controls.Add(label);
            form.Controls.Add(button);

            var picker = new UIDateTimeControl();
            var dropDown = new ToolStripDropDown();
            dropDown.Items.Add(new ToolStripControlHost(picker));
            picker.ValueChanged += (sender, value) =>
            {
                settings.Date = (DateTime)value;
                settings.Save(null);
                label.Text = settings.Date.ToLongDateString();
            };
            // The offset of the button's height, relative to the button, opens the drop-down just
            // below its bottom-left corner.
            button.Click += (sender, e) => dropDown.Show(button, new Point(0, button.Height));

            Application.Run(form);
        }
    }
}
