using System;
using System.Collections.Specialized;
using System.IO;


namespace AllaZo
{
	/// <summary>
	/// Classe qui represente un canal
	/// </summary>
	public class Channel
	{
    /// <summary>
    /// indiques les paramètres d'entrée du canal
    /// </summary>
    public InputData inputdata;
    /// <summary>
    /// numéro du channel
    /// </summary>
		private int numchannel;
		/// <summary>
		/// Liste des noms des fichiers contenant les données
		/// </summary>
		private StringCollection filenames;
		/// <summary>
		/// liste des fichiers de configuration
		/// </summary>
		private StringCollection configname;
		/// <summary>
		/// nombre de lignes contenues dans le canal
		/// </summary>
		private long nbligne;
		/// <summary>
		/// indique si le canal est selectionné pour extraction
		/// </summary>
		private bool select;
    		/// <summary>
    		/// symbolise le numéro de fichier en cours
    		/// </summary>
		public int numfile;
    		/// <summary>
    		/// representation du buffer de fichier associé au canal
    		/// </summary>
		private BinaryReader FileBuffer;
    		/// <summary>
    		/// Représente la donnée en cours lecture
    		/// </summary>
		public DataStruct Data;
    		/// <summary> 
    		/// information sur entete du fichier des données 
    		/// </summary>
		private DATFile datainfo;
    		/// <summary>
    		/// information sur l'entete du fichier de configuration
    		/// </summary>
		private DSCFile dscinfo;
    		/// <summary>
    		/// Obtient ou définit l'etat de selection du canal
    		/// </summary>
		public bool Select
		{	
			get{ return select;}
			set{select = value;}
		}
    		/// <summary>
    		/// Nombre de lignes de données contenues dans le canal
    		/// </summary>
		public long NbLigne
		{
			get{return nbligne;}
		}
		/// <summary>
    		/// meta information sur les entetes dat
    		/// </summary>
		public DATFile DataInfo
		{
			get{return datainfo;}
		}
    		/// <summary>
    		/// meta information sur les entetes dsc
    		/// </summary>
		public DSCFile DscInfo
		{
			get{return dscinfo;}
		}
    		/// <summary>
    		/// Obtient la collection des noms de fichiers appartenant au canal
    		/// </summary>
		public StringCollection FileNames
		{
			get{return filenames;}
		}
    		/// <summary>
    		/// Obtient le numéro du canal
    		/// </summary>
		public int NumChannel
		{
			get{return numchannel;}
		}

		/// <summary>
		/// A channel always starts with no files, a line count of zero and the file cursor on its
		/// first file.
		/// </summary>
		public Channel(int numchannel,InputData dataessai)
		{
			this.numchannel = numchannel;
			filenames = new StringCollection();
			configname = new StringCollection();
			inputdata= dataessai;
			nbligne= 0;
      			numfile = 0;
		}


		public Channel(int numchannel)
		{
			this.numchannel = numchannel;
			filenames = new StringCollection();
			configname = new StringCollection();
			inputdata = null;
			nbligne=0;
      			numfile = 0;
		}

    		/// <summary>
    		/// initialise le canal pour la lecture des données
    		/// </summary>
		public void initialisation()
		{
      			numfile = 0;
      }
    		/// <summary>
    		/// Ajoute un fichier au collection des fichiers
    		/// </summary>
		public void AddFile(FileInfo filename)
		{
			// The same .dat path is never added twice, which would double-count its lines.
			if (! filenames.Contains(filename.FullName))
			{
				// Files that are neither .dat nor .dsc are ignored.
				RecupInfoFichier(filename);
			}
		}
    		/// <summary>
    		/// methode interne de traitement d'un fichier en fonction de l'extension
    		/// </summary>
		private void RecupInfoFichier(FileInfo filename)
		{
			if (filename.Extension == ".dat")
			{
				filenames.Add(filename.FullName);
				// il s'agit d'un fichier de donnée
				datainfo = FileDecode.GetInfoFileData(filename,numchannel);
				// Each added .dat file adds to the line total, but DataInfo keeps only the header
				// of the last file added.
				nbligne +=DataInfo.GetNbData();
			}
			else
			{
				if (filename.Extension == ".dsc")
				{
					// il s'agit d'un fichier de description
					configname.Add(filename.FullName);
					// Only the last .dsc file read is kept; ReadBuffer decodes every data file
					// with it.
					dscinfo = FileDecode.GetInfoFileDSC(filename);
				}
			}
		}
    		/// <summary>
    		/// Ouvre le fichier de données en cours
    		/// </summary>
		private void OpenFileData()
		{
			// Any reader still open is closed before the next file is opened, so only one handle
			// per channel is open at a time.
			if (FileBuffer!= null)
				FileBuffer.Close();
			// Once numfile has run past the last file, FileBuffer stays null and ReadBuffer
			// reports the end of the channel.
			if (numfile<filenames.Count)
			{
        				FileBuffer = new BinaryReader(File.OpenRead(filenames[numfile]));
			}
		}
    		/// <summary>
    		/// ferme le fichier de clature
    		/// </summary>
		public void CloseFileData()
		{
			if (FileBuffer!=null)
			{
				FileBuffer.Close();
				FileBuffer = null;
			}
		}
    		/// <summary>
    		/// Permet de recupérer les données de la prochaine donnée qui doit être extraite
    		/// </summary>
		public bool ReadBuffer()
		{
			Data = new DataStruct();
			// Once the stream of the current file is used up, reading moves on to the next file in
			// the list.
			if ((FileBuffer != null)&&(FileBuffer.BaseStream.Position>=FileBuffer.BaseStream.Length))
			{
				CloseFileData();
				numfile++;
			}
			if (FileBuffer == null)	OpenFileData();
				
			if (FileBuffer != null)
			{
			// on vérifie si on n'est pas en fin de fichier
				if (!FileDecode.ReadData(FileBuffer,ref Data,DscInfo)) return ReadBuffer();
			}
			else return false;
			
			return true;
		}	
			
	}
		/// <summary>
		/// The list is kept sorted by the start date of each channel's data file, in ascending
		/// order.
		/// </summary>
		public class ChannelCollection:System.Collections.ArrayList
		{
			/// <summary>
			/// constructeur de la classe channelcollection
			/// </summary>
			public ChannelCollection()
			{
				// on fixe le nombre de channel a 25
				Capacity = Config.NbChannelMax;
			}
			/// <summary>
			/// Obtient ou définit l'index en cours
			/// </summary>
			public Channel this[int index]
			{
				get
				{
					// An index past the end yields null rather than an exception; a negative index
					// still throws.
					if (index < base.Count)
						return (Channel)base[index];
					else return null;
				}
			}
			/// <summary>
			/// ajoute un élément à la collection
			/// </summary>
			public void Add(Channel myselectchannel)
			{
				// on prépare le terrain
				int pos=base.Count;
				// durant qu'il n'est pas inseré
				while (pos>=0)
				{
					// on inverse la boucle de recherche
					pos--;
					// on teste si il s'agit du premier element
					if (pos>=0)
					{
						// on traite la condition que la date de début de fichier de la donnée
						// est plus grande que celle de l'élément recherché
						if (DateTime.Compare(((Channel)base[pos]).DataInfo.debut,myselectchannel.DataInfo.debut)>0) continue;
					}
					// on insère l'objet dans la liste
					base.Insert(pos+1,myselectchannel);
					pos = -1;
				}				
			}
			/// <summary>
			/// ajoute un canal à la collection fournit un numéro de canal
			/// </summary>
			/// <param name = "numchannel">numéro du canal</param>
			public void Add(int numchannel)
			{
				// A channel built this way has no files, so its DataInfo.debut is the default
				// DateTime and it sorts before any channel whose data has been read.
				Add(new Channel(numchannel));
			}
			/// <summary>
			/// recherche un canal cherché dans une liste et retourne l'index de celui-ci
			/// </summary>
			public int FindIndex(Channel myselectchannel)
			{
				// on balaie tous les canaux présent dans la collection
				for (int i=0;i<this.Count;i++)
				{
					// on extrait le canal pour éviter des accès à chaque test
					Channel mychan = this[i];
					// on teste l'égalité des canaux
					if (myselectchannel.Equals(mychan))
					{
						// si c'est le cas, on retourne la postion
						return i;
					}
				}
				// si le canal n'a pas été trouvé, on retourne la valeur -1
				return -1;
			}
		}
}
