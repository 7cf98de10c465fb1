/*
 * Gives every configuration object its id, type and database, a shallow copy and a byte form: the
 * runtime type's full name, then each class from the most derived up to object with every instance
 * field it declares, named and tagged by Write. CSResource adds the resource part.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace CentralServer
{
	/// <summary>
	/// Base of the configuration objects: the id and type, a copy, and the values as bytes.
	/// </summary>
	public abstract class CSObject : ICSObject
	{
		protected CSObject(CSObjectTypes objectType)
		{
			ObjectType = objectType;
		}

		public int Id { get; set; }
		public CSObjectTypes ObjectType { get; }
		public DatabaseType DatabaseType { get; set; }
		/// <summary>
		/// Only ids 1 to LastSystemObjectId count, so 1000 is a system object while 1001 and 0 are
		/// not.
		/// </summary>
		public virtual bool IsSystemObject => Id > 0 && Id <= Specification.LastSystemObjectId;
		public ObjectId ObjectId => new ObjectId(ObjectType, Id);

		public void AccessToData(IObjectDataAccessor dataAccessor)
		{
		}

		public virtual object Clone()
		{
			// Shallow copy: a byte array or list field is shared by the copy and the original.
			return MemberwiseClone();
		}

		/// <summary>
		/// Writes the type and the values of all its fields, class by class, by field name.
		/// </summary>
		public byte[] SerializeToByteArray()
		{
			using (var stream = new MemoryStream())
			{
				using (var writer = new BinaryWriter(stream))
				{
					writer.Write(GetType().FullName);
					for (var type = GetType(); type != typeof(object); type = type.BaseType)
					{
						// DeclaredOnly writes each field once, under the class that declares it,
						// and sorting by name keeps the bytes independent of the order reflection
						// returns fields in.
						foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).OrderBy(x => x.Name))
						{
							writer.Write(field.Name);
							Write(writer, field.GetValue(this));
						}
					}
				}
				return stream.ToArray();
			}
		}

		private static void Write(BinaryWriter writer, object value)
		{
			// Arms are tried in order, so byte arrays and strings must come before IEnumerable, or
			// they would be written item by item.
			switch (value)
			{
				case null:
					writer.Write((byte)0);
					break;
				case byte[] bytes:
					writer.Write((byte)1);
					writer.Write(bytes.Length);
					writer.Write(bytes);
					break;
				case string text:
					writer.Write((byte)2);
					writer.Write(text);
					break;
				case IEnumerable items:
					writer.Write((byte)3);
					foreach (var item in items)
						Write(writer, item);
					writer.Write((byte)4);
					break;
				default:
					writer.Write((byte)5);
					writer.Write(Convert.ToString(value, CultureInfo.InvariantCulture));
					break;
			}
		}
	}

	/// <summary>
	/// Base of the configuration objects that are resources.
	/// </summary>
	public abstract class CSResource : CSObject, IResource
	{
		protected CSResource(CSObjectTypes objectType) : base(objectType)
		{
		}

		public string Title { get; set; }
		public virtual ResourceType Type => (ResourceType)ObjectType;
		public int FolderId { get; set; }
		public int ResourceVersion { get; set; }
		public bool IsSystemResource { get; set; }

		public void AccessToData(IResourceDataAccessor dataAccessor)
		{
		}
	}
}
