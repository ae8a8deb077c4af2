/*
 * Holds one named parameter value: a mnemonic, a data type code, and slots for text with its
 * length, a number, a boolean and a date with the CzyDataZCzasem flag. The type code is stored as
 * given; nothing here picks which slot applies.
 */
using System;

namespace CommonDeviceCommunication.DrukarkaFiskalna;

public class ParametrPOSNET
{
    private string m_Mnemonik = string.Empty;
    private string m_Tekst = string.Empty;
    private byte m_TypDanych;
    private int m_DlugoscTekstu;
    private decimal m_Liczba;
    private bool m_WartoscLogiczna;
    private DateTime m_Data = DateTime.MinValue;
    private bool m_CzyDataZCzasem;

    public ParametrPOSNET() { }

    /// <summary>
    /// Only the mnemonic, type code, text and length are required; an omitted p_Data is
    /// default(DateTime), equal to DateTime.MinValue and so matching the field's initial value.
    /// </summary>
    public ParametrPOSNET(string p_Mnemonik, byte p_TypDanych, string p_Tekst, int p_DlugoscTekstu, decimal p_Liczba = 0, bool p_WartoscLogiczna = false, DateTime p_Data = default, bool p_CzyDataZCZasem = false)
    {
        // Assigns through the properties, which store values without checks, so a null p_Tekst is
        // kept as null.
        Mnemonik = p_Mnemonik;
        TypDanych = p_TypDanych;
        Tekst = p_Tekst;
        DlugoscTekstu = p_DlugoscTekstu;
        Liczba = p_Liczba;
        WartoscLogiczna = p_WartoscLogiczna;
        Data = p_Data;
        CzyDataZCzasem = p_CzyDataZCZasem;
    }

    public string Mnemonik
    {
        get => m_Mnemonik;
        set => m_Mnemonik = value;
    }

    public string Tekst
    {
        get => m_Tekst;
        set => m_Tekst = value;
    }

    public byte TypDanych
    {
        get => m_TypDanych;
        set => m_TypDanych = value;
    }

    public int DlugoscTekstu
    {
        get => m_DlugoscTekstu;
        set => m_DlugoscTekstu = value;
    }

    public decimal Liczba
    {
        get => m_Liczba;
        set => m_Liczba = value;
    }

    public bool WartoscLogiczna
    {
        get => m_WartoscLogiczna;
        set => m_WartoscLogiczna = value;
    }

    public bool CzyDataZCzasem
    {
        get => m_CzyDataZCzasem;
        set => m_CzyDataZCzasem = value;
    }

    public DateTime Data
    {
        get => m_Data;
        set => m_Data = value;
    }
}
