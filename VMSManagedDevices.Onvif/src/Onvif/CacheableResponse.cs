using System;

namespace VMSManagedDevices.Onvif
{
    /// <summary>A response together with how long a <see cref="Context"/> may keep it.</summary>
    public class CacheableResponse<T>
    {
        public CacheableResponse(T value)
        {
            Value = value;
        }

        public T Value { get; }

        public DateTimeOffset? AbsoluteExpiration { get; set; }

        /// <summary>
        /// Lets a call return a plain T, which then has no expiration set.
        /// </summary>
        public static implicit operator CacheableResponse<T>(T value)
        {
            return new CacheableResponse<T>(value);
        }
    }
}
