/*
 * Runs the conversion end to end on temporary directories. First, a ChannelSelect merges one
 * channel number from two directories in date order and can be read twice. Then the window is
 * built on a root with two subdirectories; the test checks boxes, hovers one, presses the button,
 * and compares the written file line by line.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AllaZo;
using TorneLixDataConvertFull;
using Xunit;

namespace Tests
{
	public class TorneLixTests
	{
		[Fact]
		public void ChannelSelect_lit_les_canaux_par_date()
		{
			// Directory "b" is added first but holds the later seconds, so the read order must
			// follow dates, not insertion.
			string tard = Fichiers.Dossier("b"), tot = Path.Combine(Path.GetDirectoryName(tard), "a");
			Directory.CreateDirectory(tot);
			Fichiers.Canal(tard, 3, 300, 301);
			Fichiers.Canal(tot, 3, 100, 101, 102);
			ChannelSelect selection = new ChannelSelect();
			foreach (string dossier in new string[] { tard, tot })
			{
				InputData ligne = new InputData(dossier, Config.NbChannelMax, false);
				foreach (FileInfo fichier in new DirectoryInfo(dossier).GetFiles())
					ligne.AddChannel(3, fichier);
				Assert.Equal(Path.GetFileName(dossier), ligne.DirectoryNameShort);
				selection.ListeChannel.Add(ligne.Channels[3]);
			}
			// The second pass shows that CloseFileData followed by initialisation allows a full
			// reread.
			for (int passe = 0; passe < 2; passe++)
			{
				selection.initialisation();
				foreach (int seconde in new int[] { 100, 101, 102, 300, 301 })
				{
					Assert.True(selection.ReadBuffer());
					Assert.Equal(seconde, selection.Data.seconde);
					Assert.Equal(seconde, selection.Data.valeur);
				}
				Assert.False(selection.ReadBuffer());
				selection.CloseFileData();
			}
		}

		[Fact]
		public void Program_convertit_les_canaux_coches()
		{
			// Directory a holds channels 3 and 5 and b holds channel 3. notes.txt has no numeric
			// name and must be skipped. The output is written next to the root, so it is not taken
			// for a row.
			string a = Fichiers.Dossier("acq", "a"), racine = Path.GetDirectoryName(a), b = Path.Combine(racine, "b");
			Directory.CreateDirectory(b);
			Fichiers.Canal(a, 3, 86400, 172800);
			Fichiers.Canal(a, 5, 86400);
			Fichiers.Canal(b, 3, 259200);
			File.WriteAllText(Path.Combine(b, "notes.txt"), "");
			string sortie = Path.Combine(Path.GetDirectoryName(racine), "out.csv");
			using (Program fenetre = new Program(racine, sortie))
			{
				fenetre.Show();
				InputData[] lignes = fenetre.Controls.OfType<InputData>().ToArray();
				Assert.Equal(new string[] { "a", "b" }, lignes.Select(l => l.DirectoryNameShort).ToArray());
				lignes[0].All_Click(true);
				lignes[1].CheckchannelClick(3, true);
				// Checking, unchecking and checking again exercises removal from the shared
				// selection.
				lignes[1].CheckchannelClick(3, false);
				lignes[1].CheckchannelClick(3, true);
				// survol de la case du canal 5
				typeof(Control).GetMethod("OnMouseHover", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(lignes[0].Controls.Find("checkbox5", true)[0], new object[] { System.EventArgs.Empty });
				Assert.StartsWith("a : V5 (V), 1 lignes", fenetre.Text);
				fenetre.Controls.OfType<Button>().Single().PerformClick();
				// Channel 3 has three records across a and b, and channel 5 has one, so three rows
				// are written.
				Assert.StartsWith("3 lignes", fenetre.Text);
			}
			// Headers number the channels 4 and 6 (number plus one); days 1 to 3 print as 25570 to
			// 25572, and channel 5 is empty after its single record.
			Assert.Equal(new string[] {
				"ADC Flag 4;ADC Date 4;V3 (V);ADC Flag 6;ADC Date 6;V5 (V);",
				"0;25570;86400;0;25570;86400;",
				"0;25571;172800;;;;",
				"0;25572;259200;;;;" }, File.ReadAllLines(sortie));
		}
	}
}
