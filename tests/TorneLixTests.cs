using System.IO;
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
	}
}
