/*
 * Describes one VAT rate: database ID, rate number, symbol, percentage, start date and flags for
 * exempt, not-subject and farmer rates. Instances are filled either from a DataRow or from
 * explicit values, and Litera maps the rate number to a letter.
 */
using System;
using System.Data;
using Narzedzia;

namespace CommonDeviceCommunication.DrukarkaFiskalna;

public class OpisStawkiVAT
{
    /// <summary>
    /// VAT_Nr 1 to 7 gives 'A' to 'G' (e.g. 3 gives 'C'); 0 or anything above 7 gives 'X'.
    /// </summary>
    public char Litera
    {
        get
        {
            if (VAT_Nr == 1) return 'A';
            if (VAT_Nr == 2) return 'B';
            if (VAT_Nr == 3) return 'C';
            if (VAT_Nr == 4) return 'D';
            if (VAT_Nr == 5) return 'E';
            if (VAT_Nr == 6) return 'F';
            if (VAT_Nr == 7) return 'G';
            return 'X';
        }
    }

    private int m_VAT_ID;
    public int VAT_ID
    {
        get => m_VAT_ID;
        set => m_VAT_ID = value;
    }


    private byte m_VAT_Nr;
    public byte VAT_Nr
    {
        get => m_VAT_Nr;
        set => m_VAT_Nr = value;
    }

    private string m_VAT_Symbol = string.Empty;
    public string VAT_Symbol
    {
        get => m_VAT_Symbol;
        set => m_VAT_Symbol = value;
    }

    private decimal m_VAT_Procent;
    public decimal VAT_Procent
    {
        get => m_VAT_Procent;
        set => m_VAT_Procent = value;
    }

    private DateTime m_VAT_DataOd = DateTime.MinValue;
    public DateTime VAT_DataOd
    {
        get => m_VAT_DataOd;
        set => m_VAT_DataOd = value;
    }

    private bool m_VAT_CzyZwolniona;
    public bool VAT_CzyZwolniona
    {
        get => m_VAT_CzyZwolniona;
        set => m_VAT_CzyZwolniona = value;
    }

    private bool m_VAT_CzyNiePodlega;
    public bool VAT_CzyNiePodlega
    {
        get => m_VAT_CzyNiePodlega;
        set => m_VAT_CzyNiePodlega = value;
    }

    private bool m_VAT_CzyStawkaDlaRolnika;
    public bool VAT_CzyStawkaDlaRolnika
    {
        get => m_VAT_CzyStawkaDlaRolnika;
        set => m_VAT_CzyStawkaDlaRolnika = value;
    }

    public OpisStawkiVAT() { }

    public OpisStawkiVAT(DataRow W)
    {
        // A null row leaves every property at its default: symbol empty, date DateTime.MinValue,
        // numbers zero, flags false.
        if (W == null) return;
        // Each named column must exist in the row's table, since the DataRow indexer throws for an
        // unknown column name; the value conversion is left to WalkaZNullami.
        VAT_ID = WalkaZNullami.Int2Int(W["VAT_ID"]);
        VAT_Nr = WalkaZNullami.Byte2Byte(W["VAT_Nr"]);

        VAT_Symbol = WalkaZNullami.String2String(W["VAT_Symbol"]);
        VAT_Procent = WalkaZNullami.Decimal2Decimal(W["VAT_Procent"]);
        VAT_DataOd = WalkaZNullami.DateTime2DateTime(W["VAT_DataOd"]);
        VAT_CzyZwolniona = WalkaZNullami.Bool2Bool(W["VAT_CzyZwolniona"]);
        VAT_CzyNiePodlega = WalkaZNullami.Bool2Bool(W["VAT_CzyNiePodlega"]);
        VAT_CzyStawkaDlaRolnika = WalkaZNullami.Bool2Bool(W["VAT_CzyStawkaDlaRolnika"]);
    }

    /// <summary>
    /// VAT_DataOd stays DateTime.MinValue and VAT_CzyStawkaDlaRolnika stays false, since this
    /// constructor does not set them.
    /// </summary>
    public OpisStawkiVAT(int ID, int Okres, byte Nr, string Symbol, decimal Procent, bool Zwolniona, bool NiePodlega)
    {
        VAT_ID = ID;
        VAT_Nr = Nr;
        VAT_Symbol = Symbol;
        VAT_Procent = Procent;
        VAT_CzyZwolniona = Zwolniona;
        VAT_CzyNiePodlega = NiePodlega;
    }
}
