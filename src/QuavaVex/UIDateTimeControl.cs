/*
 * Hosts a one-date MonthCalendar in a drop-down item; when a date is picked, it reports that date
 * through DoValueChanged and then closes the parent.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuavaVex
{
    public class UIDateTimeControl : UIDropDownItem
    {
        public UIDateTimeControl()
        {
            InitializeComponent();
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private MonthCalendar monthCalendar1;

        /// <summary>
        /// Exposes the hosted calendar so callers can configure it directly.
        /// </summary>
        public MonthCalendar MonthCalendar => monthCalendar1;

        private void InitializeComponent()
        {
            monthCalendar1 = new MonthCalendar();
            SuspendLayout();
            // 
            // monthCalendar1
            // 
            monthCalendar1.ForeColor = SystemColors.WindowText;
            monthCalendar1.Location = new Point(0, 0);
            monthCalendar1.MaxSelectionCount = 1;
            monthCalendar1.Name = "monthCalendar1";
            monthCalendar1.Margin = new Padding(15, 16, 15, 16);
            monthCalendar1.TabIndex = 2;
            monthCalendar1.DateChanged += monthCalendar1_DateChanged;
            monthCalendar1.DateSelected += monthCalendar1_DateSelected;
            // 
            // UIDateTimeControl
            // 
            AutoScaleDimensions = new SizeF(10F, 21F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(monthCalendar1);
            Margin = new Padding(7, 9, 7, 9);
            Name = "UIDateTimeControl";
            Size = new Size(220, 180);
            ResumeLayout(false);
        }

        private void monthCalendar1_DateChanged(object sender, DateRangeEventArgs e)
        {
        }

        /// <summary>
        /// DateSelected fires only on an explicit pick, while DateChanged also fires during month
        /// navigation; with MaxSelectionCount 1, SelectionStart is the picked date.
        /// </summary>
        private void monthCalendar1_DateSelected(object sender, DateRangeEventArgs e)
        {
            DoValueChanged(this, monthCalendar1.SelectionStart);
            CloseParent();
        }
    }
}
