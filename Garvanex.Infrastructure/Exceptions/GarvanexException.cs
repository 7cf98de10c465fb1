/*
 * An exception with a message and a numeric code; Code is set only by the message-and-integer
 * constructor and stays 0 otherwise.
 */
using System;

namespace Garvanex.Infrastructure.Exceptions
{
	public class GarvanexException : Exception
	{
		public GarvanexException(string message) : base(message)
		{
		}

		public GarvanexException(string message, int code) : base(message)
		{
			Code = code;
		}

		public GarvanexException(string message, Exception innerException) : base(message, innerException)
		{
		}

		public int Code { get; }
	}
}
