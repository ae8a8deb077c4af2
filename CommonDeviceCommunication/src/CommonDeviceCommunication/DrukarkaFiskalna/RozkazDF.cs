/*
 * Holds one fiscal printer command: the header data, the card payment confirmation fields, the
 * lines and links to bills that printing needs, and the results that printing returns. Before
 * queuing, PrzygotujDoZapisu gives the command an ID and replaces null strings and lists, so a
 * command read from JSON with missing fields can still be printed. ZapiszParagonDoBazy later takes
 * a PFNID from the same static counter. PobierzNaglowek copies the header from another command by
 * reflection. The other methods derive text from the fields or set the receipt status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;

namespace CommonDeviceCommunication.DrukarkaFiskalna
{
	/// <summary>
	/// Rozkaz dla drukarki fiskalnej (paragon, faktura, raport, szuflada ...) - trzymany w kolejce MagazynKolejkiRozkazow.
	/// </summary>
	public class RozkazDF
	{
		/// <summary>
		/// Every instance and every thread share this counter through Interlocked. It supplies both
		/// ID and PFNID, so within one process no two such values repeat, and the first one is 1.
		/// </summary>
		private static long m_OstatnieID;

		public RozkazDF()
		{
		}

		public RozkazDF(EnumRodzajOperacji p_Rozkaz)
		{
			Rozkaz = p_Rozkaz;
		}

		#region Kolejka
		public long ID { get; set; }
		public EnumRodzajOperacji Rozkaz { get; set; }
		/// <summary>
		/// Initialised here, but JSON may set it to null; PrzygotujDoZapisu restores an empty list.
		/// </summary>
		public List<RozkazDFLinijka> Linijki { get; set; } = new List<RozkazDFLinijka>();
		public int IloscProbWykonaniaRozkazu { get; set; }
		public DateTime OstatniaProbaWydruku { get; set; }
		public bool CzyBladKrytyczny { get; set; }
		public bool CzyUsunacRozkazZKolejki { get; set; }
		public string Wynik { get; set; } = string.Empty;
		public string Opis { get; set; } = string.Empty;
		public EnumStatusParagonu StatusParagonu { get; set; } = EnumStatusParagonu.Brak;
		#endregion

		#region Wynik wydruku
		public int NumerParagonu { get; set; }
		public string KodKontrolny { get; set; } = string.Empty;
		public int NumerWydrukuFiskalnego { get; set; }
		public int NumerWydrukuFaktury { get; set; }
		public short DFTID { get; set; }
		public string NumerUnikatowyDrukarki { get; set; } = string.Empty;
		#endregion

		#region Powiązania
		public int OPRID { get; set; }
		public long PFNID { get; set; }
		public long DFNID { get; set; }
		public long FVNID { get; set; }
		public long DSNID { get; set; }
		public List<long> DSRID { get; set; } = new List<long>();
		#endregion

		#region Nagłówek dokumentu
		public List<string> BillLines { get; set; } = new List<string>();
		public string NumerRachunku { get; set; } = string.Empty;
		public string NumerFaktury { get; set; } = string.Empty;
		public string NIP { get; set; } = string.Empty;
		public string Operator { get; set; } = string.Empty;
		public string NazwaKlienta1 { get; set; } = string.Empty;
		public string NazwaKlienta2 { get; set; } = string.Empty;
		public string NazwaKlienta3 { get; set; } = string.Empty;
		public string Ulica { get; set; } = string.Empty;
		public string Miasto { get; set; } = string.Empty;
		public string FormaPlatnosci { get; set; } = string.Empty;
		public string DrugaFormaPlatnosci { get; set; } = string.Empty;
		public int KtoraFPJestKK { get; set; }
		public int IloscKopii { get; set; } = 1;
		public decimal KwotaZaplacona { get; set; }
		public DateTime DataWystawienia { get; set; } = DateTime.Now;
		public DateTime Termin { get; set; } = DateTime.Now;
		public DateTime OdDaty { get; set; }
		public DateTime DoDaty { get; set; }
		public DateTime FiscalPrinterDateTime { get; set; }
		public bool IsOpenDrawer { get; set; }
		public bool CzyKopiaDokumentu { get; set; }

		[JsonIgnore]
		public string NazwaKlientaCala
		{
			// Trims each name part and joins the non-blank ones with single spaces; for example "
			// Ab ", "" and "Cd" give "Ab Cd". It has no setter, so PobierzNaglowek does not copy
			// it.
			get { return string.Join(" ", new[] { NazwaKlienta1, NazwaKlienta2, NazwaKlienta3 }.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim())); }
		}
		#endregion

		#region Potwierdzenie karty kredytowej
		public bool CzyOdmowa { get; set; }
		public bool CzyUniewaznienie { get; set; }
		public bool CzyZwrot { get; set; }
		public bool CzyPreAutoryzacja { get; set; }
		public bool CzySprzedazNaKarteKredytowa { get; set; }
		public string TID { get; set; } = string.Empty;
		public string MID { get; set; } = string.Empty;
		public string DCC_Klauzula { get; set; } = string.Empty;
		public string DCC_Narzut { get; set; } = string.Empty;
		public string DCC_Kurs { get; set; } = string.Empty;
		public string DCC_Waluta { get; set; } = string.Empty;
		public string DCC_KwotaWaluty { get; set; } = string.Empty;
		public string ATC { get; set; } = string.Empty;
		public string AID { get; set; } = string.Empty;
		public string NazwaAkceptanta { get; set; } = string.Empty;
		public string NazwaKartyKredytowej { get; set; } = string.Empty;
		public string TrybOdczytuKarty { get; set; } = string.Empty;
		public string KodAutoryzacji { get; set; } = string.Empty;
		public decimal KwotaNaKarcie { get; set; }
		public string KwotaTransakcji { get; set; } = string.Empty;
		public string TransactionReferenceNumber { get; set; } = string.Empty;
		public string OTCEntry { get; set; } = string.Empty;
		public string Kryptogram { get; set; } = string.Empty;
		public string SposobAutoryzacjiTransakcji { get; set; } = string.Empty;
		public string TrybPrzetwarzania { get; set; } = string.Empty;
		public string PodmiotRealizujacyAutoryzacje { get; set; } = string.Empty;
		public string NumerTransakcjiZTerminala { get; set; } = string.Empty;
		public string UniewaznienieDotyczyTransakcji { get; set; } = string.Empty;
		#endregion

		/// <summary>
		/// Przed zapisem do kolejki: nadaje ID nowemu rozkazowi i zamienia null (np. z JSON) na puste wartości.
		/// </summary>
		public void PrzygotujDoZapisu()
		{
			// Only a command without an ID gets one, so queuing the same command again keeps its
			// identity.
			if (ID == 0)
				ID = Interlocked.Increment(ref m_OstatnieID);

			// Goes by reflection over every readable and writable string property, so a new string
			// property is covered without a change here.
			foreach (var P in GetType().GetProperties().Where(x => x.PropertyType == typeof(string) && x.CanWrite && x.CanRead))
				if (P.GetValue(this) == null)
					P.SetValue(this, string.Empty);

			// Lists that deserialisation set to null are replaced, so later Count and SelectMany
			// calls do not throw.
			Linijki ??= new List<RozkazDFLinijka>();
			BillLines ??= new List<string>();
			DSRID ??= new List<long>();
		}

		/// <summary>
		/// Po pobraniu z kolejki do wydruku.
		/// </summary>
		public void OdbierzPoZapisie()
		{
			OstatniaProbaWydruku = DateTime.Now;
		}

		/// <summary>
		/// Kopiuje nagłówek (wszystko poza ID, linijkami i powiązaniami z rachunkami) z innego rozkazu.
		/// </summary>
		public void PobierzNaglowek(RozkazDF Zrodlo)
		{
			// Copies every public property that has both a getter and a setter, so the links
			// PFNID, DFNID, FVNID, DSNID and OPRID come along too. Reference values such as
			// BillLines end up shared with the source, not duplicated.
			foreach (var P in typeof(RozkazDF).GetProperties().Where(x => x.CanWrite && x.CanRead))
			{
				// The target keeps its own identity, lines and bill links.
				if (P.Name == nameof(ID) || P.Name == nameof(Linijki) || P.Name == nameof(DSRID))
					continue;
				P.SetValue(this, P.GetValue(Zrodlo));
			}
		}

		public string CiagOpisujacyPowiazania()
		{
			// Flattens each line's own link summary into one list.
			var DSL = Linijki.SelectMany(x => x.SkrotPowiazan()).ToList();
			// A command with no links at all is described by its ID, for example "ID:12".
			if (DSRID.Count == 0 && DSL.Count == 0)
				return "ID:" + ID.ToString();

			// For DSRID 5 and 7 and the line link "a", the result is "5,7|a"; the bar is present
			// even when one side is empty.
			return string.Join(",", DSRID) + "|" + string.Join(",", DSL);
		}

		public bool CzyTeSameDSR(List<long> p_DSRID)
		{
			// Requires equal counts and no own ID missing from the other list. Order is ignored,
			// so [3,4] matches [4,3], and a null list never matches.
			return p_DSRID != null && DSRID.Count == p_DSRID.Count && !DSRID.Except(p_DSRID).Any();
		}

		public void ZapiszDFN(EnumStatusParagonu p_Status)
		{
			StatusParagonu = p_Status;
		}

		public void ZmienStatusParagonu(EnumStatusParagonu p_Status)
		{
			StatusParagonu = p_Status;
		}

		/// <summary>
		/// Rejestruje paragon przed wydrukiem: nadaje PFNID, zapamiętuje drukarkę, status Wpisany.
		/// </summary>
		public bool ZapiszParagonDoBazy(short p_DFTID, string p_NumerUnikatowy, ref string p_NumerRachunku)
		{
			// A PFNID is assigned only once; a second registration keeps it. It comes from the
			// counter shared with ID.
			if (PFNID == 0)
				PFNID = Interlocked.Increment(ref m_OstatnieID);
			DFTID = p_DFTID;
			// A null printer identifier is stored as an empty string.
			NumerUnikatowyDrukarki = p_NumerUnikatowy ?? string.Empty;
			// The caller's bill number is only changed from null to empty; any other value is left
			// as it is.
			p_NumerRachunku ??= string.Empty;
			StatusParagonu = EnumStatusParagonu.Wpisany;
			// No step here can fail, so the method returns true.
			return true;
		}

		public List<string> KlauzulaPodzielona(int p_Dlugosc)
		{
			var Linie = new List<string>();
			// Surrounding whitespace is dropped first; a null or blank clause yields an empty
			// list.
			var Tekst = (DCC_Klauzula ?? string.Empty).Trim();
			// Cuts the clause into chunks of p_Dlugosc characters, with the last chunk shorter: a
			// 10-character clause with p_Dlugosc 4 gives pieces of 4, 4 and 2.
			for (int x = 0; x < Tekst.Length; x += p_Dlugosc)
				Linie.Add(Tekst.Substring(x, Math.Min(p_Dlugosc, Tekst.Length - x)));
			return Linie;
		}
	}
}
