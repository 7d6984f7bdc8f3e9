using System;
using System.IO;
using System.Text;
using System.Globalization;

namespace AllaZo
{
/// <summary>
/// symbolise un écrivain vers une fichiers au format ASCII
/// </summary>
	public class CConvert
	{
    /// <summary> fichier en sortie </summary>
    protected StreamWriter OutputFile;
    /// <summary>  Nom du fichier en sortie </summary>
		private String OutputFileName;
    /// <summary> séparateur utilisé </summary>
    protected String separator;
		/// <summary>Format de data</summary>
		private NumberFormatInfo formatdate;
		/// <summary>Format de valeurs</summary>
		private NumberFormatInfo formatvaleur;

		public CConvert()
		{
		}

		public CConvert(String separateur,String decimalseparator)
		{
			// Without this constructor's setup the number formats stay null, so ToString falls
			// back to the current culture's decimal separator and grouping.
			separator = separateur;
      			formatdate = new NumberFormatInfo();
			formatdate.NumberDecimalSeparator = decimalseparator;
			// A decimal-digit count does not affect "G17" or "G9" output; precision comes from the
			// format strings used in WriteData.
			formatdate.NumberDecimalDigits=12;
			// An empty group separator keeps thousands separators out of values, so they cannot
			// collide with the field separator.
			formatdate.NumberGroupSeparator = "";
			formatvaleur = new NumberFormatInfo();
			formatvaleur.NumberDecimalSeparator = decimalseparator;
			formatvaleur.NumberDecimalDigits=8;
			formatvaleur.NumberGroupSeparator = "";
		}

		/// <summary>Crée un fichier en sortie 
		/// <param name="outputnamefile">Nom du fichier</param>
		/// </summary>
		public bool CreateOpenFile(String outputnamefile)
		{
			// Any failure to open the file is reported only as false; the exception is discarded
			// and OutputFile keeps its previous value.
			try
			{
				// we open the file
				OutputFile = new StreamWriter(outputnamefile,false,Encoding.Default);
				OutputFileName = outputnamefile;
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>Ecrit les entetes du fichier Ascci
		/// <param name="infos">données </param>
		/// </summary>
		/// 
		public void WriteEnTete(DSCFile[] infos)
		{
			string ligne="";
			
			if ( infos != null)
			{
				foreach (DSCFile channel in infos)
				{
					// A GPS channel takes five header columns (flag, date, latitude, longitude,
					// altitude), and every other channel takes three, matching the fields
					// WriteData emits for each channel.
					if (channel.type == 2)
					{
						ligne += "Flag GPS";
						ligne += separator;
						ligne += "Date GPS";
						ligne += separator;
						ligne += "Latitude (°)";
						ligne += separator;
						ligne += "Longitude (°)";
						ligne += separator;
						ligne += "Altitude (M)";

					}
					else
					{
						// Channel numbers are stored from zero and shown from one, so channel 0 is
						// labelled "ADC Flag 1".
						ligne += "ADC Flag "+(channel.num_channel+1);
						ligne += separator;
						ligne += "ADC Date " +(channel.num_channel+1);
						ligne += separator;
						ligne += channel.name_channel+" ("+channel.unit_channel+")" ;
					}
					// Each channel's group ends with a separator, so the line ends with a trailing
					// separator, as in WriteData.
					ligne += separator;
				}
			}
			// With a null array the header is written as an empty line.
			OutputFile.WriteLine(ligne);
		}

		/// <summary>Converti un char array en string (\0 closed)
		/// <param name="valeur">chaine de char</param>
		/// </summary>
		/// 
		public static string CharArrayToString(char[] valeur)
		{
			string result = "";
			foreach(char myval in valeur)
			{
				// The first NUL ends the string, so any bytes after it are ignored.
				if (myval == 0)
					return result;
				result += myval;
			}
			return result;
		}

		/// <summary>Ecrit les données dans OutputFile
		/// <param name="mydata">données </param>
		/// </summary>
		/// 
		public void WriteData(DataStruct[] mydata)
		{
			string ligne ="";
			
			// on décompose les données dans le fichier ascii
      
			foreach (DataStruct data in mydata)
			{
        			if (data.DataPresent)
        			{	
					// Each present sample writes flag, date, then its values, in the same column
					// order as the header from WriteEnTete.
					ligne += data.flag;
					ligne +=separator;
						
					// The date is written as a spreadsheet day number; "G17" keeps every digit of
					// the double, so sub-second time survives.
					ligne +=FileDecode.ConvertDateToLong(data.seconde,data.microseconde).ToString("G17",formatdate);
					
					ligne +=separator;
					// on vérifie si on tombe sur un GPS ou non
					if (data.type==2)
					{
						ligne +=data.GPS.latitude.ToString("G9",formatvaleur);
						ligne +=separator;
						ligne +=data.GPS.longitude.ToString("G9",formatvaleur);
						ligne +=separator;
						// When no altitude was recorded, the field is left empty but its separator
						// is still written, so the columns stay aligned.
						if (data.GPS.altitudeval)
						{
							ligne +=data.GPS.altitude.ToString("G9",formatvaleur);
						}
					}
					else
					{
						// il s'agit d'une valeur normale
						ligne +=data.valeur.ToString("G9",formatvaleur);
					}
					ligne +=separator;
				}
				else
				{
					// A channel with no sample on this line still writes one separator per column
					// (three, or five for GPS), so later channels stay in their own columns.
					ligne +=separator;
					ligne +=separator;
					ligne +=separator;
					if (data.type==2)
					{
						// on est sur un GPS
						ligne +=separator;
						ligne +=separator;
          				}
        			}
			}
			// on place la ligne dans le fichier
			OutputFile.WriteLine(ligne);
		}
/// <summary>
/// ferme le fichier en cours
/// </summary>
/// <param name="delete">supprime le fichier</param>
    public void Dispose(bool delete)
    {
      	// If no file was ever opened, nothing is closed or deleted.
      	if (OutputFile!= null)
	{
		OutputFile.Close();
		// Delete is used to drop a partly written output file after it has been closed.
		if (delete)
		File.Delete(OutputFileName);
	}
    }
	}
/// <summary>
/// spécialisation pour les fichiers ASCII
/// </summary>
public class ASCIIConvert:CConvert
{
	public ASCIIConvert(String namefile)
	{
		// champs séparés par une tabulation, nombres au format de la culture en cours
		separator = "\t";
		CreateOpenFile(namefile);
	}
}
}
