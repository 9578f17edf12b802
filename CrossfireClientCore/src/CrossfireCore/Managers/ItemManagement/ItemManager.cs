/*
 * Tracks server items from the message handler. An item2 adds an unknown tag or refreshes every
 * field of a known one, an upditem refreshes only the fields its mask names, a delitem drops one
 * item and a delinv drops everything whose holder tag matches. Each change goes through
 * ApplyValues, which works out Location from the holder tag, the player's tag and the holder
 * item's own Location. It then goes through CheckContainer, which follows the single open
 * container. The player's tag comes from the player command, so an item placed before that command
 * is not marked as held until a later location update recomputes it.
 */
using CrossfireCore.ServerConfig.NewClient;
using CrossfireCore.ServerInterface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CrossfireCore.Managers.ItemManagement
{
    /// <summary>
    /// Raised through ContainerChanged; Item is the container that has just opened or closed.
    /// </summary>
    public class ContainerModifiedEventArgs : EventArgs
    {
        public enum ModificationTypes
        {
            Open,
            Close,
        }

        public ModificationTypes Modification { get; set; }
        public Item Item { get; set; }
    }

    /// <summary>
    /// Keeps every item the server tells about (item2, upditem, delitem, delinv): the player's
    /// inventory, the ground and the open container. The container whose open flag is set is the
    /// open one.
    /// </summary>
    public class ItemManager : DataListManager<Item>
    {
        /// <summary>
        /// Each item2 packet is framed by BeginUpdate and EndUpdate around its own Add and Update
        /// events, so listeners can hold redraws until the packet ends.
        /// </summary>
        public ItemManager(SocketConnection Connection, MessageBuilder Builder, MessageHandler Handler)
            : base(Connection, Builder, Handler)
        {
            // The tag kept here decides IsHeldByPlayer in ApplyValues and is the destination for
            // MoveItemToPlayer; it stays 0 until the first player command.
            Handler.Player += (s, e) => _PlayerTag = e.tag;
            Handler.BeginItem2 += (s, e) => OnDataChanged(DataModificationTypes.BeginUpdate, null);
            Handler.Item2 += Handler_Item2;
            Handler.EndItem2 += (s, e) => OnDataChanged(DataModificationTypes.EndUpdate, null);
            Handler.UpdateItem += Handler_UpdateItem;
            Handler.DeleteItem += Handler_DeleteItem;
            Handler.DeleteInventory += Handler_DeleteInventory;
        }

        public event EventHandler<ContainerModifiedEventArgs> ContainerChanged;

        private UInt32 _PlayerTag;

        /// <summary>
        /// Set only by CheckContainer and cleared by CloseContainer and ClearData; null means no
        /// container is open.
        /// </summary>
        public Item OpenContainer { get; private set; }
        public Boolean HasOpenContainer => OpenContainer != null;
        /// <summary>
        /// The HasOpenContainer test inside the lambda keeps OpenContainer from being read while it
        /// is null; ToList returns a snapshot, so callers may iterate while the list changes.
        /// </summary>
        public IEnumerable<Item> OpenContainerItems => DataList.Where(x => HasOpenContainer && x.LocationTag == OpenContainer.Tag).ToList();
        public IEnumerable<Item> PlayerHeldItems => DataList.Where(x => x.IsHeldByPlayer).ToList();
        public IEnumerable<Item> GroundItems => DataList.Where(x => x.LocationTag == 0).ToList();

        public Item GetItemByTag(UInt32 tag)
        {
            return DataList.FirstOrDefault(x => x.Tag == tag);
        }

        /// <summary>
        /// True when the item lies directly inside the open container, found by comparing its
        /// holder tag with the container's tag.
        /// </summary>
        public Boolean IsItemContainerOpen(Item item)
        {
            return HasOpenContainer && item.LocationTag == OpenContainer.Tag;
        }

        /// <summary>
        /// These calls only send a request; the item's new place arrives later as a server update.
        /// Tag 0 on the next line is the ground.
        /// </summary>
        public void MoveItemToPlayer(Item item, Int32 count) => Builder.SendMove(_PlayerTag, item.Tag, count);
        public void MoveItemToGround(Item item, Int32 count) => Builder.SendMove(0, item.Tag, count);
        /// <summary>
        /// Precondition: a container is open, because OpenContainer is read here without a check.
        /// </summary>
        public void MoveItemToOpenContainer(Item item, Int32 count) => Builder.SendMove(OpenContainer.Tag, item.Tag, count);

        /// <summary>
        /// The open container is forgotten without a Close event; the base then empties the list
        /// and raises Clear.
        /// </summary>
        protected override void ClearData()
        {
            OpenContainer = null;
            base.ClearData();
        }

        private void Handler_Item2(Object sender, MessageHandler.Item2EventArgs e)
        {
            var item = GetItemByTag(e.Tag);
            // A mask with the low eight bits set, used for item2 because that packet carries all
            // fields; upditem passes its own mask instead.
            var all = (UpdateTypes)0xff;

            if (item == null)
            {
                item = new Item() { Tag = e.Tag };
                // The changed-field names go into a list that is then dropped, because a new item
                // is announced by Add, not Update; CheckContainer then lets an item that arrives
                // already open become the open container.
                ApplyValues(item, e, all, new List<String>());
                AddData(item);
                CheckContainer(item);
                return;
            }

            // A known tag in an item2 counts as a full update and raises Update only if some field
            // differs.
            UpdateItem(item, e, all);
        }

        private void Handler_UpdateItem(Object sender, MessageHandler.UpdateItemEventArgs e)
        {
            var item = GetItemByTag(e.Tag);
            if (item != null)
            {
                UpdateItem(item, e, e.UpdateFlags);
            }
        }

        /// <summary>
        /// Update is raised only when a field really differs, and only then is the open flag
        /// checked again, so repeated identical packets raise nothing.
        /// </summary>
        private void UpdateItem(Item item, MessageHandler.Item2EventArgs e, UpdateTypes fields)
        {
            var updated = new List<String>();
            ApplyValues(item, e, fields, updated);
            if (updated.Count > 0)
            {
                OnDataChanged(DataModificationTypes.Update, item, updated);
                CheckContainer(item);
            }
        }

        /// <summary>
        /// Copies the given fields and lists the properties that changed.
        /// </summary>
        private void ApplyValues(Item item, MessageHandler.Item2EventArgs e, UpdateTypes fields, List<String> updated)
        {
            if (fields.HasFlag(UpdateTypes.Location))
            {
                // The nonzero test keeps ground items (holder 0) from counting as held while the
                // player tag is still 0.
                item.IsHeldByPlayer = e.Location != 0 && e.Location == _PlayerTag;
                // Example: a coin inside a sack the player carries takes the sack's Location,
                // Inventory, while its IsHeldByPlayer stays false; a holder tag not in the list
                // falls back to Container.
                var location = e.Location == 0 ? ItemLocations.Ground : item.IsHeldByPlayer ? ItemLocations.Inventory : GetItemByTag(e.Location)?.Location ?? ItemLocations.Container;
                // Location is reported when either the holder tag or the derived place changes, so
                // moving an item between two sacks on the ground also counts.
                if (item.LocationTag != e.Location || item.Location != location)
                {
                    item.LocationTag = e.Location;
                    item.Location = location;
                    updated.Add(nameof(Item.Location));
                }
            }
            if (fields.HasFlag(UpdateTypes.Flags) && item.Flags != (ItemFlags)e.Flags)
            {
                item.Flags = (ItemFlags)e.Flags;
                updated.Add(nameof(Item.Flags));
            }
            if (fields.HasFlag(UpdateTypes.Weight) && item.RawWeight != e.Weight)
            {
                item.RawWeight = e.Weight;
                // Recorded under Weight, the name listeners read, although RawWeight is what gets
                // stored.
                updated.Add(nameof(Item.Weight));
            }
            if (fields.HasFlag(UpdateTypes.Face) && item.Face != e.Face)
            {
                item.Face = e.Face;
                updated.Add(nameof(Item.Face));
            }
            // The name and its plural are compared and stored together and reported as one Name
            // entry.
            if (fields.HasFlag(UpdateTypes.Name) && (item.Name != e.Name || item.NamePlural != e.NamePlural))
            {
                item.Name = e.Name;
                item.NamePlural = e.NamePlural;
                updated.Add(nameof(Item.Name));
            }
            if (fields.HasFlag(UpdateTypes.Animation) && item.Animation != e.Animation)
            {
                item.Animation = e.Animation;
                updated.Add(nameof(Item.Animation));
            }
            if (fields.HasFlag(UpdateTypes.AnimationSpeed) && item.AnimationSpeed != e.AnimationSpeed)
            {
                item.AnimationSpeed = e.AnimationSpeed;
                updated.Add(nameof(Item.AnimationSpeed));
            }
            // The server sends 0 for a single item that does not stack.
            if (fields.HasFlag(UpdateTypes.NumberOf) && item.NumberOf != Math.Max(e.NumberOf, 1))
            {
                item.NumberOf = Math.Max(e.NumberOf, 1);
                updated.Add(nameof(Item.NumberOf));
            }
            // ClientType is taken only from item2, whatever the mask says; an upditem never
            // changes it.
            if (!(e is MessageHandler.UpdateItemEventArgs) && item.ClientType != e.ClientType)
            {
                item.ClientType = e.ClientType;
                updated.Add(nameof(Item.ClientType));
            }
        }

        /// <summary>
        /// Raises Open when an item's open flag is set and Close, while its contents are still
        /// listed, when it is cleared.
        /// </summary>
        private void CheckContainer(Item item)
        {
            // Opening a second container moves OpenContainer to it without raising Close for the
            // first one.
            if (item.IsOpen && OpenContainer != item)
            {
                OpenContainer = item;
                ContainerChanged?.Invoke(this, new ContainerModifiedEventArgs() { Modification = ContainerModifiedEventArgs.ModificationTypes.Open, Item = item });
            }
            else if (!item.IsOpen && OpenContainer == item)
            {
                CloseContainer();
            }
        }

        /// <summary>
        /// Close is raised before OpenContainer is nulled, so handlers can still read the closing
        /// container through it.
        /// </summary>
        private void CloseContainer()
        {
            ContainerChanged?.Invoke(this, new ContainerModifiedEventArgs() { Modification = ContainerModifiedEventArgs.ModificationTypes.Close, Item = OpenContainer });
            OpenContainer = null;
        }

        /// <summary>
        /// Unknown tags are ignored. Only the item itself leaves the list; entries whose holder tag
        /// is its tag stay until a delinv for that tag arrives.
        /// </summary>
        private void Handler_DeleteItem(Object sender, MessageHandler.DeleteItemEventArgs e)
        {
            var item = GetItemByTag(e.Tag);
            if (item == null)
            {
                return;
            }

            if (item == OpenContainer)
            {
                CloseContainer();
            }
            RemoveData(item);
        }

        /// <summary>
        /// Removes what the object holds; tag 0 is the ground under the player.
        /// </summary>
        private void Handler_DeleteInventory(Object sender, MessageHandler.DeleteInventoryEventArgs e)
        {
            OnDataChanged(DataModificationTypes.BeginUpdate, null);
            // ToList copies the matches first because RemoveData edits DataList while the loop
            // runs; each removal raises its own Remove between the Begin and End events.
            foreach (var item in DataList.Where(x => x.LocationTag == e.Tag).ToList())
            {
                RemoveData(item);
            }
            OnDataChanged(DataModificationTypes.EndUpdate, null);
        }
    }
}
