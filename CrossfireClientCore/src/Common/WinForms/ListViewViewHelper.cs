/*
 * Collects view definitions (caption, image, View value, default flag) and turns them into radio
 * menu items or tool strip radio buttons. Clicking one of these sets the ListView's View. Every
 * generated item gets the same RadioGroup, so the radio classes' OnClick unchecks its siblings on
 * the same parent. Each Create or Add call builds fresh items from the current list and
 * immediately re-applies any default view to the list view.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Common.WinForms
{
    public class ListViewViewHelper
    {
        /// <summary>
        /// This value is read when items are created, so changing it later does not regroup
        /// existing items.
        /// </summary>
        public int RadioGroup { get; set; } = 33;

        /// <summary>
        /// The prefix goes only into Text; ToolTipText keeps the bare caption.
        /// </summary>
        public string Prefix { get; set; } = string.Empty;

        public ToolStripItemDisplayStyle MenuItemDisplayStyle { get; set; } = ToolStripItemDisplayStyle.ImageAndText;

        public ToolStripItemDisplayStyle ToolStripDisplayStyle { get; set; } = ToolStripItemDisplayStyle.Image;

        public class ViewDefinition
        {
            public string Text { get; set; }

            public System.Drawing.Image Image { get; set; }

            public View View { get; set; }

            public bool DefaultView { get; set; }
        }

        private List<ViewDefinition> _views = new List<ViewDefinition>();

        public void AddViewDefinition(string text, System.Drawing.Image image, View view, bool defaultView = false)
        {
            _views.Add(new ViewDefinition { Text = text, Image = image, View = view, DefaultView = defaultView });
        }

        /// <summary>
        /// The definition object itself is stored, not copied. Click handlers read its View at
        /// click time, so later changes to it still take effect.
        /// </summary>
        public void AddViewDefinition(ViewDefinition viewDefinition)
        {
            if (viewDefinition == null)
            {
                return;
            }

            _views.Add(viewDefinition);
        }

        public ToolStripMenuItem[] CreateToolStripMenuItems(ListView listView)
        {
            var toolStripMenuItems = new List<ToolStripMenuItem>();

            foreach (var view in _views)
            {
                var menuItem = new ToolStripRadioMenuItem
                {
                    DisplayStyle = this.MenuItemDisplayStyle,
                    Image = view.Image,
                    Text = Prefix + view.Text,
                    ToolTipText = view.Text,
                    RadioGroup = this.RadioGroup
                };

                // Each loop pass captures its own definition, so every item switches to its own
                // view.
                menuItem.Click += (s, e) =>
                {
                    listView.View = view.View;
                };

                // With several defaults, each one is checked here, and the last one's view is left
                // on the list view.
                if(view.DefaultView)
                {
                    menuItem.Checked = true;
                    listView.View = view.View;
                }

                toolStripMenuItems.Add(menuItem);
            }

            return toolStripMenuItems.ToArray();
        }

        public ToolStripRadioButton[] CreateToolStripRadioButtons(ListView listView)
        {
            var toolStripRadioButtons = new List<ToolStripRadioButton>();

            foreach (var view in _views)
            {
                var toolStripRadioButton = new ToolStripRadioButton
                {
                    DisplayStyle = this.ToolStripDisplayStyle,
                    Image = view.Image,
                    Text = Prefix + view.Text,
                    ToolTipText = view.Text,
                    RadioGroup = this.RadioGroup
                };

                toolStripRadioButton.Click += (s, e) =>
                {
                    listView.View = view.View;
                };

                if (view.DefaultView)
                {
                    toolStripRadioButton.Checked = true;
                    listView.View = view.View;
                }

                toolStripRadioButtons.Add(toolStripRadioButton);
            }

            return toolStripRadioButtons.ToArray();
        }

        public ContextMenuStrip CreateContextMenuStrip(ListView listView)
        {
            var contextMenuStrip = new ContextMenuStrip();

            contextMenuStrip.Items.AddRange( CreateToolStripMenuItems(listView));

            contextMenuStrip.PerformLayout();

            return contextMenuStrip;
        }

        public ToolStripMenuItem CreateToolStripMenuItem(string text, Image image, ListView listView)
        {
            var menuItem = new ToolStripMenuItem
            {
                Text = text,
                Image = image
            };

            // The result is a submenu whose drop-down holds the view items. The parent item itself
            // is a plain menu item and takes no part in the radio group.
            menuItem.DropDownItems.AddRange(CreateToolStripMenuItems(listView));

            return menuItem;
        }

        public void AddToContextMenuStrip(ContextMenuStrip contextMenuStrip, ListView listView)
        {
            contextMenuStrip.Items.AddRange(CreateToolStripMenuItems(listView));
            contextMenuStrip.PerformLayout();
        }

        public void AddToToolStrip(ToolStrip toolStrip, ListView listView)
        {
            // Tool strip buttons use ToolStripDisplayStyle, which defaults to image only, while
            // menu items default to image and text.
            toolStrip.Items.AddRange(CreateToolStripRadioButtons(listView));
            toolStrip.PerformLayout();
        }
    }
}
