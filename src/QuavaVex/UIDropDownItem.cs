using System.Windows.Forms;

namespace QuavaVex
{
    /// <summary>
    /// Content of a drop-down: reports a value picked in it and closes the drop-down that holds it.
    /// </summary>
    public class UIDropDownItem : UserControl
    {
        public delegate void OnValueChanged(object sender, object value);

        public event OnValueChanged ValueChanged;

        protected void DoValueChanged(object sender, object value)
        {
            ValueChanged?.Invoke(sender, value);
        }

        /// <summary>
        /// Closes the ToolStripDropDown that hosts this item through a ToolStripControlHost.
        /// </summary>
        protected void CloseParent()
        {
            (Parent as ToolStripDropDown)?.Close();
        }
    }
}
