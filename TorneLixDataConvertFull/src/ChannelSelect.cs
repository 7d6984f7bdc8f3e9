using System;
using AllaZo;
using System.Windows.Forms;

namespace TorneLixDataConvertFull
{
	/// <summary>
	/// Description résumée de ChannelSelect.
	/// </summary>
	public class ChannelSelect
	{
		private ChannelCollection listeselection;
		private Int32 Index;
		private DataStruct data;
		/// <summary>
		/// Données du dernier buffer lu sur la voie en cours.
		/// </summary>
		public DataStruct Data  
		{
			get 
			{
				return data;
			} 
		}
	
		/// <summary>
		/// Liste des voies sélectionnées.
		/// </summary>
		public ChannelCollection ListeChannel 
		{ 
			get
			{
				return listeselection;
			} 
		}

		/// <summary>
		/// Demande la lecture du buffer suivant sur le canal en cours, puis passe au canal sélectionné suivant lorsque celui-ci est épuisé.
		/// </summary>
		public Boolean ReadBuffer()
		{
			// Reading stops when the entry at Index is null, which ChannelCollection's indexer is
			// relied on to return past the last channel; Index is never reset here, only by
			// initialisation.
			if (listeselection[Index] != null)
			{
				if (listeselection[Index].ReadBuffer())
				{
					this.data = listeselection[Index].Data;
					return true;
				}
				else 
				{
					// A channel whose ReadBuffer returns false is exhausted; skip to the next one
					// and recurse, so empty channels are passed over until one yields data.
					Index++;
					return this.ReadBuffer();
				}
				
				
			} 
			else 
			{
			
				return false;
			}
		}
		/// <summary>
		/// Initialise la lecture pour chaque canal sélectionné.
		/// </summary>
		public void initialisation()
		{
			// Index must return to zero before a new pass.
			Index =0;
			foreach (Channel c in listeselection)
			{
				c.initialisation();
				
			}

	

		}
		/// <summary>
		/// ferme le fichier de données du canal en cours.
		/// </summary>
		public void CloseFileData()
		{
			if (listeselection[Index] != null)
				listeselection[Index].CloseFileData();
		}

		public ChannelSelect()
		{
			this.listeselection = new ChannelCollection();
			this.Index =0;
		}


	}
}
