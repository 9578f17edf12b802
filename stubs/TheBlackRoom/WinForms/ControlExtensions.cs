// Replacement for the author's helper library (TheBlackRoom.*): called members only.
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace TheBlackRoom.WinForms.Extensions
{
    public static class ControlExtensions
    {
        /// <summary>
        /// Runs the code on the control's own thread, invoking when called from another thread.
        /// A control without a window yet goes by its nearest parent that has one, as WinForms
        /// does on Windows (Mono would run it on the calling thread).
        /// </summary>
        public static void UIThread(this Control control, MethodInvoker code)
        {
            while (!control.IsHandleCreated && control.Parent != null)
                control = control.Parent;

            if (control.InvokeRequired)
            {
                control.Invoke(code);
                return;
            }

            code.Invoke();
        }

        /// <summary>
        /// Sets the control's protected DoubleBuffered property.
        /// </summary>
        public static void SetDoubleBuffered(this Control control, bool enabled = true)
        {
            typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(control, enabled, null);
        }

        /// <summary>
        /// Lays the items of a grouped small icon view out again in rows, which the list loses
        /// when groups are shown in that view.
        /// </summary>
        public static void FixGroupedSmallIconColumns(this ListView listView)
        {
            if (listView.View == View.SmallIcon && listView.ShowGroups && listView.Groups.Count > 0)
            {
                listView.ArrangeIcons(ListViewAlignment.SnapToGrid);
            }
        }
    }

    public static class ComboBoxExtensions
    {
        /// <summary>
        /// Adds the item unless the list already holds it.
        /// </summary>
        public static void AddUnique(this ComboBox.ObjectCollection items, object item)
        {
            if (!items.Contains(item))
            {
                items.Add(item);
            }
        }

        public static void AddRangeUnique(this ComboBox.ObjectCollection items, IEnumerable<object> range)
        {
            foreach (var item in range)
            {
                items.AddUnique(item);
            }
        }
    }
}
