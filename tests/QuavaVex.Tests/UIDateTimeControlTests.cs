/*
 * Hosts a UIDateTimeControl in a shown ToolStripDropDown. Setting the calendar's date raises no
 * value and leaves the drop-down open, while a date selection reports the date and closes it.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace QuavaVex.Tests
{
    public class UIDateTimeControlTests
    {
        [Fact]
        public void PickingADateReportsItAndClosesTheDropDown_BrowsingDoesNeither()
        {
            using (var control = new UIDateTimeControl())
            using (var dropDown = new ToolStripDropDown())
            {
                object reported = null;
                control.ValueChanged += (sender, value) => reported = value;
                dropDown.Items.Add(new ToolStripControlHost(control));
                dropDown.Show(new Point(0, 0));
                var date = new DateTime(2026, 3, 14);

                control.MonthCalendar.SetDate(date);
                Assert.Null(reported);
                Assert.True(dropDown.Visible);

                // OnDateSelected is protected, so reflection raises the calendar's DateSelected
                // event as a user's pick would.
                typeof(MonthCalendar).GetMethod("OnDateSelected", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(control.MonthCalendar, new object[] { new DateRangeEventArgs(date, date) });
                Assert.Equal(date, reported);
                Assert.False(dropDown.Visible);
            }
        }
    }
}
