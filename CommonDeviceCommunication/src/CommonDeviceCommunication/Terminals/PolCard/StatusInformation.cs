/*
 * Turns a dictionary of tag strings and values read from a card payment terminal into a flat set
 * of transaction properties. The constructor does all the work in one pass: it looks up each tag,
 * parses dates and minor-unit amounts, decodes the cardholder-verification flags and the
 * processing-mode code, and falls back to null or fixed text for missing tags. A null dictionary
 * throws at the first lookup. ToString then returns a short summary of three of the results.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace CommonDeviceCommunication.Terminals.PolCard
{
	public class StatusInformation
	{
		public StatusInformation(Dictionary<string, string> keyValuePairs)
		{
			DateTime dateTime;
			TimeSpan timeSpan;
			// The value is set only when the date tag (yyMMdd) and the time tag (hhmmss) are both
			// present and both parse. For example, a time of "142530" adds 14:25:30 to midnight of
			// the parsed day. Otherwise TransactionDateTime keeps default(DateTime).
			if (keyValuePairs.ContainsKey("9F21") && keyValuePairs.ContainsKey("9A"))
			{
				var transactionTime = keyValuePairs["9F21"];
				if (DateTime.TryParseExact(keyValuePairs["9A"], "yyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime) &&
					TimeSpan.TryParseExact(transactionTime, "hhmmss", CultureInfo.InvariantCulture, out timeSpan))
				{
					dateTime = dateTime.Add(timeSpan);
					TransactionDateTime = dateTime;
				}
			}

			DCC_Clause = keyValuePairs.GetValueOrDefault("1A15");
			DCC_Overhead = keyValuePairs.GetValueOrDefault("1B05");
			DCC_Course = keyValuePairs.GetValueOrDefault("1A0A");
			ATC = keyValuePairs.GetValueOrDefault("9F36");
			DCC_Currency = keyValuePairs.GetValueOrDefault("1A0B");
			int dccAmount;
			// Amounts arrive in hundredths, so "12345" becomes 123.45 and then "123.45". The
			// separator follows the current culture. A missing value, a non-integer or one beyond
			// int range gives "0".
			if (keyValuePairs.ContainsKey("1A0C") && int.TryParse(keyValuePairs["1A0C"], out dccAmount))
			{
				var dccAmountDecimal = 1.0m * dccAmount / 100;
				DCC_CurrencyAmount = dccAmountDecimal.ToString("f2");
			}
			else
			{
				DCC_CurrencyAmount = "0";
			}
			// The same tag feeds two properties: MerchantName falls back to fixed text, while
			// CreditCardName falls back to null.
			MerchantName = keyValuePairs.ContainsKey("1A04") ? keyValuePairs["1A04"] : "NIEZNANY";
			CreditCardName = keyValuePairs.GetValueOrDefault("1A04");
			ClientName1 = keyValuePairs.ContainsKey("1A05") ? keyValuePairs["1A05"] : "**** **** **** ****";
			AuthorizationCode = keyValuePairs.ContainsKey("1A08") ? keyValuePairs["1A08"] : "BRAK AUTHC";
			AuthorizationResponseCode = keyValuePairs.GetValueOrDefault("8A");
			WayOfReadCard = keyValuePairs.GetValueOrDefault("1A06");
			MessageFromParameter = keyValuePairs.GetValueOrDefault("1A17");
			CardAcceptorName = keyValuePairs.GetValueOrDefault("1A1C");
			CardAcceptorPostalAdress = keyValuePairs.GetValueOrDefault("1A1E");
			// This uses the same hundredths scaling as the DCC amount. When the tag is absent or
			// does not parse, CardDebit is zero but TransactionAmount stays null rather than "0".
			if (keyValuePairs.ContainsKey("9F02") && int.TryParse(keyValuePairs["9F02"], out int transactionValue))
			{
				CardDebit = 1.0m * transactionValue / 100;
				TransactionAmount = CardDebit.ToString("f2");
			}
			else
			{
				CardDebit = decimal.Zero;
			}
			AID = keyValuePairs.GetValueOrDefault("4F");
			TransactionReferenceNumber = keyValuePairs.GetValueOrDefault("1B09");
			// A value under 1B11 takes priority and is wrapped in brackets. The raw 1B10 value is
			// used only when 1B11 is absent.
			OTCEntry = keyValuePairs.ContainsKey("1B11") ? "[" + keyValuePairs["1B11"] + "]" : null;
			if (OTCEntry == null)
			{
				OTCEntry = keyValuePairs.GetValueOrDefault("1B10");
			}
			MID = keyValuePairs.GetValueOrDefault("1A1F");
			TID = keyValuePairs.GetValueOrDefault("1A20");
			Cryptogram = keyValuePairs.GetValueOrDefault("9F26");

			// Each of the first seven characters is a flag, and a "1" in position 0, 1 or 2 means
			// PIN. For example, "0001001" gives " SIGNATURE  CDCVM ", since += on a null string
			// just yields the appended text. A non-empty value shorter than seven characters, or
			// one with no flag set, leaves AuthorizationMethod null. Only a missing or empty tag
			// gives "TERMINAL".
			if (keyValuePairs.ContainsKey("1B08") && keyValuePairs["1B08"].Length > 0)
			{
				var signatureValue = keyValuePairs["1B08"];
				if (signatureValue.Length > 0 && signatureValue.Length > 6)
				{
					if (signatureValue.Substring(0, 1).Contains("1") || signatureValue.Substring(1, 1).Contains("1") || signatureValue.Substring(2, 1).Contains("1"))
					{
						AuthorizationMethod = " PIN ";
					}
					if (signatureValue.Substring(3, 1).Contains("1"))
						AuthorizationMethod += " SIGNATURE ";
					if (signatureValue.Substring(4, 1).Contains("1"))
						AuthorizationMethod += " PERSONAL ID ";
					if (signatureValue.Substring(5, 1).Contains("1"))
						AuthorizationMethod += " BEZ CVM ";
					if (signatureValue.Substring(6, 1).Contains("1"))
						AuthorizationMethod += " CDCVM ";
				}
			}
			else
			{
				AuthorizationMethod = "TERMINAL";
			}

			int processingModeValue;
			// The codes 1, 3, 4 and 5 have their own text, and every other integer maps to
			// "OFFLINE". A missing or unparsable tag leaves ProcessingMode null.
			if (keyValuePairs.ContainsKey("1A07") && int.TryParse(keyValuePairs["1A07"], out processingModeValue))
			{
				switch (processingModeValue)
				{
					case 1:
						ProcessingMode = "ONLINE";
						break;
					case 3:
						ProcessingMode = "OFFLINE (BEZCHIPOWE)";
						break;
					case 4:
						ProcessingMode = "ODESŁANIE";
						break;
					case 5:
						ProcessingMode = "REJESTRACJA";
						break;
					default:
						ProcessingMode = "OFFLINE";
						break;
				}
			}
			EntityPerformingAuthorization = "MERCHANT";
			PaymentId = keyValuePairs.GetValueOrDefault("1B01");
			// This guarantees that PaymentId is never null once construction finishes.
			if (PaymentId == null)
			{
				PaymentId = string.Empty;
			}
			MaskedPrintoutsRules = keyValuePairs.GetValueOrDefault("1B02");
			TransactionType = keyValuePairs.GetValueOrDefault("9C");
		}

		public DateTime TransactionDateTime { get; set; }
		public string DCC_Clause { get; set; }
		public string DCC_Overhead { get; set; }
		public string DCC_Course { get; set; }
		public string ATC { get; set; }
		public string DCC_Currency { get; set; }
		public string DCC_CurrencyAmount { get; set; }
		public string TransactionCurrencyCode { get; set; }
		public string MerchantName { get; set; }
		public string CreditCardName { get; set; }
		public string CardReadingMode { get; set; }
		public string ClientName1 { get; set; }
		public string AuthorizationCode { get; set; }
		public string WayOfReadCard { get; set; }
		public string MaskedExpiryDateOfCard { get; set; }
		public string AuthorizationResponseCode { get; set; }
		public string MessageFromParameter { get; set; }
		public string CardAcceptorName { get; set; }
		public string CardAcceptorStreetAdress { get; set; }
		public string CardAcceptorPostalAdress { get; set; }
		public decimal CardDebit { get; set; }
		public string TransactionAmount { get; set; }
		public string AID { get; set; }
		public string TransactionReferenceNumber { get; set; }
		public string OTCEntry { get; set; }
		public string MID { get; set; }
		public string TID { get; set; }
		public string Cryptogram { get; set; }
		public string AuthorizationMethod { get; set; }
		public string ProcessingMode { get; set; }
		public string EntityPerformingAuthorization { get; set; }
		public string PaymentId { get; set; }
		public string MaskedPrintoutsRules { get; set; }
		public string TransactionType { get; set; }

		public override string ToString()
		{
			// An unparsed TransactionDateTime prints as DateTime.MinValue, formatted with the
			// current culture.
			return "PaymentId:" + PaymentId + ", TransactionDateTime: " + TransactionDateTime.ToString() + ", AuthorizationMethod: " + AuthorizationMethod;
		}
	}
}
