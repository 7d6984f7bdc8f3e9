// Stand-in pour WMI (System.Management), que Mono n'implémente pas : seul
// Win32_LogicalDisk.DeviceId="..." et sa propriété FreeSpace, lus sur System.IO.DriveInfo.
using System;
using System.IO;

namespace System.Management
{
	/// <summary>
	/// objet WMI désigné par son chemin
	/// </summary>
	public class ManagementObject : IDisposable
	{
		private string deviceid;

		public ManagementObject(string path)
		{
			// on garde le DeviceId placé entre guillemets
			int debut = path.IndexOf('"') + 1;
			deviceid = path.Substring(debut, path.LastIndexOf('"') - debut);
		}
		/// <summary>
		/// valeur d'une propriété du disque
		/// </summary>
		public object this[string propertyName]
		{
			get
			{
				if (propertyName != "FreeSpace")
					throw new ArgumentException(propertyName);
				foreach (DriveInfo disque in DriveInfo.GetDrives())
				{
					// "C:\" sous Windows se nomme "C:" pour WMI, "/" reste "/"
					if (disque.Name.TrimEnd('\\') == deviceid)
						return (ulong)disque.TotalFreeSpace;
				}
				throw new DriveNotFoundException(deviceid);
			}
		}
		/// <summary>
		/// rien à libérer : le stand-in ne garde aucune ressource
		/// </summary>
		public void Dispose()
		{
		}
	}
}
