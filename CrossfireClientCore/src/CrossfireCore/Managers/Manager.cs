using CrossfireCore.ServerInterface;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace CrossfireCore.Managers
{
    /// <summary>
    /// Base of every manager: the connection, the builder that sends and the handler that parses.
    /// </summary>
    public abstract class Manager
    {
        protected Manager(SocketConnection Connection, MessageBuilder Builder, MessageHandler Handler)
        {
            this.Connection = Connection;
            this.Builder = Builder;
            this.Handler = Handler;

            Connection.OnStatusChanged += (s, e) =>
            {
                if (e.Status == ConnectionStatuses.Disconnected)
                {
                    ClearData();
                }
            };
        }

        protected SocketConnection Connection { get; }
        protected MessageBuilder Builder { get; }
        protected MessageHandler Handler { get; }

        /// <summary>
        /// Called when the connection closes, so nothing carries over into the next one.
        /// </summary>
        protected virtual void ClearData()
        {
        }
    }

    public enum DataModificationTypes
    {
        Add,
        Remove,
        Update,
        /// <summary>
        /// The data was replaced by a new object.
        /// </summary>
        Replace,
        Clear,
        /// <summary>
        /// Starts a batch; the batch's own events still follow, then EndUpdate.
        /// </summary>
        BeginUpdate,
        EndUpdate,
    }

    public class DataUpdatedEventArgs<T> : EventArgs
    {
        public DataModificationTypes Modification { get; set; }
        public T Data { get; set; }
        public IList<String> UpdatedProperties { get; set; }

        public Boolean WasUpdated(String PropertyName)
        {
            return this.UpdatedProperties?.Contains(PropertyName) ?? false;
        }
    }

    /// <summary>
    /// A manager that raises DataChanged for the objects it keeps.
    /// </summary>
    public abstract class DataManager<T> : Manager
    {
        protected DataManager(SocketConnection Connection, MessageBuilder Builder, MessageHandler Handler)
            : base(Connection, Builder, Handler)
        {
        }

        public event EventHandler<DataUpdatedEventArgs<T>> DataChanged;

        protected void OnDataChanged(DataModificationTypes Modification, T Data, IList<String> UpdatedProperties = null)
        {
            DataChanged?.Invoke(this, new DataUpdatedEventArgs<T>()
            {
                Modification = Modification,
                Data = Data,
                UpdatedProperties = UpdatedProperties,
            });
        }
    }

    /// <summary>
    /// A data manager that keeps its objects in a list, in the order they arrived.
    /// </summary>
    public abstract class DataListManager<T> : DataManager<T>, IEnumerable<T> where T : class
    {
        protected DataListManager(SocketConnection Connection, MessageBuilder Builder, MessageHandler Handler)
            : base(Connection, Builder, Handler)
        {
        }

        protected List<T> DataList { get; } = new List<T>();

        protected void AddData(T Data)
        {
            DataList.Add(Data);
            OnDataChanged(DataModificationTypes.Add, Data);
        }

        protected void RemoveData(T Data)
        {
            if (DataList.Remove(Data))
            {
                OnDataChanged(DataModificationTypes.Remove, Data);
            }
        }

        protected override void ClearData()
        {
            DataList.Clear();
            OnDataChanged(DataModificationTypes.Clear, null);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return DataList.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
