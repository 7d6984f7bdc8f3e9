using System;
using System.IO;
using System.Text;

namespace Tests
{
	/// <summary>
	/// écrit les fichiers dsc et dat des tests dans un répertoire temporaire
	/// </summary>
	static class Fichiers
	{
		public static string Dossier(params string[] sous)
		{
			string dossier = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), Path.Combine(sous));
			Directory.CreateDirectory(dossier);
			return dossier;
		}
		public static FileInfo Dsc(string fichier, int num, string nom, string unite, float factor, float add, int type)
		{
			using (BinaryWriter bw = new BinaryWriter(File.Create(fichier)))
			{
				bw.Write(num);
				bw.Write(Champ(nom));
				bw.Write(Champ(unite));
				bw.Write(factor);
				bw.Write(add);
				bw.Write(type);
			}
			return new FileInfo(fichier);
		}
		static byte[] Champ(string texte)
		{
			byte[] champ = new byte[52];
			Encoding.UTF8.GetBytes(texte).CopyTo(champ, 0);
			return champ;
		}
		/// <summary>
		/// écrit les mots à la suite : float en float32, le reste en int32
		/// </summary>
		public static FileInfo Dat(string fichier, params object[] mots)
		{
			using (BinaryWriter bw = new BinaryWriter(File.Create(fichier)))
				foreach (object mot in mots)
					if (mot is float) bw.Write((float)mot); else bw.Write((int)mot);
			return new FileInfo(fichier);
		}
		/// <summary>
		/// un canal ADC : sa description et un paquet par seconde donnée, de valeur égale à la seconde
		/// </summary>
		public static void Canal(string dossier, int num, params int[] secondes)
		{
			Dsc(Path.Combine(dossier, num + ".dsc"), num, "V" + num, "V", 1, 0, 0);
			object[] mots = new object[secondes.Length * 3];
			for (int i = 0; i < secondes.Length; i++)
			{
				mots[i * 3] = secondes[i];
				mots[i * 3 + 1] = 0;
				mots[i * 3 + 2] = secondes[i];
			}
			Dat(Path.Combine(dossier, num + ".dat"), mots);
		}
	}
}
