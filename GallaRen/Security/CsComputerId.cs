using System;
using System.IO;
using System.Management;
using System.Net.NetworkInformation;
using System.Text;
using LorroMex.Helper;

namespace GallaRen.Security
{
	/// <summary>
	/// Ermittlung von eindeutige IDs, die besondere Hardware-Komponenten ausweisen.
	/// </summary>
	public class CsComputerId
	{
	//================================================================ const ===

		private const string notFoundId = "dnu3oft2on"; //enhält unverschlüsselten String, der verwendet wird, falls keine Id erkannt wird.
		private const int    idLenght    = 10;

	//================================================================ static ===

		private static string id;
		private static string biosId;
		private static string cpuId;
		private static string diskId;
		private static string boardId;
		private static string videoId;
		private static string osSerialId;
		private static string macId;

		/// <summary>
		/// Liest komplette Hardwareid.
		/// </summary>
		public static string ID
		{
			get
			{
				if (id == null)
				{
					try
					{
						// Each part is already cut to at most 10 characters, so up to 50
						// characters are encoded here down to the final 10. OsSerialId and MacId
						// are not part of the combined ID. The result is cached for the life of
						// the process.
						id = CsPassword.Encode(BiosId + CpuId + DiskId + BoardId + VideoId, idLenght);
					}
					catch (Exception)
					{
						// If any part throws, the whole ID falls back to the encoded constant, so
						// every machine that fails here gets the same ID.
						id = CsPassword.Encode(notFoundId, idLenght);
					}
				}
				return id;
			}
		}

		/// <summary>
		/// Liest BIOS-Id.
		/// </summary>
		public static string BiosId
		{
			get
			{
				if (biosId == null)
				{
					biosId = Encode(Identifier("Win32_BIOS", false
						, "Manufacturer", "SMBIOSBIOSVersion", "IdentificationCode", "SerialNumber", "ReleaseDate", "Version"));
				}
				return biosId;
			}
		}

		
		/// <summary>
		/// Liest CPU-Id.
		/// </summary>
		public static string CpuId
		{
			get
			{
				if (cpuId == null)
				{
					// For the CPU, only the first property that yields a non-empty value is used.
					// The other classes concatenate all the listed properties.
					cpuId = Encode(Identifier("Win32_Processor", true
						, "UniqueId", "ProcessorId", "Name", "Manufacturer"));
				}
				return cpuId;
			}
		}

		/// <summary>
		/// Liest Disk-Id.
		/// </summary>
		public static string DiskId
		{
			get
			{
				if (diskId == null)
				{
					diskId = Encode(Identifier("Win32_DiskDrive", false
						, "Model", "Manufacturer", "Signature", "TotalHeads"));
				}
				return diskId;
			}
		}

		/// <summary>
		/// Liest Hauptplatinen-Id.
		/// </summary>
		public static string BoardId
		{
			get
			{
				if (boardId == null)
				{
					boardId = Encode(Identifier("Win32_BaseBoard", false
						, "Model", "Manufacturer", "Name", "SerialNumber"));
				}
				return boardId;
			}
		}
		
		/// <summary>
		/// Liest Grafikkarten-Id.
		/// </summary>
		public static string VideoId
		{
			get
			{
				if (videoId == null)
				{
					videoId = Encode(Identifier("Win32_VideoController", false
						, "Name"));
				}
				return videoId;
			}
		}
		
		/// <summary>
		/// Liest Betriebssystem-Seriennummer-Id.
		/// </summary>
		public static string OsSerialId
		{
			get
			{
				if (osSerialId == null)
				{
					osSerialId = Encode(Identifier("Win32_OperatingSystem", false
						, "SerialNumber"));
				}
				return osSerialId;
			}
		}
		
		/// <summary>
		/// Liest MAC-Id der Netzwerkkarte
		/// </summary>
		public static string MacId
		{
			get
			{
				if (macId == null)
				{
					macId = Encode(CsComputerId.GetMacId());
				}
				return macId;
			}
		}

		/// <summary>
		/// Speichert aktuelle Id in der Datei, wenn sie noch nicht 
		/// oder vom letzten Speichern verschieden ist.
		/// </summary>
		/// <returns>zuletzt gespeicherte Id; NULL wenn altuelle Id sich nicht gändert hat.</returns>
		public static string SaveChangedId()
		{
			// Null means no file, a read error or an empty file. All of these count as "changed",
			// so the ID is written.
			string id = ReadFromIni();
			if (id != CsComputerId.ID)
			{
				SaveToIni();
				// On the first save there is no previous ID, so the caller gets null just as when
				// nothing changed.
				if (id != null)
				{
					return id;
				}
			}
			return null;
		}

		/// <summary>
		/// Holt Physischen Adresse des ersten Netzwerkinterfaces,
		/// das in Betrieb und keine Tunnel-Schnittstelle ist.
		/// </summary>
		private static string GetMacId()
		{
			var niCollection = NetworkInterface.GetAllNetworkInterfaces();
			foreach (var ni in niCollection)
			{
				string id = ni.GetPhysicalAddress().ToString();
				// PhysicalAddress.ToString gives hex digits without separators, so a 6-byte MAC is
				// 12 characters. Shorter addresses are skipped.
				if (!string.IsNullOrEmpty(id) && id.Length >= 12
				    && ni.NetworkInterfaceType != NetworkInterfaceType.Tunnel
				    && ni.OperationalStatus != OperationalStatus.Down)
					return id;
			}
			// Encode of an empty string returns an empty string, so MacId is empty when no
			// interface qualifies.
			return string.Empty;
		}
		
		private static string Encode(string value)
		{
			return CsPassword.Encode(value, idLenght);
		}

		/// <summary>
		/// Bildet aus verschiedenen Eigenschaften einen hashbaren unveränderlichen <code>string</code>.
		/// Ließt die Eigenschaften aus der übergebenen ManagementObjectCollection aus.
		/// </summary>
		/// <param name="moc">Objekt, das den Hash enthält</param>
		/// <param name="wmiProperty">Eigenschaft, die den eindeutigen Hash-String enthält</param>
		/// <returns>unveränderlicher <code>string</code></returns>
		private static string GetProperty(ManagementObjectCollection moc, string wmiProperty)
		{
			string result = string.Empty;
			foreach (ManagementObject mo in moc)
			{
				if (result != string.Empty)
				{
					// the newest CPU generations are threaded and here could be more
					// than one entry (e. g. "Intel(R) Core(TM) i5 CPU M 560 @ 2.67GHz"
					// and "Intel(R) Core(TM) i5 CPU M 560 @ 2.67GHz [2]").
					// So we take the first one found which seems to be reliable.
					break;
				}
				try
				{
					// Only the first instance whose indexer does not throw is read. A null
					// property leaves the result empty.
					object prop = mo[wmiProperty];
					if (prop != null)
						result = prop.ToString();
					break;
				}
				catch
				{
				}
			}
			return result;
		}

		private static string Identifier(string wmiClass, bool stopIfFoundOne, params string[] wmiProperties)
		{
			string result = "";
			using (ManagementClass mc = new ManagementClass(wmiClass))
			{
				ManagementObjectCollection moc = mc.GetInstances();
				foreach (string wmiProperty in wmiProperties)
				{
					result += GetProperty(moc, wmiProperty);
					// This loop keeps going to the next instance only when reading the property
					// throws.
					if (stopIfFoundOne && (result != string.Empty))
						break;
				}
				// Falling back to the class name means a part is never empty. The same
				// substitution then applies on every machine lacking that value.
				if (result == string.Empty)
					result = wmiClass; // when a part of the full id can't be identified simply use the Class id
				return result;
			}
		}

		/// <summary>
		/// Speichert die ID in der Datei <code>FmInstPath.HwIdPath</code>.
		/// </summary>
		private static void SaveToIni()
		{
			try
			{
				FileIO.CreateDirectory(Path.GetDirectoryName(FmInstPath.HwIdPath));

				// The ID is written without a newline. ReadFromIni reads the first line and trims
				// it before comparing.
				using (StreamWriter writer = new StreamWriter(FmInstPath.HwIdPath, false, Encoding.Default))
				{
					// Write errors are swallowed. The file then stays unchanged and the next
					// SaveChangedId call compares against it again.
					writer.Write(CsComputerId.ID);
					writer.Close();
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Liest Id aus der Datei <code>FmInstPath.HwIdPath</code> aus.
		/// </summary>
		/// <returns></returns>
		private static string ReadFromIni()
		{
			string ret = null;

			if (!File.Exists(FmInstPath.HwIdPath))
			{
				return null;
			}

			try
			{
				using (StreamReader reader = new StreamReader(FmInstPath.HwIdPath, Encoding.Default))
				{
					ret = reader.ReadLine();
					if (!string.IsNullOrEmpty(ret))
						ret = ret.Trim();
					reader.Close();
				}
			}
			catch (Exception)
			{
			}

			return ret;
		}
	}
}
