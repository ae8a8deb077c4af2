/*
 * Data types for fiscal printer commands. RozkazDFLinijka holds one receipt line with rounded
 * quantity and prices and derives its value, discount and VAT letter. RozkazDFPowiazanie records
 * DSLID links for a line, and RozkazPOSNET holds lists of tokens and parameters. SumaKontrolna
 * computes XOR and additive checksums over bytes or UTF-8 text. Properties marked JsonIgnore are
 * computed and left out of Newtonsoft.Json serialization.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using Narzedzia;
using Newtonsoft.Json;

namespace CommonDeviceCommunication.DrukarkaFiskalna
{
	public class RozkazDFLinijka
	{
		/// <summary>
		/// Trims the name, replaces each character in CharactersDisallowedForFiscalsPrinter.List
		/// with a dot and pads names shorter than 10 with dots, e.g. " Tea " becomes "Tea.......";
		/// longer names are not cut, and null gives an empty string without padding.
		/// </summary>
		protected string NormalizujNazwe(string Nazwa)
		{
			if (Nazwa == null)
				return string.Empty;

			Nazwa = Nazwa.Trim();
			var NazwaNowa = string.Empty;
			for (int x = 0; x < Nazwa.Length; x++)
			{
				if (CharactersDisallowedForFiscalsPrinter.List.Contains(Nazwa[x]))
					NazwaNowa += ".";
				else
					NazwaNowa += Nazwa[x].ToString();
			}

			if (NazwaNowa.Length > 10)
				return NazwaNowa;

			return NazwaNowa.PadRight(10, '.');

		} // NormalizujNazwe

		private string m_NazwaTowaru = string.Empty;
		private string m_PKWiU = string.Empty;
		private int m_PLU;
		private decimal m_Ilosc;
		private string m_JM = string.Empty;
		private decimal m_CenaBrutto;
		private decimal m_CenaPodstawowa;
		private string m_NazwaTowaruBezNormalizacji = string.Empty;
		/// <summary>
		/// Stays 1 unless a constructor sets it.
		/// </summary>
		private byte m_NumerDF = 1;
		private decimal m_KwotaRozliczonejZaliczki;
		private byte m_StawkaVAT;
		private bool m_CzyOpakowanieZwrotne = false;
		private bool m_CzyZaliczka = false;
		private bool m_CzyRozliczenieZaliczki = false;
		public List<RozkazDFPowiazanie> Powiazania = new List<RozkazDFPowiazanie>();

		public RozkazDFLinijka()
		{
			Powiazania = new List<RozkazDFPowiazanie>();
		}

		/// <summary>
		/// Text-only line: the text goes only to NazwaTowaruBezNormalizacji, with quantity 1 at
		/// zero price; StawkaVAT is given 0, which its setter raises to 1.
		/// </summary>
		public RozkazDFLinijka(string p_strNapis, byte p_byNumerDF)
		{
			CzyZaliczka = false;
			CzyRozliczenieZaliczki = false;

			NazwaTowaruBezNormalizacji = p_strNapis;
			PKWiU = string.Empty;
			Ilosc = 1;
			CenaBrutto = 0;
			CenaPodstawowa = 0;
			NumerDF = p_byNumerDF;
			StawkaVAT = 0;
			CzyOpakowanieZwrotne = false;
		}


		/// <summary>
		/// Product line with PLU 0 and unit "szt". Unless
		/// Narzedzia.Parametry.CzyKontrolaSchodkaPodatkowego is set, the VAT letter is prefixed to
		/// the normalized name once StawkaVAT is set, e.g. rate 2 and "Tea......." give
		/// "BTea.......".
		/// </summary>
		public RozkazDFLinijka(string p_NazwaTowaru, string p_PKWiU, decimal p_Ilosc, decimal p_CenaBrutto, decimal p_CenaPodstawowa, byte p_NumerDF, byte p_StawkaVAT, bool p_CzyOpakowanieZwrotne)
		{
			CzyZaliczka = false;
			CzyRozliczenieZaliczki = false;

			NazwaTowaru = p_NazwaTowaru;
			PKWiU = p_PKWiU;
			Ilosc = p_Ilosc;
			CenaBrutto = p_CenaBrutto;
			CenaPodstawowa = p_CenaPodstawowa;
			NumerDF = p_NumerDF;
			StawkaVAT = p_StawkaVAT;
			CzyOpakowanieZwrotne = p_CzyOpakowanieZwrotne;
			PLU = 0;
			JM = "szt";

			if (!global::Narzedzia.Parametry.CzyKontrolaSchodkaPodatkowego)
				m_NazwaTowaru = StawkaVATOpis.ToString() + m_NazwaTowaru;
		}


		/// <summary>
		/// Same as the previous constructor, but the PLU and unit are supplied.
		/// </summary>
		public RozkazDFLinijka(string p_NazwaTowaru, string p_PKWiU, decimal p_Ilosc, decimal p_CenaBrutto, decimal p_CenaPodstawowa, byte p_NumerDF, byte p_StawkaVAT, bool p_CzyOpakowanieZwrotne, int p_PLU, string p_JM)
		{
			CzyZaliczka = false;
			CzyRozliczenieZaliczki = false;

			NazwaTowaru = p_NazwaTowaru;
			PKWiU = p_PKWiU;
			Ilosc = p_Ilosc;
			CenaBrutto = p_CenaBrutto;
			CenaPodstawowa = p_CenaPodstawowa;
			NumerDF = p_NumerDF;
			StawkaVAT = p_StawkaVAT;
			CzyOpakowanieZwrotne = p_CzyOpakowanieZwrotne;
			PLU = p_PLU;
			JM = p_JM;

			if (!global::Narzedzia.Parametry.CzyKontrolaSchodkaPodatkowego)
				m_NazwaTowaru = StawkaVATOpis.ToString() + m_NazwaTowaru;
		}


		/// <summary>
		/// Uses the absolute quantity, so a line with negative Ilosc still gives a positive amount.
		/// </summary>
		[JsonIgnore]
		public decimal WartoscDodatnia
		{
			get { return global::Narzedzia.ZaokraglanieLiczb.ZaokraglijKwote(Math.Abs(m_Ilosc) * m_CenaBrutto); }
		}
		[JsonIgnore]
		public decimal Wartosc
		{
			// Signed value, negative when Ilosc is negative.
			get { return global::Narzedzia.ZaokraglanieLiczb.ZaokraglijKwote(m_Ilosc * m_CenaBrutto); }
		}
		[JsonIgnore]
		public decimal WartoscPodstawowa
		{
			get { return global::Narzedzia.ZaokraglanieLiczb.ZaokraglijKwote(m_Ilosc * m_CenaPodstawowa); }
		}
		/// <summary>
		/// Rounded value at base price minus rounded value at gross price, never below 0, e.g.
		/// 20.00 and 19.00 after rounding give 1.00, while a gross value above the base value gives
		/// 0.
		/// </summary>
		[JsonIgnore]
		public decimal Rabat
		{
			get
			{
				decimal rabat = global::Narzedzia.ZaokraglanieLiczb.ZaokraglijKwote(m_Ilosc * m_CenaPodstawowa);
				rabat -= global::Narzedzia.ZaokraglanieLiczb.ZaokraglijKwote(m_Ilosc * m_CenaBrutto);
				if (rabat > 0)
					return rabat;

				return 0;
			}
		}

		public string NazwaTowaru
		{
			get { return m_NazwaTowaru; }
			// Normalized on assignment; the VAT prefix added by the constructors goes straight
			// into the field and is not normalized.
			set { m_NazwaTowaru = NormalizujNazwe(value); }
		}
		public string NazwaTowaruBezNormalizacji
		{
			get { return m_NazwaTowaruBezNormalizacji; }
			set { m_NazwaTowaruBezNormalizacji = value; }
		}
		public string PKWiU
		{
			get { return m_PKWiU; }
			set { m_PKWiU = value; }
		}
		public decimal Ilosc
		{
			get { return m_Ilosc; }
			// Stored after ZaokraglijIlosc, so reads return the rounded value; the price setters
			// below round with ZaokraglijKwote in the same way.
			set { m_Ilosc = global::Narzedzia.ZaokraglanieLiczb.ZaokraglijIlosc(value); }
		}
		public decimal CenaBrutto
		{
			get { return m_CenaBrutto; }
			set { m_CenaBrutto = global::Narzedzia.ZaokraglanieLiczb.ZaokraglijKwote(value); }
		}
		public decimal CenaPodstawowa
		{
			get { return m_CenaPodstawowa; }
			set { m_CenaPodstawowa = global::Narzedzia.ZaokraglanieLiczb.ZaokraglijKwote(value); }
		}
		public byte NumerDF
		{
			get { return m_NumerDF; }
			set { m_NumerDF = value; }
		}
		public byte StawkaVAT
		{
			get
			{
				return m_StawkaVAT;
			}
			// Zero is stored as 1, so the letter mappings never see rate 0.
			set
			{
				m_StawkaVAT = value;
				if (m_StawkaVAT < 1)
					m_StawkaVAT = 1;
			}
		}
		/// <summary>
		/// Maps 1–7 to A–G and anything else to 'A'; unlike StawkaVATOpis, rate 8 gives 'A' here,
		/// not 'H'.
		/// </summary>
		[JsonIgnore]
		public char StawkaVATLiterami
		{
			get
			{
				switch (m_StawkaVAT)
				{
					case 1:
						return 'A';
					case 2:
						return 'B';
					case 3:
						return 'C';
					case 4:
						return 'D';
					case 5:
						return 'E';
					case 6:
						return 'F';
					case 7:
						return 'G';
				}
				return 'A';
			}
		}
		public bool CzyOpakowanieZwrotne
		{
			get { return m_CzyOpakowanieZwrotne; }
			set { m_CzyOpakowanieZwrotne = value; }
		}

		public void DodajPowiazanie(long p_DSLID, byte p_KtoraCzesc, decimal p_Ilosc)
		{
			Powiazania.Add(new RozkazDFPowiazanie(p_DSLID, p_KtoraCzesc, p_Ilosc));
		}

		/// <summary>
		/// Distinct DSLID values over all links, e.g. links for 5, 5 and 7 give {5, 7}.
		/// </summary>
		public HashSet<long> SkrotPowiazan()
		{
			var Rezultat = new HashSet<long>();
			foreach (var dsl in Powiazania)
				if (!Rezultat.Contains(dsl.DSLID))
					Rezultat.Add(dsl.DSLID);
			return Rezultat;
		}

		[JsonIgnore]
		public char StawkaVATOpis
		{
			get
			{
				switch (StawkaVAT)
				{
					case 1:
						return 'A';
					case 2:
						return 'B';
					case 3:
						return 'C';
					case 4:
						return 'D';
					case 5:
						return 'E';
					case 6:
						return 'F';
					case 7:
						return 'G';
					case 8:
						return 'H';
				}
				return 'A';
			}
		}
		public decimal KwotaRozliczonejZaliczki
		{
			get { return m_KwotaRozliczonejZaliczki; }
			set { m_KwotaRozliczonejZaliczki = value; }
		}
		public bool CzyZaliczka
		{
			get { return m_CzyZaliczka; }
			set { m_CzyZaliczka = value; }
		}
		public bool CzyRozliczenieZaliczki
		{
			get { return m_CzyRozliczenieZaliczki; }
			set { m_CzyRozliczenieZaliczki = value; }
		}
		public int PLU
		{
			get { return m_PLU; }
			set { m_PLU = value; }
		}
		public string JM
		{
			get { return m_JM; }
			set { m_JM = value; }
		}


	} // RozkazDFLinijka


	/// <summary>
	/// One link: a DSLID, the KtoraCzesc byte and a quantity, stored as given without rounding.
	/// </summary>
	public class RozkazDFPowiazanie
	{
		private long m_DSLID;
		private byte m_KtoraCzesc;
		private decimal m_Ilosc;

		public RozkazDFPowiazanie()
		{

		}

		public RozkazDFPowiazanie(long p_DSLID, byte p_KtoraCzesc, decimal p_Ilosc)
		{
			m_DSLID = p_DSLID;
			m_KtoraCzesc = p_KtoraCzesc;
			m_Ilosc = p_Ilosc;
		}
		public long DSLID
		{
			get { return m_DSLID; }
			set { m_DSLID = value; }
		}
		public byte KtoraCzesc
		{
			get { return m_KtoraCzesc; }
			set { m_KtoraCzesc = value; }
		}
		public decimal Ilosc
		{
			get { return m_Ilosc; }
			set { m_Ilosc = value; }
		}
	}// RozkazDFPowiazanie

	/// <summary>
	/// Klasa z informacjami o poleceniach wydawanych drukarce POSNET.
	/// </summary>
	public class RozkazPOSNET
	{
		public List<int> Tokeny = new List<int>();
		public List<ParametrPOSNET> Parametry = new List<ParametrPOSNET>();

		public RozkazPOSNET()
		{
		}
	}

	/// <summary>
	/// Klasa licząca sumę kontrolną
	/// </summary>
	public static class SumaKontrolna
	{

		/// <summary>
		/// XOR of every byte starting from 0xFF, as at least two uppercase hex digits, e.g. {0x01}
		/// gives "FE" and an empty array gives "FF".
		/// </summary>
		public static string CC(byte[] p_abyWejscie)
		{
			byte CC = 0xFF;

			for (int x = 0; x < p_abyWejscie.Length; x++)
			{
				CC ^= p_abyWejscie[x];
			}
			return string.Format("{0:X}", CC).PadLeft(2, '0');
		}

		/// <summary>
		/// Same XOR starting from 0xFF, then bit-inverted, which comes to the plain XOR of the
		/// bytes, e.g. {0x01} gives 0x01 and an empty array gives 0x00.
		/// </summary>
		public static byte CC8(byte[] p_abyWejscie)
		{
			byte CC = 0xFF;

			for (int x = 0; x < p_abyWejscie.Length; x++)
			{
				CC ^= p_abyWejscie[x];
			}

			return (byte)~CC;
		}

		/// <summary>
		/// XOR of the UTF-8 bytes as two hex digits; empty text gives "00".
		/// </summary>
		public static string XOR(string Wejscie)
		{
			return XORByte(Encoding.UTF8.GetBytes(Wejscie)).ToString("X2");
		}

		/// <summary>
		/// XOR of all bytes, or 0 for an empty array, e.g. {0x41, 0x42} gives 0x03.
		/// </summary>
		public static byte XORByte(byte[] Wejscie)
		{
			if (Wejscie.Length < 1)
				return 0;

			byte Buffer = Wejscie[0];

			for (int x = 1; x < Wejscie.Length; x++)
			{
				Buffer ^= Wejscie[x];
			}
			return Buffer;
		}

		/// <summary>
		/// Same XOR over the UTF-8 bytes, returned as a char; empty text gives '\0'.
		/// </summary>
		public static char XORWPostaciBajtu(string Wejscie)
		{
			byte[] Bajty = Encoding.UTF8.GetBytes(Wejscie);

			if (Bajty.Length < 1)
				return '\0';

			byte Buffer = Bajty[0];

			for (int x = 1; x < Bajty.Length; x++)
			{
				Buffer ^= Bajty[x];
			}
			return (char)Buffer;
		}

		/// <summary>
		/// Adds the UTF-8 bytes from the second one on, leaving out the first, and keeps the last
		/// four hex digits once the sum exceeds 0xFFFF, e.g. "ABC" gives 0x42 + 0x43 = 0x85,
		/// returned as "0085"; empty text gives "0000".
		/// </summary>
		public static string Suma(string Wejscie)
		{
			byte[] Bajty = Encoding.UTF8.GetBytes(Wejscie);

			if (Bajty.Length < 1)
				return "0000";

			int Suma = 0;
			for (int x = 1; x < Bajty.Length; x++)
			{
				Suma += Bajty[x];
			}

			string Wynik = Suma.ToString("X4");
			if (Wynik.Length > 4)
				Wynik = Wynik.Substring(Wynik.Length - 4, 4);
			return Wynik;
		}
	}
}
