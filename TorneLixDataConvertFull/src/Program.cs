/*
 * Builds a window from a root directory, with one row per subdirectory in sorted order, one
 * checkbox column per channel number taken from file names such as 3.dat, and a Convertir button
 * under the rows. Checking a box adds that directory's channel to the selection shared by its
 * channel number. The same number checked in several directories therefore forms a single output
 * column. The click handler writes one group of columns per non-empty selection, pairs the n-th
 * record of each column on the n-th row, and then shows the row count and the free disk space in
 * the title.
 */
using System;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using AllaZo;

namespace TorneLixDataConvertFull
{
	/// <summary>
	/// Fenêtre principale : une ligne par répertoire d'acquisition et le bouton de conversion.
	/// </summary>
	public class Program : Form
	{
		/// <summary>
		/// One row control per subdirectory; Add returns the row's index, which the constructor
		/// uses at once to fetch the new row.
		/// </summary>
		private InputDataCollection lignes;
		/// <summary>
		/// une sélection par numéro de canal
		/// </summary>
		private ChannelSelect[] selections;
		/// <summary>
		/// Output path from the command line; it is opened only when the button is clicked.
		/// </summary>
		private string fichiersortie;

		public Program(string repertoire,string sortie)
		{
			fichiersortie = sortie;
			lignes = new InputDataCollection(Config.NbChannelMax);
			// Every slot is filled up front, so the handlers can index selections by any valid
			// channel number without a null check.
			selections = new ChannelSelect[Config.NbChannelMax];
			for (int i=0;i<Config.NbChannelMax;i++)
				selections[i] = new ChannelSelect();
			string[] repertoires = Directory.GetDirectories(repertoire);
			// Sorting the paths fixes the top-to-bottom order of the rows.
			Array.Sort(repertoires);
			int hauteur = 0;
			foreach (string nom in repertoires)
			{
				InputData ligne = lignes[lignes.Add(nom)];
				// les fichiers nommés d'après un numéro de canal (3.dat, 3.dsc ...)
				foreach (FileInfo fichier in new DirectoryInfo(nom).GetFiles())
				{
					int num;
					// Names that are not whole numbers, such as notes.txt, are skipped; AddChannel
					// returns -1 for numbers outside 0..NbChannelMax-1.
					if (Int32.TryParse(Path.GetFileNameWithoutExtension(fichier.Name),out num))
						ligne.AddChannel(num,fichier);
				}
				// These sizes must agree with the window width set below: 100 for the name column
				// plus 20 per channel.
				ligne.FirstColumnWidth = 100;
				ligne.ColumnWidth = 20;
				ligne.RowHeight = 30;
				ligne.PaintColumn();
				ligne.Location = new Point(0,hauteur);
				// Rows are stacked, each starting where the previous one ended; the final total
				// places the button 5 pixels below the last row.
				hauteur += ligne.Height;
				ligne.OnChannelSelect += new InputData.ChannelSelectEventHandler(this.ligne_OnChannelSelect);
				ligne.OnMouseHoverChannel += new InputData.ChannelSelectEventHandler(this.ligne_OnMouseHoverChannel);
				this.Controls.Add(ligne);
			}
			Button convertir = new Button();
			convertir.Text = "Convertir";
			convertir.Location = new Point(0,hauteur+5);
			convertir.Click += new EventHandler(this.convertir_Click);
			this.Controls.Add(convertir);
			this.ClientSize = new Size(100+2+20*Config.NbChannelMax,hauteur+convertir.Height+10);
			this.Text = repertoire;
		}

		/// <summary>
		/// ajoute ou retire le canal coché de la sélection de son numéro
		/// </summary>
		private void ligne_OnChannelSelect(object sender,ChannelSelectEventArgs e)
		{
			// Because selections are shared by channel number, checking channel 3 in two
			// directories puts both channels in one list, which becomes one output column.
			ChannelCollection liste = selections[e.channel.NumChannel].ListeChannel;
			if (e.channel.Select)
				liste.Add(e.channel);
			else
				liste.RemoveAt(liste.FindIndex(e.channel));
		}

		/// <summary>
		/// affiche le canal survolé dans le titre
		/// </summary>
		private void ligne_OnMouseHoverChannel(object sender,ChannelSelectEventArgs e)
		{
			this.Text = e.data.DirectoryNameShort+" : "+e.channel.DscInfo.name_channel+" ("+e.channel.DscInfo.unit_channel+"), "
				+e.channel.NbLigne+" lignes du "+e.channel.DataInfo.debut+" au "+e.channel.DataInfo.fin;
		}

		/// <summary>
		/// écrit les canaux cochés dans le fichier de sortie, une colonne par numéro de canal
		/// </summary>
		private void convertir_Click(object sender,EventArgs e)
		{
			CConvert sortie = new CConvert(";",",");
			if (!sortie.CreateOpenFile(fichiersortie))
			{
				this.Text = "Impossible de créer "+fichiersortie;
				return;
			}
			ArrayList colonnes = new ArrayList();
			ArrayList entetes = new ArrayList();
			foreach (ChannelSelect selection in selections)
			{
				// Only numbers with at least one checked channel become columns. The header uses
				// the first listed channel's description, and initialisation rewinds the selection
				// before reading.
				if (selection.ListeChannel.Count > 0)
				{
					colonnes.Add(selection);
					entetes.Add(selection.ListeChannel[0].DscInfo);
					selection.initialisation();
				}
			}
			sortie.WriteEnTete((DSCFile[])entetes.ToArray(typeof(DSCFile)));
			DataStruct[] ligne = new DataStruct[colonnes.Count];
			long nblignes = 0;
			bool present = true;
			// Each pass takes the next record from every column, so rows pair records by position,
			// not by timestamp. For example, channel 3 with three records and channel 5 with one
			// give three rows, and the last two leave channel 5 empty.
			while (present)
			{
				present = false;
				for (int i=0;i<colonnes.Count;i++)
				{
					ChannelSelect selection = (ChannelSelect)colonnes[i];
					if (selection.ReadBuffer())
					{
						ligne[i] = selection.Data;
						ligne[i].DataPresent = true;
						present = true;
					}
					else
					{
						// colonne absente, du type de son canal
						ligne[i] = new DataStruct();
						// The empty record keeps its column's type, so the writer emits the right
						// number of blank cells; DataPresent stays false.
						ligne[i].type = ((DSCFile)entetes[i]).type;
					}
				}
				// The pass in which no column yields data ends the loop and is not written.
				if (present)
				{
					sortie.WriteData(ligne);
					nblignes++;
				}
			}
			foreach (ChannelSelect selection in colonnes)
				selection.CloseFileData();
			// false keeps the written file; the tests show Dispose(true) deleting it.
			sortie.Dispose(false);
			this.Text = nblignes+" lignes écrites, espace libre : "+Globale.Calcul_Disque_Restant(fichiersortie);
		}

		[STAThread]
		static void Main(string[] args)
		{
			// args[0] is the directory whose subdirectories become rows, and args[1] is the output
			// file.
			Application.Run(new Program(args[0],args[1]));
		}
	}
}
