using CrossfireCore.ServerInterface;
using System;
using System.Collections.Generic;

namespace CrossfireCore.Managers.AnimationManagement
{
    /// <summary>
    /// The animations the server defines with anim: each is a list of faces.
    /// </summary>
    public class AnimationDataManager : Manager
    {
        public AnimationDataManager(SocketConnection Connection, MessageBuilder Builder, MessageHandler Handler)
            : base(Connection, Builder, Handler)
        {
            Handler.Animation += (s, e) =>
            {
                lock (_Animations)
                {
                    _Animations[e.AnimationNumber] = e.AnimationFaces;
                }
            };
        }

        private readonly Dictionary<UInt16, UInt16[]> _Animations = new Dictionary<UInt16, UInt16[]>();

        /// <summary>
        /// The face shown at a frame, counting frames round the animation; 0 when unknown.
        /// </summary>
        public Int32 GetAnimationFrame(UInt16 animationId, Int32 frame)
        {
            lock (_Animations)
            {
                if (!_Animations.TryGetValue(animationId, out var faces) || faces.Length == 0)
                {
                    return 0;
                }
                return faces[Math.Abs(frame) % faces.Length];
            }
        }

        protected override void ClearData()
        {
            lock (_Animations)
            {
                _Animations.Clear();
            }
        }
    }
}
