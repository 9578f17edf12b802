/*
 * Builds a WinForms tool strip of type T from a tree of game command definitions looked up by
 * group ID. BuildData finds the root group in GameDataStore, creates the strip and hands its
 * SubItems to BuildDataInternal, which walks the tree recursively. For each node, the abstract
 * Create*Control methods make the item and the virtual Setup*Control methods fill in its text,
 * tooltip, image and tag. Group and command references are resolved by ID against
 * GameDataLoader.GameData. The Override* properties and the CommandClick handler are read during
 * the build, so they must be set before BuildData is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using CrossfireData;
using CrossfireResources;
using CrossfireClientCore.Properties;
using TheBlackRoom.WinForms.Controls;

namespace Crossfire.GamePanelDataBuilder
{
    public abstract class GamePanelDataBuilder<T> where T : ToolStrip, new()
    {
        protected abstract IEnumerable<GameCommandGroupBase> GameDataStore { get; }

        protected abstract ToolStripDropDownItem CreateGroupControl(GameCommandGroup commandGroup, Component parent);

        protected abstract ToolStripItem CreateCommandControl(GameCommand command, Component parent);

        protected abstract ToolStripItem CreateCustomControl(GameCommandCustom commandCustom, Component parent);

        /// <summary>
        /// Returns null when the ID is blank, no group matches, CreateControl gives null, any item
        /// factory fails, or the finished strip has no items; a failed or empty strip is disposed
        /// before returning.
        /// </summary>
        public T BuildData(string GroupID)
        {
            if (string.IsNullOrWhiteSpace(GroupID))
                return null;
            var gameCommandGroupBase = GameDataStore?.FirstOrDefault(x => x.ID == GroupID);
            if (gameCommandGroupBase == null)
                return null;

            var toolStrip = CreateControl(gameCommandGroupBase);
            if (toolStrip == null) return null;
            // A default name is only assigned when CreateControl left the name blank, e.g. T =
            // ToolStrip and ID "Main" give "ToolStripMain".
            if (string.IsNullOrWhiteSpace(toolStrip.Name))
                toolStrip.Name = typeof(T).Name + gameCommandGroupBase.ID;

            // The strip itself is the items owner at the top level, so SetupToolStripItem can look
            // at it as the parent of the first-level items.
            if (!BuildDataInternal(gameCommandGroupBase.SubItems, toolStrip, toolStrip.Items))
            {
                toolStrip.Dispose();
                return null;
            }

            if (toolStrip.Items.Count == 0)
            {
                toolStrip.Dispose();
                return null;
            }

            return toolStrip;
        }

        #region Override Properties

        #region Override Images

        /// <summary>
        /// The Override* images replace any per-definition image, and a set image stops the
        /// resource lookup entirely; the display styles default to ToolStripItemDisplayStyle.None.
        /// </summary>
        public Image OverrideGroupImage { get; set; }

        public ToolStripItemDisplayStyle OverrideGroupDisplayStyle { get; set; }

        public Image OverrideCommandImage { get; set; }

        public ToolStripItemDisplayStyle OverrideCommandDisplayStyle { get; set; }

        public Image OverrideCustomImage { get; set; }

        public ToolStripItemDisplayStyle OverrideCustomDisplayStyle { get; set; }

        #endregion Override Images

        /// <summary>
        /// Only handlers subscribed before BuildData runs are attached, because the delegate is
        /// copied onto each item's Click as it is built.
        /// </summary>
        public event EventHandler CommandClick;

        #endregion Override Properties

        protected virtual T CreateControl(GameCommandGroupBase gameCommandGroupBase)
        {
            return new T();
        }

        protected virtual ToolStripItem CreateSeperatorControl(GameCommandSeperator seperator, Component parent)
        {
            return new ToolStripSeparator { Name = "tsSeparator" + seperator.ID };
        }

        /// <summary>
        /// The image comes from the override first, then GameResourceLoader, then the host assembly
        /// resources cast to Bitmap. The drop-down's image margin is switched off here, before its
        /// children exist; any child that later gets an image turns it back on in
        /// SetupToolStripItem.
        /// </summary>
        protected virtual bool SetupGroupControl(GameCommandGroup commandGroup, Component parent, ToolStripDropDownItem toolStripDropDownItem)
        {
            var image = OverrideGroupImage;
            var displayStyle = OverrideGroupDisplayStyle;
            if (image == null && !string.IsNullOrWhiteSpace(commandGroup.Image))
            {
                //Find via Resource Loader
                image = GameResourceLoader.GetImage(commandGroup.Image);
                //Find via Host Resources
                if (image == null)
                    image = Resources.ResourceManager.GetObject(commandGroup.Image) as Bitmap;
            }

            if (toolStripDropDownItem.DropDown is ToolStripDropDownMenu tsdm)
                tsdm.ShowImageMargin = false;

            SetupToolStripItem(toolStripDropDownItem, parent, commandGroup.Title, commandGroup.ToolTip, image, commandGroup, displayStyle);
            return true;
        }

        /// <summary>
        /// The tooltip always starts with the quoted command string, e.g. CommandString "north"
        /// with ToolTip "Move north" gives "north" in quotes followed by " - Move north", and just
        /// the quoted string when the ToolTip is blank. AutoToolTip is off so this text is used
        /// instead of the item text.
        /// </summary>
        protected virtual bool SetupCommandControl(GameCommand command, Component parent, ToolStripItem toolStripItem)
        {
            var image = OverrideCommandImage;
            var displayStyle = OverrideCommandDisplayStyle;
            if (image == null && !string.IsNullOrWhiteSpace(command.Image))
            {
                //Find in our Resource Loader
                image = GameResourceLoader.GetImage(command.Image);
                //Find via Host Resource Manager
                if (image == null)
                    image = Resources.ResourceManager.GetObject(command.Image) as Bitmap;
            }

            SetupToolStripItem(toolStripItem, parent, command.Title, command.ToolTip, image, command, displayStyle);
            toolStripItem.AutoToolTip = false;
            if (string.IsNullOrWhiteSpace(command.ToolTip))
                toolStripItem.ToolTipText = $"\"{command.CommandString}\"";
            else
                toolStripItem.ToolTipText = $"\"{command.CommandString}\" - {command.ToolTip}";

            return true;
        }

        /// <summary>
        /// The definition's own title, tooltip and image win, and the custom* arguments are only
        /// fallbacks. Title and tooltip use IsNullOrEmpty, so a whitespace-only title is kept. The
        /// fallback image is used only after the override and both resource lookups find nothing.
        /// </summary>
        protected virtual bool SetupCustomControl(GameCommandCustom commandCustom, Component parent,
            ToolStripItem toolStripItem, string customTitle, string customToolTip, Image customImage)
        {
            var image = OverrideCustomImage;
            var displayStyle = OverrideCustomDisplayStyle;
            if (image == null && !string.IsNullOrWhiteSpace(commandCustom.Image))
            {
                //Find in our Resource Loader
                image = GameResourceLoader.GetImage(commandCustom.Image);
                //Find via host Resource Manager
                if (image == null)
                    image = Resources.ResourceManager.GetObject(commandCustom.Image) as Bitmap;
            }

            var title = string.IsNullOrEmpty(commandCustom.Title) ? customTitle : commandCustom.Title;
            var toolTip = string.IsNullOrEmpty(commandCustom.ToolTip) ? customToolTip : commandCustom.ToolTip;

            if (image == null)
            {
                image = customImage;
            }

            SetupToolStripItem(toolStripItem, parent, title, toolTip, image, commandCustom, displayStyle);
            return true;
        }

        /// <summary>
        /// Shared by all three Setup methods, it stores the definition in Tag so click handlers can
        /// recover which command was chosen.
        /// </summary>
        protected void SetupToolStripItem(ToolStripItem toolStripItem, Component parent, string text, string toolTip, Image image,
            object tag, ToolStripItemDisplayStyle displayStyle)
        {
            toolStripItem.AutoToolTip = false;
            toolStripItem.Text = text;
            toolStripItem.Image = image;
            toolStripItem.Tag = tag;
            toolStripItem.ToolTipText = toolTip;

            if (displayStyle == ToolStripItemDisplayStyle.None)
            {
                if (!string.IsNullOrWhiteSpace(text) && image != null)
                    displayStyle = ToolStripItemDisplayStyle.ImageAndText;
                else if (!string.IsNullOrWhiteSpace(text))
                    displayStyle = ToolStripItemDisplayStyle.Text;
                else if (image != null)
                    displayStyle = ToolStripItemDisplayStyle.Image;
            }
            else
            {
                toolStripItem.DisplayStyle = displayStyle;
            }

            // When the parent is a drop-down item, an item with an image turns on the image margin
            // of that parent's menu; a null image never turns it off.
            if (image != null)
            {
                if (parent is ToolStripDropDownItem t)
                {
                    if (t.DropDown is ToolStripDropDownMenu tsdm)
                        tsdm.ShowImageMargin = true;
                }
            }
        }

        /// <summary>
        /// Returns false as soon as a Create*Control factory returns null, and that failure
        /// propagates up through every recursion level to BuildData. Null nodes and references
        /// whose ID has no match are skipped with continue. A Setup method that returns false
        /// causes the item to be disposed and skipped.
        /// </summary>
        private bool BuildDataInternal(IEnumerable<GameCommandBase> gameCommands,
            Component itemsOwner, ToolStripItemCollection items)
        {
            foreach (var gameCommand in gameCommands)
            {
                if (gameCommand == null)
                    continue;
                if (gameCommand is GameGroupRef || gameCommand is GameCommandGroup)
                {
                    var commandGroup = gameCommand as GameCommandGroup;
                    if (commandGroup == null)
                    {
                        if (!(gameCommand is GameGroupRef groupref))
                            return false;
                        // A reference node is replaced by the first command group in the global
                        // game data with the same ID.
                        commandGroup =
                            GameDataLoader.GameData.CommandGroups.FirstOrDefault(x => x.ID == groupref.ID);
                        if (commandGroup == null)
                            continue;
                    }
                    var toolStripDropDownItem = CreateGroupControl(commandGroup, itemsOwner);

                    if (toolStripDropDownItem == null) return false;

                    if (!SetupGroupControl(commandGroup, itemsOwner, toolStripDropDownItem))
                    {
                        toolStripDropDownItem.Dispose();
                        continue;
                    }

                    // The group is added before its children are built, so a group with no
                    // resolvable children still appears as an empty drop-down.
                    items.Add(toolStripDropDownItem);

                    // The drop-down item becomes the owner for the nested level, and its
                    // DropDownItems collection receives the children.
                    if (!BuildDataInternal(commandGroup.SubItems, toolStripDropDownItem, toolStripDropDownItem.DropDownItems))
                        return false;
                }
                else if (gameCommand is GameCommandRef || gameCommand is GameCommand)
                {
                    var command = gameCommand as GameCommand;
                    if (command == null)
                    {
                        if (!(gameCommand is GameCommandRef commandref))
                            return false;
                        // A command reference resolves against the global command list by ID, the
                        // same way group references do.
                        command =
                            GameDataLoader.GameData.Commands.FirstOrDefault(x => x.ID == commandref.ID);
                        if (command == null)
                            continue;
                    }
                    var commandControl = CreateCommandControl(command, itemsOwner);
                    if (commandControl == null) return false;

                    if (!SetupCommandControl(command, itemsOwner, commandControl))
                    {
                        commandControl.Dispose();
                        continue;
                    }

                    if (CommandClick != null)
                        commandControl.Click += CommandClick;

                    items.Add(commandControl);
                }
                else if (gameCommand is GameCommandCustom commandCustom)
                {
                    var customControl = CreateCustomControl(commandCustom, itemsOwner);
                    if (customControl == null) return false;

                    // Null fallbacks are passed, so custom items built here depend on the
                    // definition's own title, tooltip and image or on the override image.
                    if (!SetupCustomControl(commandCustom, itemsOwner, customControl, null, null, null))
                    {
                        customControl.Dispose();
                        continue;
                    }

                    items.Add(customControl);
                }
                else if (gameCommand is GameCommandSeperator seperator)
                {
                    // Separators skip any Setup step and are added as created.
                    var seperatorControl = CreateSeperatorControl(seperator, itemsOwner);
                    if (seperatorControl == null) return false;
                    items.Add(seperatorControl);
                }
            }

            return true;
        }
    }
}
