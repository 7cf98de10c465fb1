using System;
using System.Collections.Generic;

namespace CentralServer
{
	/// <summary>
	/// The permissions a user or group (the recipient) has on a resource.
	/// </summary>
	public class Permission : CSObject
	{
		private ulong _addedFlags;
		private ulong _removedFlags;

		public Permission() : this(CSObjectTypes.Permission)
		{
		}

		protected Permission(CSObjectTypes objectType) : base(objectType)
		{
		}

		public int RecipientId { get; set; }

		public int ResourceId { get; set; }

		/// <summary>
		/// The flags in force: the granted ones less the taken ones.
		/// </summary>
		public Flags<UserPermissions> GetFlags() => new Flags<UserPermissions>(_addedFlags & ~_removedFlags);

		public Flags<UserPermissions> GetAddedFlags() => new Flags<UserPermissions>(_addedFlags);

		public Flags<UserPermissions> GetRemovedFlags() => new Flags<UserPermissions>(_removedFlags);

		public void SetAddedFlags(Flags<UserPermissions> flags)
		{
			_addedFlags = flags.Bits;
		}

		public void SetRemovedFlags(Flags<UserPermissions> flags)
		{
			_removedFlags = flags.Bits;
		}
	}

	/// <summary>
	/// Permissions that hold for a time.
	/// </summary>
	public class ScheduledPermission : Permission
	{
		public ScheduledPermission() : base(CSObjectTypes.ScheduledPermission)
		{
		}
	}

	/// <summary>
	/// A set of flags; each value of <typeparamref name="T"/> is the number of its bit (0..63).
	/// </summary>
	public class Flags<T>
	{
		public Flags(int low) : this(low, 0)
		{
		}

		public Flags(int low, int high) : this((uint)low | ((ulong)(uint)high << 32))
		{
		}

		internal Flags(ulong bits)
		{
			Bits = bits;
		}

		internal ulong Bits { get; private set; }

		public IEnumerable<T> GetFlags()
		{
			for (var i = 0; i < 64; i++)
			{
				if ((Bits & (1UL << i)) != 0)
					yield return typeof(T).IsEnum ? (T)Enum.ToObject(typeof(T), i) : (T)Convert.ChangeType(i, typeof(T));
			}
		}

		public void SetFlag(T flag)
		{
			Bits |= 1UL << Convert.ToInt32(flag);
		}

		public void RemoveFlag(T flag)
		{
			Bits &= ~(1UL << Convert.ToInt32(flag));
		}
	}
}
