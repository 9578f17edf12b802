using CrossfireCore.ServerInterface;
using System;
using System.Collections.Generic;

namespace CrossfireCore.Managers.FaceManagement
{
    /// <summary>
    /// Keeps the faces the server sends with image2, made into T by the subclass, and runs the
    /// callbacks that wait for a face once it arrives.
    /// </summary>
    public abstract class FaceDataManager<T> : Manager where T : class
    {
        protected FaceDataManager(SocketConnection Connection, MessageBuilder Builder, MessageHandler Handler)
            : base(Connection, Builder, Handler)
        {
            Handler.Image2 += Handler_Image2;
        }

        private readonly Dictionary<Int64, T> _Faces = new Dictionary<Int64, T>();
        private readonly Dictionary<Int64, Action<T>> _Waiting = new Dictionary<Int64, Action<T>>();

        protected abstract T CreateImage(Byte[] ImageData);

        /// <summary>
        /// Returns the face, or null when it has not arrived; then faceAvailable runs when it does,
        /// and request asks the server for it.
        /// </summary>
        public T GetFace(Int64 face, Action<T> faceAvailable = null, Boolean request = false)
        {
            lock (_Faces)
            {
                if (_Faces.TryGetValue(face, out var image))
                {
                    return image;
                }

                if (faceAvailable != null)
                {
                    _Waiting.TryGetValue(face, out var waiting);
                    _Waiting[face] = waiting + faceAvailable;
                }
            }

            if (request)
            {
                Builder.SendAskFace((Int32)face);
            }
            return null;
        }

        /// <summary>
        /// Runs callback with the face now if it is known, otherwise once it arrives.
        /// </summary>
        public void SetFace(Int64 face, Action<T> callback)
        {
            var image = GetFace(face, callback, true);
            if (image != null)
            {
                callback(image);
            }
        }

        protected override void ClearData()
        {
            lock (_Faces)
            {
                _Faces.Clear();
                _Waiting.Clear();
            }
        }

        private void Handler_Image2(Object sender, MessageHandler.Image2EventArgs e)
        {
            var image = CreateImage(e.ImageData);
            Action<T> waiting;

            lock (_Faces)
            {
                _Faces[e.ImageFace] = image;
                if (_Waiting.TryGetValue(e.ImageFace, out waiting))
                {
                    _Waiting.Remove(e.ImageFace);
                }
            }

            waiting?.Invoke(image);
        }
    }
}
