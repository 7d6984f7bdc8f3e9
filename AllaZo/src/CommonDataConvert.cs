using System;
using System.IO;
using System.Text;
using System.Globalization;
namespace AllaZo
{
  /// <summary>
  /// donnée pour les entetes de fichier dat
  /// </summary>
  public struct DATFile
    {
		// taille de l'entete d'une donnée
		public const int taille_paquet_data = 12;
		// taille de l'entete d'une donnée gps
		public const int taille_paquet_gps = 20;
		/// date du début de la prise de données
		public DateTime debut;
		/// date de fin de la prise de données
		public DateTime fin;
		/// taille du fichier
		public long File_size;
		// savoir si l'on est sur une donnée gps ou pas
		public bool type;

		/// <summary>
		/// retourne le nombre de données se trouvant dans le fichier
		/// </summary>
		public long GetNbData()
		{
			// The count assumes the file holds only whole packets; a partial packet at the end is
			// dropped by integer division.
			if (type)
				return File_size/taille_paquet_gps;
			else 
				return File_size/taille_paquet_data;
			
		}
    }
  /// <summary>
  /// donnée pour les entetes de fichier dsc
  /// </summary>
  public struct DSCFile
    {
		/// numéro du canal
		public int num_channel;
		/// nom du canal
		public string name_channel;
		/// unité du canal
		public string unit_channel;
		/// coefficient multiplicateur
		public float factor;
		/// valeur ajoutée
		public float add;
		/// type de donnée : 0 entier, 1 réel, 2 GPS
		public int type;
		/// indique une erreur de lecture du fichier
		public bool erreur;
    }
  /// <summary>
  /// position GPS d'une donnée
  /// </summary>
  public struct GPSData
    {
		public double latitude;
		public double longitude;
		public double altitude;
		/// indique si l'altitude est renseignée
		public bool altitudeval;
    }
  /// <summary>
  /// donnée lue dans un fichier dat
  /// </summary>
  public struct DataStruct
    {
		public int seconde;
		public int microseconde;
		/// type de donnée, celui du fichier dsc
		public int type;
		public float valeur;
		public short flag;
		/// indique que la donnée est présente sur la ligne écrite
		public bool DataPresent;
		public GPSData GPS;
    }
  /// <summary>
  /// permet les diverses lecture dans les fichiers des données
  /// </summary>
  public class FileDecode
    {
    /// <summary>
    /// cette fonction permet de recupérer les informations contenues dans une entête de fichier de configuration
    /// </summary>
    /// <param name="filename">fichier depuis lequel nous devons recupérer les entêtes</param>
    /// <returns>les informations recupérées</returns>
	public static DSCFile GetInfoFileDSC(FileInfo filename)
    	{
      		DSCFile result = new DSCFile ();
		if (filename.Extension == ".dsc")
		{
			Stream myfile = null;
        		 try
        		 {	// on ouvre le fichier
               			myfile = filename.OpenRead();
               			BinaryReader br = new BinaryReader(myfile);
               			result.num_channel		=br.ReadInt32();
					// The name and unit fields are each 52 bytes, NUL-padded.
					result.name_channel =  Encoding.UTF8.GetString(br.ReadBytes(52));
				// If a field contains no NUL, IndexOf returns -1 and Substring throws, so the
				// whole description is marked erreur.
				result.name_channel = result.name_channel.Substring(0,result.name_channel.IndexOf ("\0"));
					result.unit_channel = Encoding.UTF8.GetString(br.ReadBytes(52));
				result.unit_channel = result.unit_channel.Substring(0,result.unit_channel.IndexOf ("\0"));
               			result.factor    		=br.ReadSingle();
               			result.add          	=br.ReadSingle();
               			result.type        	=br.ReadInt32();
          		}
        		catch
        		{
				// Fields read before the failure keep their values, so the caller should check
				// erreur before using the result.
				result.erreur = true;
          		}
			finally
			{
				// le fichier est fermé, lu ou non
				if (myfile != null) myfile.Close();
			}
			}
		return result;
    	}
	/// <summary>
	/// cette fonction permet de recupérer les informations contenues dans une entête de fichier de donnée
	/// </summary>
	/// <param name="myfileinfo">fichier depuis lequel nous devons recupérer les entêtes</param>
	/// <returns>les informations recupérées</returns>
	public static DATFile GetInfoFileData(FileInfo myfileinfo,int numchan)
		{
			DATFile result = new DATFile();
			if (myfileinfo.Extension == ".dat")
			{
				int seconde;
				int microseconde;
				int taille;

				// The packet size is picked from the channel number, not from the .dsc type, so
				// the two must agree.
				if (numchan == Config.ChannelGps)
				{
					taille = DATFile.taille_paquet_gps;
					result.type = true;
				}
				else
				{
					taille = DATFile.taille_paquet_data;
					result.type = false;
				}
				Stream myfile = null;
				try
	 			{
					myfile = File.OpenRead(myfileinfo.FullName);
					BinaryReader br = new BinaryReader(myfile);
					seconde = br.ReadInt32();
					microseconde = br.ReadInt32();

					result.debut = ConvertDateToDateTime(seconde,microseconde);

					// on se positionne au dernier paquet d'informations pour sa lecture
					myfile.Seek(-taille,SeekOrigin.End);
					br = new BinaryReader(myfile);
					seconde = br.ReadInt32();
					microseconde = br.ReadInt32();

					result.fin = ConvertDateToDateTime(seconde,microseconde);
					// File_size is set last, so a read failure leaves it at 0 and GetNbData
					// returns 0.
					result.File_size = myfileinfo.Length;
	 			}
				catch
	 			{
			
	 			}
				finally
				{
					// le fichier est fermé, lu ou non
					if (myfile != null) myfile.Close();
				}
			}
			return result;
		}
	/// <summary>
	/// permet de convertir un champs seconde,microseconde en date
	/// </summary>
	    public static DateTime ConvertDateToDateTime(int seconde,int microseconde)
	    {
	  	// suppression des bits de status
		  	microseconde = microseconde &0x000FFFFF;
		  	// Keeping the low 20 bits gives up to 1,048,575 µs; dividing by 1000 gives
		  	// milliseconds, for example 500000 µs becomes 500 ms.
		  	double mytemps=Convert.ToDouble(microseconde)/1000;
	      	DateTime mydate = new DateTime(1970,1,1,new GregorianCalendar());
		  	mydate = mydate.AddSeconds(seconde);
		  	mydate = mydate.AddMilliseconds(mytemps);
		  	return mydate;
	    }
	    /// <summary>
	    /// permet de convertir un champs seconde,microseconde en date
	    /// au format date de Microsoft Excel
	    /// </summary>
	    public static double ConvertDateToLong(int seconde,int microseconde)
	    {
	      	double longdate = Convert.ToDouble(seconde);
	  	// The microsecond field is not masked here, so callers must pass it after the status bits
	  	// have been removed, as ReadData does.
	  	longdate+=Convert.ToDouble(microseconde)/1000000;
			longdate/=86400;
			// Adding the day count between the 1899-12-30 spreadsheet epoch and the Unix epoch
			// turns Unix time into a spreadsheet day; for example 86400 s becomes 1 + 25569 =
			// 25570.
			longdate+=Config.OffsetDate;
				return longdate;
    	}
	    /// <summary>
	    /// récupère le flag de retour à zero au niveau des data
	    /// </summary>
	    private static short FlagReturn(int microseconde)
	    {
	        return Convert.ToInt16((microseconde & 0xE0000000)>>29);
	    }
  /// <summary> 
	/// lit les données depuis les buffers dans la structure de données interne
	/// </summary>
    public static bool ReadData(BinaryReader br,ref DataStruct Data,DSCFile infodsc)
    {
	    	try
	    	{
				Data.seconde= br.ReadInt32();
				Data.microseconde= br.ReadInt32();
				Data.type = infodsc.type;
				if (infodsc.type == 2)
				{
					// Longitude is stored before latitude in the record, and both are in
					// millionths of a degree; for example 48856600 becomes 48.8566.
					Data.GPS.longitude = br.ReadInt32()/1000000d;
	     				Data.GPS.latitude = br.ReadInt32()/1000000d;
	     				int altitWord = br.ReadInt32();
	     				// Int32.MaxValue means no altitude was recorded; any other value is in
	     				// tenths of a metre.
	     				if (altitWord != Int32.MaxValue)
	     				{
        					Data.GPS.altitudeval = true;
	        				Data.GPS.altitude = altitWord/ 10d;
	     				}
	     				else
	        				Data.GPS.altitudeval = false;
				}
				else
				{
				// Type 0 stores a raw integer and other types store a float; both are then scaled
				// as value × factor + add.
				if (infodsc.type == 0)
	        			Data.valeur = Convert.ToSingle(br.ReadInt32());
				else
	        			Data.valeur = br.ReadSingle();
				// compte tenu du calcul
				// v = (*data*f)+a;
	    			Data.valeur =Data.valeur*infodsc.factor + infodsc.add;
				}
	    			// The top three bits of the microsecond word hold the flag (0 to 7). They are
	    			// read before the mask below removes them.
	    			Data.flag = Convert.ToInt16((Data.microseconde >>29)&0x7);
				Data.microseconde = Data.microseconde & 0x000FFFFF;
				return true;
			}
		catch
		{
			return false;
		}
	}
	}
	}
