using System;
using System.Collections.Generic;
using System.Linq;

using VMSManagedDevices.Serialization.Data;

namespace VMSManagedDevices.Onvif
{
    /// <summary>
    /// The notification messages collected for the admin UI, numbered from the start of a session. A reader asks from the index
    /// it got last; a reader of another session starts at the oldest message kept.
    /// </summary>
    internal class MessageCache
        : IDisposable
    {
        /// <summary>
        /// Past this count the oldest message is dropped. _firstIndex counts the drops, so an index
        /// names the same message for the whole session.
        /// </summary>
        private const int Capacity = 1000;
        private readonly List<Message> _messages = new List<Message>();
        private int _firstIndex;
        private string _sessionId = NewSessionId();

        public void Add(Message message)
        {
            lock (_messages)
            {
                _messages.Add(message);
                if (_messages.Count > Capacity)
                {
                    _messages.RemoveAt(0);
                    // For example, after 1005 adds the list holds messages 5 to 1004 and
                    // _firstIndex is 5.
                    _firstIndex++;
                }
            }
        }

        public void Reset()
        {
            lock (_messages)
            {
                _messages.Clear();
                _firstIndex = 0;
                _sessionId = NewSessionId();
            }
        }

        /// <summary>Up to <paramref name="maxCount"/> messages of the channel (or of the whole device) from <paramref name="index"/> on, and the index to ask from next.</summary>
        public (string sessionId, int index, List<Message> messages) GetEntries(int channelId, string sessionId, int index, int maxCount)
        {
            lock (_messages)
            {
                // An index already dropped, or one from another session, starts at the oldest
                // message kept. For example, index 3 with _firstIndex 5 gives position 0.
                var position = Math.Max(sessionId == _sessionId ? index - _firstIndex : 0, 0);
                var result = new List<Message>();
                for (; position < _messages.Count && result.Count < maxCount; position++)
                {
                    var message = _messages[position];
                    // ChannelId -1 marks a device-wide message, which is given to every channel.
                    if (message.ChannelId == channelId || message.ChannelId == -1)
                    {
                        result.Add(message);
                    }
                }

                // The next index lies past every message looked at, other channels' included, so
                // those are not scanned again.
                return (_sessionId, _firstIndex + position, result);
            }
        }

        public void Dispose()
        {
            Reset();
        }

        private static string NewSessionId()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
