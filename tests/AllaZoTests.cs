/*
 * Checks the decoding, reading and writing classes against small files that Fichiers writes into a
 * fresh temporary directory for each test. The files cover channel descriptions, ADC and GPS data
 * packets, and channels split over several files. The remaining tests cover ordering of channel
 * lists, separated-text output with its headers and empty cells, disk-space text, and a row
 * control's checkboxes and events.
 */
using System;
using System.IO;
using System.Text;
using AllaZo;
using Xunit;

namespace Tests
{
	public class AllaZoTests
	{
		/// <summary>
		/// Its top three bits are 101, flag 5. ReadData returns that value in flag, while the low
		/// bits, such as 250000, come back as microseconds.
		/// </summary>
		const int Flag5 = unchecked((int)0xA0000000);

		[Fact]
		public void GetInfoFileDSC_decode_ou_marque_erreur()
		{
			string dossier = Fichiers.Dossier();
			// The description layout is an int32 number, a 52-byte name, a 52-byte unit, float
			// factor and add, then an int32 type; each field must come back unchanged.
			DSCFile dsc = FileDecode.GetInfoFileDSC(Fichiers.Dsc(Path.Combine(dossier, "3.dsc"), 3, "Température", "°C", 0.5f, 2, 1));
			Assert.False(dsc.erreur);
			Assert.Equal(3, dsc.num_channel);
			Assert.Equal("Température", dsc.name_channel);
			Assert.Equal("°C", dsc.unit_channel);
			Assert.Equal(0.5f, dsc.factor);
			Assert.Equal(2f, dsc.add);
			Assert.Equal(1, dsc.type);
			// Three int32 words are far shorter than a description, so decoding must set erreur
			// instead of throwing.
			FileInfo tronque = Fichiers.Dat(Path.Combine(dossier, "4.dsc"), 4, 0, 0);
			Assert.True(FileDecode.GetInfoFileDSC(tronque).erreur);
		}

		[Fact]
		public void GetInfoFileData_et_GetNbData()
		{
			string dossier = Fichiers.Dossier();
			// ADC packets are three int32 words: seconds, flag with microseconds, and value. The
			// start comes from 86400 s, one day past the epoch. The end is 86402 s plus 500000 µs,
			// giving 2.5 s. The count is 36 bytes / 12 = 3.
			DATFile dat = FileDecode.GetInfoFileData(Fichiers.Dat(Path.Combine(dossier, "3.dat"), 86400, 0, 1, 86401, 0, 2, 86402, Flag5 | 500000, 3), 3);
			Assert.Equal(new DateTime(1970, 1, 2), dat.debut);
			Assert.Equal(new DateTime(1970, 1, 2, 0, 0, 2, 500), dat.fin);
			Assert.Equal(3, dat.GetNbData());
			// GPS : paquets de 20 octets, le paquet partiel de la fin ne compte pas
			dat = FileDecode.GetInfoFileData(Fichiers.Dat(Path.Combine(dossier, "24.dat"), 86400, 0, 1, 2, 3, 86460, 0, 1, 2, 3, 7), Config.ChannelGps);
			// Eleven words make 44 bytes, so two full 20-byte packets and 4 leftover bytes.
			Assert.True(dat.type);
			Assert.Equal(new DateTime(1970, 1, 2), dat.debut);
			Assert.Equal(2, dat.GetNbData());
		}

		[Fact]
		public void ReadData_met_a_l_echelle_GPS_et_flag()
		{
			string dossier = Fichiers.Dossier();
			DSCFile dsc = new DSCFile();
			dsc.factor = 2;
			dsc.add = 1;
			DataStruct data = new DataStruct();
			// With factor 2 and add 1, the raw value 5 becomes 5*2+1 = 11; the second read fails
			// at end of stream.
			using (BinaryReader br = new BinaryReader(Fichiers.Dat(Path.Combine(dossier, "0.dat"), 10, Flag5 | 250000, 5).OpenRead()))
			{
				Assert.True(FileDecode.ReadData(br, ref data, dsc));
				Assert.Equal(11f, data.valeur);
				Assert.Equal(5, data.flag);
				Assert.Equal(250000, data.microseconde);
				Assert.False(FileDecode.ReadData(br, ref data, dsc));
			}
			// Type 1 reads the value as float32: 1.5*2+1 = 4.
			dsc.type = 1;
			using (BinaryReader br = new BinaryReader(Fichiers.Dat(Path.Combine(dossier, "1.dat"), 10, 0, 1.5f).OpenRead()))
			{
				Assert.True(FileDecode.ReadData(br, ref data, dsc));
				Assert.Equal(4f, data.valeur);
				Assert.Equal(0, data.flag);
			}
			dsc.type = 2;
			// Type 2 packets are five words. Longitude 2350000 / 1e6 = 2.35, latitude 48856600 /
			// 1e6 = 48.8566, altitude 355 / 10 = 35.5. In the second packet, altitude
			// Int32.MaxValue marks altitudeval false.
			using (BinaryReader br = new BinaryReader(Fichiers.Dat(Path.Combine(dossier, "24.dat"), 10, 0, 2350000, 48856600, 355, 11, 0, 1, 2, Int32.MaxValue).OpenRead()))
			{
				Assert.True(FileDecode.ReadData(br, ref data, dsc));
				Assert.Equal(2, data.type);
				Assert.Equal(2.35, data.GPS.longitude);
				Assert.Equal(48.8566, data.GPS.latitude);
				Assert.True(data.GPS.altitudeval);
				Assert.Equal(35.5, data.GPS.altitude);
				Assert.True(FileDecode.ReadData(br, ref data, dsc));
				Assert.False(data.GPS.altitudeval);
				Assert.False(FileDecode.ReadData(br, ref data, dsc));
			}
		}

		[Fact]
		public void Conversion_des_dates()
		{
			Assert.Equal(new DateTime(1970, 1, 2, 0, 0, 0, 500), FileDecode.ConvertDateToDateTime(86400, Flag5 | 500000));
			// 86400 + 43200 seconds is a day and a half, so the result ends in .5; whole days from
			// 86400 land on 25570, as in the output tests.
			Assert.Equal(25570.5, FileDecode.ConvertDateToLong(86400 + 43200, 0));
			Assert.Equal(25568, Config.OffsetDate2());
		}

		[Fact]
		public void Channel_lit_tous_ses_fichiers_dans_l_ordre()
		{
			string dossier = Fichiers.Dossier();
			Channel canal = new Channel(3);
			// 1772306882 s'écrit C2 41 A3 69 : PeekChar y levait une exception
			FileInfo a = Fichiers.Dat(Path.Combine(dossier, "a.dat"), 1772306881, 0, 1, 1772306882, 0, 2, 1772306883, 0, 3, 1772306884, 0, 4);
			// Only .dat files add data. The .dsc file supplies DscInfo, 3.txt adds nothing, and
			// adding a a second time changes neither the file list nor the 4 + 1 = 5 records.
			canal.AddFile(a);
			canal.AddFile(Fichiers.Dat(Path.Combine(dossier, "b.dat"), 1772306885, 0, 5));
			canal.AddFile(Fichiers.Dsc(Path.Combine(dossier, "3.dsc"), 3, "V", "V", 1, 0, 0));
			canal.AddFile(Fichiers.Dat(Path.Combine(dossier, "3.txt"), 1, 0, 1));
			canal.AddFile(a);
			Assert.Equal(5, canal.NbLigne);
			Assert.Equal(2, canal.FileNames.Count);
			Assert.Equal("V", canal.DscInfo.name_channel);
			// Reading runs past the end of a.dat straight into b.dat, in the order the files were
			// added.
			for (int i = 1; i <= 5; i++)
			{
				Assert.True(canal.ReadBuffer());
				Assert.Equal(1772306880 + i, canal.Data.seconde);
				Assert.Equal(i, canal.Data.valeur);
			}
			Assert.False(canal.ReadBuffer());
			// initialisation rewinds to the first record of the first file.
			canal.initialisation();
			Assert.True(canal.ReadBuffer());
			Assert.Equal(1772306881, canal.Data.seconde);
			canal.CloseFileData();
		}

		/// <summary>
		/// A channel whose only packet starts at the given second, so its start date orders it in a
		/// collection.
		/// </summary>
		static Channel CanalDebutant(string dossier, int seconde)
		{
			Channel canal = new Channel(3);
			canal.AddFile(Fichiers.Dat(Path.Combine(dossier, seconde + ".dat"), seconde, 0, 0));
			return canal;
		}

		[Fact]
		public void ChannelCollection_triee_par_date_de_debut()
		{
			string dossier = Fichiers.Dossier();
			// Channels are added out of start order to show that the collection sorts them.
			Channel c2 = CanalDebutant(dossier, 200), c3 = CanalDebutant(dossier, 300), c1 = CanalDebutant(dossier, 100);
			ChannelCollection liste = new ChannelCollection();
			liste.Add(c2);
			liste.Add(c3);
			liste.Add(c1);
			// Adding a bare number gives a channel with no data; its start is DateTime.MinValue,
			// so it sorts first.
			liste.Add(3);
			Assert.Equal(DateTime.MinValue, liste[0].DataInfo.debut);
			Assert.Same(c1, liste[1]);
			Assert.Same(c2, liste[2]);
			Assert.Same(c3, liste[3]);
			// Indexing past the end yields null rather than an exception.
			Assert.Null(liste[4]);
			Assert.Equal(2, liste.FindIndex(c2));
			// FindIndex matches by reference, so a different channel gives -1.
			Assert.Equal(-1, liste.FindIndex(CanalDebutant(dossier, 400)));
		}

		[Fact]
		public void CConvert_ecrit_entete_et_donnees()
		{
			// Conversion stops at the first NUL character.
			Assert.Equal("ab", CConvert.CharArrayToString(new char[] { 'a', 'b', '\0', 'c' }));
			string fichier = Path.Combine(Fichiers.Dossier(), "out.csv");
			CConvert sortie = new CConvert(";", ",");
			// Creation fails, returning false, when the target directory does not exist.
			Assert.False(sortie.CreateOpenFile(Path.Combine(Fichiers.Dossier(), "absent", "out.csv")));
			Assert.True(sortie.CreateOpenFile(fichier));
			DSCFile adc = new DSCFile(), gps = new DSCFile();
			adc.name_channel = "Temp";
			adc.unit_channel = "C";
			gps.num_channel = Config.ChannelGps;
			gps.type = 2;
			// Each ADC channel gets three header cells numbered num_channel+1, so channel 0 shows
			// as 1; a GPS channel gets five.
			sortie.WriteEnTete(new DSCFile[] { adc, gps });
			DataStruct[] ligne = new DataStruct[2];
			ligne[0].DataPresent = ligne[1].DataPresent = true;
			ligne[0].seconde = 86400;
			ligne[0].flag = 1;
			ligne[0].valeur = 1.5f;
			ligne[1].type = 2;
			ligne[1].seconde = 86400 + 43200;
			ligne[1].GPS.latitude = 48.5;
			ligne[1].GPS.longitude = 2.25;
			ligne[1].GPS.altitude = 35.5;
			ligne[1].GPS.altitudeval = true;
			sortie.WriteData(ligne);
			ligne[1].DataPresent = false;
			// With GPS absent, its five cells are written empty but the separators remain, which
			// keeps the columns aligned.
			sortie.WriteData(ligne);
			sortie.Dispose(false);
			// Day 86400 s prints as 25570, and 43200 s more prints as 25570,5. Decimals use the
			// comma given to the constructor.
			Assert.Equal(new string[] {
				"ADC Flag 1;ADC Date 1;Temp (C);Flag GPS;Date GPS;Latitude (°);Longitude (°);Altitude (M);",
				"1;25570;1,5;0;25570,5;48,5;2,25;35,5;",
				"1;25570;1,5;;;;;;" }, File.ReadAllLines(fichier, Encoding.Default));
			sortie = new CConvert(";", ",");
			sortie.CreateOpenFile(fichier);
			// Dispose(true) removes the file that was created.
			sortie.Dispose(true);
			Assert.False(File.Exists(fichier));
		}

		[Fact]
		public void Globale_espace_disque()
		{
			// Each unit step divides by 1024, and values under 1 K keep a blank suffix.
			Assert.Equal("512 ", Globale.FormatSpace(512));
			Assert.Equal("1 K", Globale.FormatSpace(1024));
			Assert.Equal("3 M", Globale.FormatSpace(3UL << 20));
			Assert.Equal("5 G", Globale.FormatSpace(5UL << 30));
			Assert.Equal("1 T", Globale.FormatSpace(1UL << 40));
			string dossier = Fichiers.Dossier();
			Assert.Matches(@"^\d.* [KMGT]?$", Globale.Calcul_Disque_Restant(dossier + "\\out.csv"));
			// When the directory is missing, the text is "?" rather than an exception.
			Assert.Equal("?", Globale.Calcul_Disque_Restant(Path.Combine(dossier, "absent") + "\\out.csv"));
		}

		[Fact]
		public void ASCIIConvert_ecrit_avec_tabulations()
		{
			string fichier = Path.Combine(Fichiers.Dossier(), "out.txt");
			// Same layout as the ';' writer, but with tabs; the constructor opens the file.
			ASCIIConvert sortie = new ASCIIConvert(fichier);
			DSCFile adc = new DSCFile();
			adc.name_channel = "Temp";
			adc.unit_channel = "C";
			sortie.WriteEnTete(new DSCFile[] { adc });
			DataStruct[] ligne = new DataStruct[1];
			ligne[0].DataPresent = true;
			ligne[0].seconde = 86400;
			ligne[0].valeur = 2;
			sortie.WriteData(ligne);
			sortie.Dispose(false);
			Assert.Equal(new string[] { "ADC Flag 1\tADC Date 1\tTemp (C)\t", "0\t25570\t2\t" }, File.ReadAllLines(fichier, Encoding.Default));
		}

		[Fact]
		public void InputData_lignes_canaux_et_cases()
		{
			string dossier = Fichiers.Dossier("2026-03-01");
			Fichiers.Canal(dossier, 3, 100);
			InputDataCollection lignes = new InputDataCollection(Config.NbChannelMax);
			// Adding the same directory twice returns the same index and keeps one row.
			int pos = lignes.Add(dossier);
			Assert.Equal(pos, lignes.Add(dossier));
			Assert.Single(lignes);
			InputData ligne = lignes[pos];
			Assert.Equal("2026-03-01", ligne.DirectoryNameShort);
			// AddChannel returns the channel number, or -1 for numbers outside 0..NbChannelMax-1.
			Assert.Equal(3, ligne.AddChannel(3, new FileInfo(Path.Combine(dossier, "3.dat"))));
			Assert.Equal(-1, ligne.AddChannel(Config.NbChannelMax, new FileInfo(Path.Combine(dossier, "3.dat"))));
			Assert.Equal(-1, ligne.AddChannel(-1, new FileInfo(Path.Combine(dossier, "3.dat"))));
			ligne.FirstColumnWidth = 100;
			ligne.ColumnWidth = 20;
			ligne.RowHeight = 30;
			ligne.PaintColumn();
			Assert.Equal(602, ligne.Width);
			// Only channel numbers that have files get a checkbox.
			Assert.Single(ligne.Controls.Find("checkbox3", true));
			Assert.Empty(ligne.Controls.Find("checkbox4", true));
			ChannelSelectEventArgs recu = null;
			ligne.OnChannelSelect += delegate(object sender, ChannelSelectEventArgs e) { recu = e; };
			// Checking raises OnChannelSelect with the channel and its row.
			ligne.CheckchannelClick(3, true);
			Assert.True(ligne.Channels[3].Select);
			Assert.Same(ligne.Channels[3], recu.channel);
			Assert.Same(ligne, recu.data);
			// Without an argument the call unchecked channel 3 here and returned false; with true
			// it checked it again.
			Assert.False(ligne.All_Click());
			Assert.False(ligne.Channels[3].Select);
			Assert.True(ligne.All_Click(true));
			Assert.True(ligne.Channels[3].Select);
		}
	}
}
