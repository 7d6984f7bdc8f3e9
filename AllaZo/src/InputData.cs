using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Drawing;

namespace AllaZo
{
	/// <summary>
	/// Summary description for InputData.
	/// </summary>
	public class InputData : UserControl
	{
		#region "delegate et evenements"
		public delegate void ChannelSelectEventHandler(object sender,ChannelSelectEventArgs e);

		public event ChannelSelectEventHandler OnChannelSelect;
		public event ChannelSelectEventHandler OnMouseHoverChannel;

		#endregion

		#region "proprietes"

		/// <summary>
		/// Obtient le nom du repertoire associé
		/// </summary>
		public string DirectoryName
		{
			get{return directoryname;}
		}
		/// <summary>
		/// Obtient le nom du répertoire court
		/// </summary>
		public string DirectoryNameShort
		{
			get
			{
				return this.labeldate.Text;
			}
		}
		/// <summary>
		/// Obtient les canaux
		/// </summary>
		public Channel[] Channels
		{
			get
			{
				return channels;
			}
		}
		/// <summary>
		/// Booleen indiquant que l'on a fini de peindre
		/// </summary>
		public bool IsPaint
		{
			get
			{
				return ispaint;
			}
		}
		/// <summary>
		/// Obtient le nombre de canal
		/// </summary>
		public int NbChannel
		{
			get
			{
				return nbchannel;
			}
		}
		/// <summary>
		/// Obtient ou définit la couleur1
		/// </summary>
		public Color FirstColor
		{
			get
			{
				return colors[0];
			}
			set
			{
				colors[0] = value;
			}
		}
		/// <summary>
		/// Obtient ou définit la couleur alternate
		/// </summary>
		public Color AlternatingColor
		{
			get
			{
				return colors[1];
			}
			set
			{
				colors[1] = value;
			}
		}
		/// <summary>
		/// obtient ou définit la largeur de colonne
		/// </summary>
		public int ColumnWidth
		{
			get
			{
				return columnwidth;
			}
			set
			{
				columnwidth = value;
			}
		}
		/// <summary>
		/// obtient ou définit la largeur de la première colonne
		/// </summary>
		public int FirstColumnWidth
		{
			get
			{
				return firstcolumnwidth;
			}
			set
			{
				firstcolumnwidth = value;
			}
		}
		/// <summary>
		/// Permet de connaitre la hauteur de la ligne
		/// </summary>
		public int RowHeight
		{
			get
			{
				return rowheight;
			}
			set
			{
				rowheight = value;
			}
		}
		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip infodetail;
		private System.Windows.Forms.Panel panelgeneral;
		private System.Windows.Forms.Label labeldate;
    	/// <summary>
    	/// Indicateur pour le chemin d'accès des répertoires
    	/// </summary>
		private string directoryname;
    	/// <summary>
    	/// nom des canaux
    	/// </summary>
		private Channel[] channels;
    	/// <summary>
    	/// indicateur de peinture terminée
    	/// </summary>
		private bool ispaint;
    	/// <summary>
    	/// nombre de canaux associés
    	/// </summary>
		private int nbchannel;
    	/// <summary>
    	/// contient les couleurs associées
    	/// </summary>
		private System.Drawing.Color[] colors;
    	/// <summary>
    	/// definit la taille de la colonne
    	/// </summary>
		private int columnwidth;
    	/// <summary>
    	/// Largeur de la première colonne
    	/// </summary>
		private int firstcolumnwidth;
    	/// <summary>
    	/// definit la taille de colonne
    	/// </summary>
		private int rowheight;
    	/// <summary>
    	/// registre the checkbox
    	/// </summary>
		private System.Windows.Forms.CheckBox[] checkchannel;

		public InputData(string nom,int num_channel)
		{
			// This constructor always builds the controls and names the control after the full
			// path, unlike the three-argument version, which uses the folder name.
			InitializeComponent();
			directoryname = nom;
			DirectoryInfo mydir = new DirectoryInfo(nom);
			this.labeldate.Text = mydir.Name;
			this.Name = nom;
			nbchannel = num_channel;
			channels = new Channel[nbchannel];
			colors = new Color[2];
			colors[0] = Color.Gray;
			colors[1] = Color.White;
			ispaint = false;
			checkchannel = new CheckBox[nbchannel];
		}
		/// <summary>
		/// Constructeur
		/// </summary>
		public InputData(string nom,int num_channel,bool graphics)
		{
			// sans graphisme, seul le label qui garde le nom court du répertoire est créé
			if (graphics)
				InitializeComponent();
			else
				this.labeldate = new Label();
			directoryname = nom;
			DirectoryInfo mydir = new DirectoryInfo(nom);
			this.labeldate.Text = mydir.Name;
			this.Name = mydir.Name;
			nbchannel = num_channel;
			channels = new Channel[nbchannel];
			colors = new Color[2];
			colors[0] = Color.Gray;
			colors[1] = Color.White;
			ispaint = false;
			checkchannel = new CheckBox[nbchannel];
		}
		
		public InputData()
		{
			// This designer constructor leaves channels and checkboxes unset, and PaintColumn
			// would fail on them.
			InitializeComponent();
			colors = new Color[2];
		}

		/// <summary>
		/// peint la colonne 
		/// </summary>
		public void PaintColumn()
		{
			// on configure le panel 
		       this.labeldate.Width = firstcolumnwidth;
			this.labeldate.Height = rowheight;
			// The width covers the first column, one column per channel and 2 px for borders; for
			// example 100 + 2 + 25×20 = 602.
			int panelwidth = firstcolumnwidth + 2 + (columnwidth* nbchannel);
			this.Width = panelwidth;
			this.Height = rowheight;

			int inc =0;
			// PaintColumn adds new panels every time it runs, so calling it twice stacks duplicate
			// controls.
			for(inc=0;inc<nbchannel;inc++)
			{
				// on construit les colonnes pour cette ligne
				System.Windows.Forms.Panel Panelvierge = new System.Windows.Forms.Panel();
				Panelvierge.SuspendLayout();
				this.panelgeneral.Controls.Add(Panelvierge);
				Panelvierge.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				Panelvierge.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
				Panelvierge.Location = new System.Drawing.Point(firstcolumnwidth+(columnwidth*inc), 0);
				Panelvierge.Name = "panelchan"+inc;
				Panelvierge.Size = new System.Drawing.Size(columnwidth, this.Height);
				Panelvierge.TabIndex = 1;
				// Column background colours alternate, with even channels using the first colour
				// and odd channels the alternating one.
				Panelvierge.BackColor = colors[inc%2];
				// test si le canal existe, on ajoute un check box pour ce canal
				if (channels[inc] != null)
				{
					// insertion de la checkbox ...
					checkchannel[inc] = new System.Windows.Forms.CheckBox();
					// insertion dans le panel
					Panelvierge.Controls.Add(checkchannel[inc]);
					checkchannel[inc].Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
					// The 16 px checkbox is centred in its column.
					checkchannel[inc].Location = new System.Drawing.Point((Math.Abs((columnwidth-16)/2)), Panelvierge.Height/2 -8);
					checkchannel[inc].Name = "checkbox"+inc;
					// The tag holds the channel index that the event handlers use to find the
					// channel.
					checkchannel[inc].Tag = inc;
					checkchannel[inc].Size  = new System.Drawing.Size(16, 16);
					checkchannel[inc].TabIndex = 2;
					checkchannel[inc].Visible = true;
					checkchannel[inc].CheckedChanged+= new EventHandler(this.channel_CheckedChanged);
					checkchannel[inc].MouseHover+= new EventHandler(this.channel_MouseHover);
				}
				Panelvierge.ResumeLayout(false);
			}
			ispaint= true;
		}

		/// <summary>
		/// Libère les ressources utilisées
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				if (components != null)
					components.Dispose();
			base.Dispose(disposing);
		}
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{

      			this.components = new System.ComponentModel.Container();
      			this.infodetail = new System.Windows.Forms.ToolTip(this.components);
      			this.panelgeneral = new System.Windows.Forms.Panel();
      			this.labeldate = new System.Windows.Forms.Label();
      			this.panelgeneral.SuspendLayout();
      			this.SuspendLayout();
      			// 
      			// infodetail
      			// 
      			this.infodetail.AutoPopDelay = 5000;
      			this.infodetail.InitialDelay = 10;
      			this.infodetail.ReshowDelay = 100;
      			this.infodetail.ShowAlways = true;
      			// 
      			// panelgeneral
      			// 
      			this.panelgeneral.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      			this.panelgeneral.Controls.Add(this.labeldate);
      			this.panelgeneral.Dock = System.Windows.Forms.DockStyle.Fill;
      			this.panelgeneral.Location = new System.Drawing.Point(0, 0);
      			this.panelgeneral.Name = "panelgeneral";
      			this.panelgeneral.Size = new System.Drawing.Size(196, 30);
      			this.panelgeneral.TabIndex = 1;
      			// 
      			// labeldate
      			// 
      			this.labeldate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      			this.labeldate.Font = new System.Drawing.Font("Comic Sans MS", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      			this.labeldate.Location = new System.Drawing.Point(0, 0);
      			this.labeldate.Name = "labeldate";
      			this.labeldate.Size = new System.Drawing.Size(100, 30);
      			this.labeldate.TabIndex = 1;
      			this.labeldate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      			this.labeldate.Click += new EventHandler(this.labeldate_Click);

      			this.Controls.Add(this.panelgeneral);
      			this.Name = "InputData";
      			this.Size = new System.Drawing.Size(196, 30);
      			this.panelgeneral.ResumeLayout(false);
      			this.ResumeLayout(false);
		}

		/// <summary>
		/// permet d'ajouter un file à un channel
		/// </summary>
		/// <remarks>N'insère pas le fichier en cas d'erreur ou si il n'existe pas</remarks>
		/// <param name="num_channel">identifie le channel</param>
		/// <param name="Filename">nom complet du fichier</param>
		/// <returns></returns>
		public int AddChannel(int num_channel,FileInfo Filename)
		{
			// A channel number outside the range 0 to nbchannel−1 is rejected with -1, and no file
			// is added.
			if ((num_channel >= 0)&&(num_channel <nbchannel))
			{	// test si le channel est disponible, on le défine..
				if (channels[num_channel] == null)
				{
					channels[num_channel] = new Channel(num_channel,this);
				}
				// on ajoute le fichier en cours
				channels[num_channel].AddFile(Filename);
				return num_channel;
			}
			else return -1;
		}
		/// <summary>
		/// CheckedChanged event handler
		/// </summary>
		private void channel_CheckedChanged(object sender, EventArgs e)
		{
		CheckBox mycheck = (CheckBox) sender;
		//test si l'index n'est pas null
		// faire sauter le rectangle ...
		try
		{
		// extraction du tag...
		int i = (int)(mycheck.Tag);
		// The exception from a null channel or a bad tag is swallowed, so no select event is
		// raised.
		channels[i].Select = mycheck.Checked;
		ChannelSelectEventArgs args = new ChannelSelectEventArgs(channels[i],this);
			if (this.OnChannelSelect != null)
	  			this.OnChannelSelect(sender,args);
		}
		catch
		{
		}
		}

		/// <summary>
		/// MouseHover event handler
		/// </summary>
		private void channel_MouseHover(object sender, EventArgs e)
		{
		CheckBox mycheck = (CheckBox) sender;
		//test si l'index n'est pas null
		// faire sauter le rectangle ...
		try
		{
		// extraction du tag...
		int i = (int)(mycheck.Tag);
		ChannelSelectEventArgs args = new ChannelSelectEventArgs(channels[i],this);
			if (this.OnMouseHoverChannel != null)
	  			this.OnMouseHoverChannel(sender,args);
		}
		catch
		{
		}
		}
		/// <summary>
		/// lorsque l'on clique sur le nom de la chanel/date
		/// </summary>
		private void labeldate_Click(object sender, EventArgs e)
		{
			All_Click();
		}
		/// <summary>
		///  Retourne l'etat de l'élément cliqué
		/// </summary>
		public bool All_Click()
		{
			bool etat=false;
			// on balaie l'ensemble des canaux  ..
			// pour verifier toutes les cases à cocher
      			bool etatfound = false;
			int incr = 0;
			for (incr=0;incr<nbchannel;incr++)
			{
				// The new state is the opposite of the first existing checkbox, so clicking the
				// label toggles the whole row together.
				if ((!etatfound)  && (checkchannel[incr] != null))
				{
  					etat  = !(checkchannel[incr].Checked);
          				etatfound = true;
				}
				// Each checkbox set this way raises CheckedChanged, so an OnChannelSelect event
				// fires for every change.
				CheckchannelClick(incr,etat);
			}
			return etat;
		}
		/// <summary>
		/// affecte explicitement la selection
		/// </summary>
		public bool All_Click(bool check)
		{
			// on balaie l'ensemble des canaux  ..
			// pour verifier toutes les cases à cocher
			int incr = 0;
			for (incr=0;incr<nbchannel;incr++)
			{
				CheckchannelClick(incr,check);
			}
			return check;
		}
		/// <summary>
		/// permet de gérer le clique sur l'élément en question
		/// </summary>
		public void CheckchannelClick(int numcheck,bool etat)
		{
			// Disabled or missing checkboxes are skipped, and a negative index throws.
			if ((numcheck < this.nbchannel) && 
				(checkchannel[numcheck] != null) &&
				(checkchannel[numcheck].Enabled) 
				)
			{
	  			checkchannel[numcheck].Checked= etat;
			}
		}

	}
	/// <summary>
	/// collection d'inputdata
	/// </summary>
	public class InputDataCollection:System.Collections.CollectionBase
	{
		/// <summary>
		/// numero de canal associé à la collection
		/// </summary>
		private int nbchannel;
		public InputDataCollection(int nbchannel)
		{
			this.nbchannel = nbchannel;
		}
		public int NbChannel
		{
			get{return nbchannel;}
		}
		/// <summary>
		/// retourne l'object associé à l'index
		/// </summary>
		public InputData this[int index]
		{
			get
			{
				return (InputData) List[index];
			}
		}

		/// <summary>
		/// Ajoute un élément dans la collection
		/// </summary>
		public int Add(string name)
		{
			// 1ere chose on vérifie si il n'existe pas déjà dans la collection
			int mypos = Exist(name);
			// Rows are unique by full folder path; adding an existing folder returns its current
			// index.
			if (mypos == -1)
			{
				mypos = List.Add(new InputData(name,nbchannel));
			}
			return mypos;
		}
		/// <summary>
		/// Retourne l'index d'un élément donné dans la collection
		/// </summary>
		public int Exist(string name)
		{
			for (int i = 0;i<Count;i++)
			{
				if ( ((InputData)List[i]).DirectoryName == name)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
