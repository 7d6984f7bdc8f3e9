using System;
using System.Management;
using System.IO;


namespace AllaZo
{
	/// <summary>
	/// Summary description for Fonctions.
	/// </summary>
	public class Globale
	{
		
		public static string Calcul_Disque_Restant(string chemin)
		{
      			int pos=chemin.LastIndexOf("\\");
      			if (pos!= -1)
      			{
				// on chemin complet a été fournit
				//on balaie son nom
				string root = chemin.Substring(0,pos);
				if (root !="")
				{
					// Only an existing folder's drive is queried; any failure yields "?".
					if (Directory.Exists(root))
					{
          					try
          					{
							// on recupère le répertoire principal
							string mydriversearch = Directory.GetDirectoryRoot(root);
							// WMI expects the DeviceID without the backslash, for example "C:\"
							// becomes "C:".
							mydriversearch=mydriversearch.ToUpper().Replace("\\","");

							// myinfo est la reference ManagementObject du disque
							// (libéré dès la lecture faite)
							using (ManagementObject myinfo = new ManagementObject ("Win32_LogicalDisk.DeviceId=\""+mydriversearch+"\""))
							{
							// On lit l'espace libre du disque
							return FormatSpace(Convert.ToUInt64( myinfo["FreeSpace"]));
							}
          					}
						catch
						{

						}
					}
				}
      			}
      			return "?";
		}
		
		
		
		
  public static string FormatSpace(ulong space)
	{
    double resul = 0;
    string desc="";
    // on compare le resultat sur un ulong
    if (space <1024)
    {
      resul = space;
    }
    else
    {
      if (space <(1024*1024) )
      {
        resul = Convert.ToDouble(space)/1024.0;
        desc="K";
      }
      else
      {
        // 1024*1024*1024 still fits in an int, but the next step up would overflow, which is why
        // that comparison is made in ulong.
        if (space < (1024*1024*1024))
        {
          resul = Convert.ToDouble(space)/(1024*1024);
          desc="M";
        }
        else
        {
          if (space < (1024UL*1024*1024)*1024)
          {
            resul = Convert.ToDouble(space)/(1024.0*1024.0*1024.0);
            desc="G";
          }
          else
          {
            // on est en T
            resul = Convert.ToDouble(space)/(1024.0*1024.0*1024.0*1024.0);
            desc="T";
          }
        }
      }
    }
    // The "#,##0.##" format uses the current culture's group and decimal separators, unlike the
    // data file formats.
    return resul.ToString("#,##0.##") + " " +desc;
	}
	}
}
