/*
 * Plain data holders that describe a printer command, with no behaviour of their own. DSKomenda
 * groups a list of Parametr and a list of Token. A Parametr carries a mnemonic, a type byte and
 * one value field for each kind: text with its length, number, flag and date with a with-time
 * option. A Token pairs an id with a string.
 */
using System;
using System.Collections.Generic;

namespace CommonDeviceCommunication.DrukarkaFiskalna
{
    public class DSKomenda
    {
        public DSKomenda()
        {
            // Both lists start empty, so they are non-null unless a caller assigns null through
            // the setters.
            Parametry = new List<Parametr>();
            Tokeny = new List<Token>();
        }

        public List<Parametr> Parametry { get; set; }

        public List<Token> Tokeny { get; set; }
    }


    public class Parametr
    {
        public Parametr() { }

        public Parametr(string Mnemonik, byte TypDanych, string Tekst, int DlugoscTekstu, decimal Liczba, bool WartoscLogiczna, DateTime Data, bool CzyDataZCzasem)
        {
            this.Mnemonik = Mnemonik;
            this.TypDanych = TypDanych;
            this.Tekst = Tekst;
            // Only this constructor turns null text into an empty string. The parameterless
            // constructor and the setter can still leave Tekst null.
            if (this.Tekst == null)
                this.Tekst = string.Empty;

            this.DlugoscTekstu = DlugoscTekstu;
            this.Liczba = Liczba;
            this.WartoscLogiczna = WartoscLogiczna;
            this.Data = Data;
            this.CzyDataZCzasem = CzyDataZCzasem;

        }

        public int Id { get; set; }

        public string Mnemonik { get; set; }

        public byte TypDanych { get; set; }

        public string Tekst { get; set; }

        public int DlugoscTekstu { get; set; }

        public decimal Liczba { get; set; }

        public bool WartoscLogiczna { get; set; }

        public DateTime Data { get; set; }

        public bool CzyDataZCzasem { get; set; }
    }

    public class Token
    {
        public Token() { }

        public int Id { get; set; }

        public string Value { get; set; }
    }
}
