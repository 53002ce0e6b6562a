/*
 * Holds one company's license as an encrypted text key. One constructor joins name, licensee,
 * expiry date, counter and today's date with semicolons and encrypts them with Rijndael. Another
 * decrypts a key and parses those fields back, falling back to an unlicensed state on any failure.
 * The copy constructor reissues the key with the counter lowered by one.
 */
using System;
using DAL.Common;

namespace DAL.Masterdaten
{
	public class Lizenz
	{
		private const string CryptKey = "key";
		public readonly string Firmenbezeichnung;
		public readonly string Bezeichnung;
		public readonly string Lizenznehmer;
		public readonly int Ablaufzähler;
		public readonly DateTime Ablaufdatum;
		public readonly DateTime LetzterZugriff;
		public readonly string LizenzSchlüssel;

		public Lizenz(string Firmenbezeichnung, string Lizenznehmer, DateTime Ablaufdatum, int Ablaufzähler)
		{
			this.Firmenbezeichnung = Firmenbezeichnung;
			this.Lizenznehmer = Lizenznehmer;
			Bezeichnung = Firmenbezeichnung;
			this.Ablaufzähler = Ablaufzähler;
			this.Ablaufdatum = Ablaufdatum;
			LetzterZugriff = DateTime.Today;

			// Dates are written and later parsed under the current culture, so a key written under
			// one culture may fail to parse under another, which falls back to the unlicensed
			// state.
			string LizenzString = Bezeichnung + ";" + Lizenznehmer + ";" + Ablaufdatum.ToString () + ";" + Ablaufzähler.ToString ()
				+ ";" + DateTime.Today.ToString ();
			SymmCrypto sc = new SymmCrypto (SymmCrypto.SymmProvEnum.Rijndael);
			LizenzSchlüssel = sc.Encrypting (LizenzString, Lizenz.CryptKey);
		}

		public Lizenz(string LizenzSchlüssel)
		{
			this.LizenzSchlüssel = LizenzSchlüssel;
			SymmCrypto sc = new SymmCrypto (SymmCrypto.SymmProvEnum.Rijndael);

            // With these defaults Lizensiert is false, because the expiry date is past and the
            // counter is zero.
            Bezeichnung = "";
			Lizenznehmer = "Dieses Programm wurde unrechtsmäßig erworben.";
			Ablaufdatum = new DateTime (2000, 1, 1);
			Ablaufzähler = 0;
			LetzterZugriff = DateTime.Today;
            Firmenbezeichnung = "";

			try
			{
				string LizenzString = sc.Decrypting (LizenzSchlüssel, Lizenz.CryptKey);
				string[] LizenzStrings = LizenzString.Split (';');

				// Fewer than five fields keeps the defaults, and so does a sixth field that
				// differs from the fixed marker.
				if (LizenzStrings.Length < 5)
					return;

				if (LizenzStrings.Length > 5)
					if (LizenzStrings[5] != "GALLELIN")
						return;

				Bezeichnung = LizenzStrings[0];
				Lizenznehmer = LizenzStrings[1];
				Ablaufdatum = DateTime.Parse (LizenzStrings[2]).Date;
				Ablaufzähler = int.Parse (LizenzStrings[3]);
				LetzterZugriff = DateTime.Parse (LizenzStrings[4]).Date;
			}
			catch (Exception Ex)
			{
				// Any Base64, decryption or parse failure resets all five parsed fields, so a
				// partly read key leaves no mixed values.
				Bezeichnung = "";
				Lizenznehmer = "Dieses Programm wurde unrechtsmäßig erworben.";
				Ablaufdatum = DateTime.MinValue;
				Ablaufzähler = 0;
				LetzterZugriff = DateTime.Today;
			}
		}
		
		public Lizenz(string Firmenbezeichnung, string LizenzSchlüssel) : this (LizenzSchlüssel)
		{
			// Runs after the key constructor, so Lizensiert can compare the real company name with
			// the name inside the key.
			this.Firmenbezeichnung = Firmenbezeichnung;
		}

		/// <summary>
		/// Reissues the key with the counter one lower and today as the embedded date; a counter of
		/// 5 yields a key holding 4.
		/// </summary>
		public Lizenz(Lizenz Lizenz) : this (Lizenz.Firmenbezeichnung, Lizenz.Lizenznehmer, Lizenz.Ablaufdatum, (Lizenz.Ablaufzähler - 1)) {}
		
		/// <summary>
		/// Requires the key's name to match the company, then accepts an expiry of today or later;
		/// the counter is checked only after the date has passed.
		/// </summary>
		public bool Lizensiert
		{
			get
			{
				if (Firmenbezeichnung != Bezeichnung)
					return false;

				if (Ablaufdatum >= DateTime.Today)
					return true;

				if (Ablaufzähler > 0)
					return true;

				return false;
			}
		}

		public string LizenzText
		{
			get
			{
				// Past expiry, a license kept valid by its counter reports the counter as
				// remaining days.
				if ((Ablaufdatum < DateTime.Today) && (this.Lizensiert == true))
					return "Die Lizenz gilt noch " + this.Ablaufzähler.ToString () + " Tage.";

				if (this.Lizensiert == true)
					return "";

				return "Die Lizenz ist abgelaufen.";
			}
		}
		
		internal class SymmCrypto
		{
			public enum SymmProvEnum : int
			{
				DES,
				RC2,
				Rijndael
			}

			private System.Security.Cryptography.SymmetricAlgorithm mobjCryptoService;

			public SymmCrypto(SymmProvEnum NetSelected)
			{
				switch (NetSelected)
				{
					case SymmProvEnum.DES:
						mobjCryptoService = new System.Security.Cryptography.DESCryptoServiceProvider ();
						break;
					case SymmProvEnum.RC2:
						mobjCryptoService = new System.Security.Cryptography.RC2CryptoServiceProvider ();
						break;
					case SymmProvEnum.Rijndael:
						mobjCryptoService = new System.Security.Cryptography.RijndaelManaged ();
						break;
				}
			}

			public SymmCrypto(System.Security.Cryptography.SymmetricAlgorithm ServiceProvider)
			{
				mobjCryptoService = ServiceProvider;
			}

			/// <summary>
			/// Pads the key with spaces to the first legal size at or above its bit length,
			/// stepping by SkipSize; for Rijndael (128 up in steps of 64) a 3-character key pads to
			/// 16 characters.
			/// </summary>
			private byte[] GetLegalKey(string Key)
			{
				string sTemp;

				if (mobjCryptoService.LegalKeySizes.Length > 0)
				{
					int lessSize = 0, moreSize = mobjCryptoService.LegalKeySizes[0].MinSize;

					while (Key.Length * 8 > moreSize)
					{
						lessSize = moreSize;
						moreSize += mobjCryptoService.LegalKeySizes[0].SkipSize;
					}
					sTemp = Key.PadRight (moreSize / 8, ' ');
				}
				else
					sTemp = Key;

				return System.Text.Encoding.ASCII.GetBytes (sTemp);
			}
			public string Encrypting(string Source, string Key)
			{
				if (Source == null)
					return null;

				if (Key == null)
					return Source;

				byte[] bIn = System.Text.Encoding.Unicode.GetBytes (Source);
				System.IO.MemoryStream msOut = new System.IO.MemoryStream ();

				byte[] bKey = GetLegalKey (Key);
				mobjCryptoService.Key = bKey;
				// The same bytes serve as key and IV, so Decrypting needs the same key string.
				mobjCryptoService.IV = bKey;

				System.Security.Cryptography.ICryptoTransform desEncrypt = mobjCryptoService.CreateEncryptor ();
				System.Security.Cryptography.CryptoStream csCryptoStream = new System.Security.Cryptography.CryptoStream (
					msOut, desEncrypt, System.Security.Cryptography.CryptoStreamMode.Write);

				csCryptoStream.Write (bIn, 0, bIn.Length);
				csCryptoStream.FlushFinalBlock();

				// GetBuffer can be longer than the written data, so only msOut.Length bytes are
				// encoded.
				byte[] bOut = msOut.GetBuffer();
				int i = (int)msOut.Length - 1;

				return System.Convert.ToBase64String (bOut, 0, i + 1);
			}
			public string Decrypting(string Source, string Key)
			{
				if (Source == null)
					return null;

				// An empty key splits into one field, so the Lizenz constructor keeps its
				// defaults.
				if (Source.Length == 0)
					return "";

				if (Key == null)
					return Source;

				byte[] bIn = System.Convert.FromBase64String (Source);
				System.IO.MemoryStream msIn = new System.IO.MemoryStream (bIn, 0, bIn.Length);

				byte[] bKey = GetLegalKey (Key);
				mobjCryptoService.Key = bKey;
				mobjCryptoService.IV = bKey;

				System.Security.Cryptography.ICryptoTransform desDecrypt = mobjCryptoService.CreateDecryptor ();
				System.Security.Cryptography.CryptoStream csCryptoStream = new System.Security.Cryptography.CryptoStream (
					msIn, desDecrypt, System.Security.Cryptography.CryptoStreamMode.Read);

				System.IO.StreamReader srOut = new System.IO.StreamReader (csCryptoStream, System.Text.Encoding.Unicode);

				return srOut.ReadToEnd();
			}
		}
	}
}
