/*
 * Base type for every guild message. It has an id marked `[StateId]`, a `Lifetime` created in the
 * constructor, ordering by creation time, and two classifications: private or guild by the sign of
 * the id, and chat or incoming by the runtime type's namespace.
 */
using System;
using Guilds.Attributes;
using Guilds.Parsing;
using uGUI.Carousel;

namespace Guilds.Models.Messages
{
    public class Message : IComparable, IData, INotifyingEntity
    {
        public Message()
        {
            Lifetime = new Lifetime();
        }

        [StateId] public Id<Message> Id { get; set; }
        
        public Lifetime Lifetime { get; set; }
        
        public override String ToString()
        {
            return GetType().Name + ":" + Id;
        }

        /// <summary>
        /// Orders by `Lifetime.CreationTime`. For example, a message created at 5 sorts before one
        /// created at 8. A null argument sorts first, and a non-`Message` argument throws
        /// `ArgumentException`.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            Message otherTemperature = obj as Message;
            if (otherTemperature != null)
            {
                return Lifetime.CreationTime.CompareTo(otherTemperature.Lifetime.CreationTime);
            }
            else
                throw new ArgumentException("Object is not a Message");
        }

        public bool IsPrivateMessage
        {
            // Negative ids are private and positive ids are guild messages. An id of 0, the
            // default, is neither.
            get { return Id.Value < 0; }
        }

        public bool IsGuildMessage
        {
            get { return Id.Value > 0; }
        }

        public bool IsChatMessage
        {
            get { return !IsIncomingMessage; }
        }

        public bool IsIncomingMessage
        {
            get {
                // Uses the runtime type's full name, so only subclasses declared in that namespace
                // count as incoming. The base `Message` itself counts as chat.
                return GetType().FullName.StartsWith("Guilds.Models.Messages.Incoming");
            }
        }
    }
}
