/*
 * Turns enum values into display strings and caches every answer in a shared concurrent dictionary
 * keyed by the boxed value. The static constructor preloads fixed names for several server, audit
 * and storage enums. GetDisplayName returns a cached entry when one exists; otherwise it works out
 * a name from attributes or the value's name and stores it for later calls. ToLookupEntries builds
 * on GetDisplayName to pair each value of an enum sequence with its display name.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using DisplayAttribute = Clt.Localization.DisplayAttribute;
using EnumExtensions = Clt.Localization.EnumExtensions;
using Garvanex.Data.Properties;
using Enum = System.Enum;

namespace Garvanex.Data.Localization {

	/// <summary>
	/// Utils
	/// </summary>
	public static class Utils {
		/// <summary>
		/// Enums mnemonics cache
		/// </summary>
		/// <remarks>
		/// Speed up <see cref="GetDisplayName"/>
		/// </remarks>
		public static readonly ConcurrentDictionary<Enum, string> EnumDisplayNameCache = new ConcurrentDictionary<System.Enum, string>();

		/// <summary>
		/// Entries added here take precedence over any Display attribute, because GetDisplayName
		/// only computes names missing from the cache; for example MqttProtocolVersion.v500 is
		/// shown as "5". Resource strings such as Resources.None are read once, when the class is
		/// first used, and stay as stored afterwards.
		/// </summary>
		static Utils() {
			EnumDisplayNameCache.TryAdd(CentralServer.EncryptionCipher.None, Data.Properties.Resources.None);
			EnumDisplayNameCache.TryAdd(CentralServer.EncryptionCipher.AES128, "AES-128");
			EnumDisplayNameCache.TryAdd(CentralServer.EncryptionCipher.AES256, "AES-256");

			EnumDisplayNameCache.TryAdd(CentralServer.GsmModem.SmsModes.Pdu, "PDU");
			EnumDisplayNameCache.TryAdd(CentralServer.GsmModem.SmsModes.Text, "TEXT");

			EnumDisplayNameCache.TryAdd(CentralServer.GsmModem.SmsEncodings.Ascii, "ASCII");
			EnumDisplayNameCache.TryAdd(CentralServer.GsmModem.SmsEncodings.Ucs2, "UCS2");

			EnumDisplayNameCache.TryAdd(CentralServer.MqttProtocolVersion.v311, "3.1.1");
			EnumDisplayNameCache.TryAdd(CentralServer.MqttProtocolVersion.v500, "5");
			EnumDisplayNameCache.TryAdd(CentralServer.MqttSslProtocolVersion.None, Data.Properties.Resources.None);
			EnumDisplayNameCache.TryAdd(CentralServer.MqttSslProtocolVersion.TLS1_1, "TLS 1.1");
			EnumDisplayNameCache.TryAdd(CentralServer.MqttSslProtocolVersion.TLS1_2, "TLS 1.2");
			EnumDisplayNameCache.TryAdd(CentralServer.MqttSslProtocolVersion.TLS1_3, "TLS 1.3");
			EnumDisplayNameCache.TryAdd(CentralServer.MqttClientWillQoS.AtLeastOnce, "At least once");
			EnumDisplayNameCache.TryAdd(CentralServer.MqttClientWillQoS.AtMostOnce, "At most once");
			EnumDisplayNameCache.TryAdd(CentralServer.MqttClientWillQoS.ExactlyOnce, "Exactly once");

			EnumDisplayNameCache.TryAdd(CentralServer.UserTypeManaged.Internal, "Internal");
			EnumDisplayNameCache.TryAdd(CentralServer.UserTypeManaged.Ldap, "LDAP");
			EnumDisplayNameCache.TryAdd(CentralServer.UserTypeManaged.OpenIdConnect, "OAuth 2.0");

			EnumDisplayNameCache.TryAdd(CentralServer.ModbusDataModel.Coils, "Discrete output (coil)");
			EnumDisplayNameCache.TryAdd(CentralServer.ModbusDataModel.DiscreteInput, "Discrete input");
			EnumDisplayNameCache.TryAdd(CentralServer.ModbusDataModel.InputRegister, "Input register");
			EnumDisplayNameCache.TryAdd(CentralServer.ModbusDataModel.HoldingRegister, "Holding register");

			EnumDisplayNameCache.TryAdd(AuditData.SourceDatabase.Auto, Data.Properties.Resources.AuditJournal_Database_Auto);
			EnumDisplayNameCache.TryAdd(AuditData.SourceDatabase.Internal, Data.Properties.Resources.AuditJournal_Database_Internal);
			EnumDisplayNameCache.TryAdd(AuditData.SourceDatabase.External, Data.Properties.Resources.AuditJournal_Database_External);
			EnumDisplayNameCache.TryAdd(AuditData.SourceDatabase.Local, Data.Properties.Resources.AuditJournal_Database_Local);

			EnumDisplayNameCache.TryAdd(CentralServer.StorageDirectoryWritingMode.Regular, "Regular");
			EnumDisplayNameCache.TryAdd(CentralServer.StorageDirectoryWritingMode.TxF, "Transactional NTFS (TxF)");
		}

		/// <summary>
		/// Получить отображаемое значение имени
		/// </summary>
		/// <param name="value">Значение перечисления</param>
		/// <returns>Отображаемое значение имени</returns>
		/// <remarks>
		/// Метод использует атрибут <see cref="DisplayAttribute"/>,
		/// который должен быть присоединен к полю перечисления.
		/// </remarks>
		public static string GetDisplayName(this Enum value) {
			// Fallbacks run in order: the Clt.Localization DisplayAttribute through its own
			// helper, then the DataAnnotations DisplayAttribute's GetName, then the member name
			// from ToString. If several threads ask for one value at the same time, the factory
			// may run more than once, but only one result is kept. Keys compare by enum type and
			// value, so two enums that share a numeric value get separate entries.
			return EnumDisplayNameCache.GetOrAdd(value, x => {

				if (value.GetEnumAttributes<DisplayAttribute>()?.FirstOrDefault() != null) {
					return EnumExtensions.GetDisplayName(value);
				}

				if (value.GetEnumAttributes<System.ComponentModel.DataAnnotations.DisplayAttribute>()?.FirstOrDefault() is System.ComponentModel.DataAnnotations.DisplayAttribute del) {
					return del.GetName();
				}

				return value.ToString();
			});
		}

		/// <summary>
		/// Convert enum to lookup entries
		/// </summary>
		/// <typeparam name="T">T</typeparam>
		/// <param name="values">values</param>
		public static IEnumerable<LookupEntry<T>> ToLookupEntries<T>(this IEnumerable<T> values) {
			// Because the method returns a deferred Select rather than being an iterator, a
			// non-enum T throws here at call time, while display names are looked up only as the
			// result is enumerated.
			if (!typeof(T).IsEnum) {
				throw new ArgumentException(string.Format("Type {0} is not Enum", typeof(T)), nameof(values));
			}
			return values.Select(x => new LookupEntry<T>(x, (x as System.Enum).GetDisplayName()));
		}
	}
}
