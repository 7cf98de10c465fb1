/*
 * Combinable relation flags, each member its own bit from 0x1 to 0x8.
 */
using System;

namespace Garvanex.Data
{
	[Flags]
	public enum RelationTypes
	{
		None = 0x0001,
		Cascade = 0x0002,
		Update = 0x0004,
		Parent = 0x0008,
	}
}
