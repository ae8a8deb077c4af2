/*
 * Holds the data for one hotel lock card: card code, validity dates, guest details, floor,
 * building and room, card type, lock name, permission numbers, extra rooms, phone details and
 * reservation number. It is a plain container with no logic between its properties, apart from
 * null handling in two of them.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using CommonDeviceCommunication.Narzedzia;
using Narzedzia;

namespace CommonDeviceCommunication.Locks
{
    public class ZamekKartaInfo
    {
        public void WpiszOpisKlienta(int KONID)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The list starts empty but the setter accepts null, so callers that replace it should not
        /// assume it is non-null.
        /// </summary>
        public List<string> PomieszczeniaDodatkowe
        {
            get { return this._PomieszczeniaDodatkowe; }
            set { this._PomieszczeniaDodatkowe = value; }
        }
        List<string> _PomieszczeniaDodatkowe = new List<string>();

        public string KodKarty
        {
            get { return this._kodKarty; }
            set { this._kodKarty = value; }
        }

        public bool CzyDuplikat
        {
            get { return this._czyDuplikat; }
            set { this._czyDuplikat = value; }
        }
        private string _kodKarty = string.Empty;
        /// <summary>
        /// Both dates default to midnight of the day the object was created, which makes a one-day
        /// range.
        /// </summary>
        DateTime _dataOd = DateTime.Today;
        DateTime _dataDo = DateTime.Today;
        string _nazwaGoscia = string.Empty;
        private bool _czyDuplikat = false;

        public DateTime DataOd { get { return _dataOd; } set { _dataOd = value; } }
        public DateTime DataDo { get { return _dataDo; } set { _dataDo = value; } }
        public string NazwaGoscia
        {
            // A null name reads back as an empty string.
            get { return _nazwaGoscia == null ? string.Empty : _nazwaGoscia; }
            set { _nazwaGoscia = value; }
        }

        /// <summary>
        /// The floor and building values are bytes, limited to 0–255. The room number uses a 64-bit
        /// integer.
        /// </summary>
        private byte _pietro = 0;
        private byte _pietroDo = 0;
        private byte _pietroOd = 0;
        private byte _budynek = 0;
        private Int64 _pokoj = 0;

        public byte Pietro { get { return _pietro; } set { _pietro = value; } }
        public byte PietroOd { get { return _pietroOd; } set { _pietroOd = value; } }
        public byte PietroDo { get { return _pietroDo; } set { _pietroDo = value; } }
        public byte Budynek { get { return _budynek; } set { _budynek = value; } }
        public Int64 Pokoj { get { return _pokoj; } set { _pokoj = value; } }

        /// <summary>
        /// Cards default to the KartaDanych kind unless set otherwise.
        /// </summary>
        EnumRodzajKartyZamka _rodzajKarty = EnumRodzajKartyZamka.KartaDanych;
        public EnumRodzajKartyZamka RodzajKarty { get { return _rodzajKarty; } set { _rodzajKarty = value; } }

        string _NazwaZamka = string.Empty;
        public string NazwaZamka
        {
            get { return _NazwaZamka; }
            set
            {
                // Null is stored as an empty string, so the getter never returns null.
                if (string.IsNullOrEmpty(value))
                {
                    _NazwaZamka = string.Empty;
                    return;
                }
                _NazwaZamka = value;
            }
        }

        List<int> _Uprawnienia = new List<int>();
        /// <summary>
        /// The getter returns the stored list itself, so changes through it affect this object. The
        /// setter does not guard against null.
        /// </summary>
        public List<int> Uprawnienia { get { return _Uprawnienia; } set { _Uprawnienia = value; } }

        /// <summary>
        /// These three named extra rooms are stored as plain strings, separate from the
        /// PomieszczeniaDodatkowe list.
        /// </summary>
        private string m_PokojDodatkowy1 = string.Empty;

        public string PokojDodatkowy1
        {
            get { return m_PokojDodatkowy1; }
            set { m_PokojDodatkowy1 = value; }
        }
        private string m_PokojDodatkowy2 = string.Empty;

        public string PokojDodatkowy2
        {
            get { return m_PokojDodatkowy2; }
            set { m_PokojDodatkowy2 = value; }
        }
        private string m_PokojDodatkowy3 = string.Empty;

        public string PokojDodatkowy3
        {
            get { return m_PokojDodatkowy3; }
            set { m_PokojDodatkowy3 = value; }
        }
        /// <summary>
        /// Starts false and changes only when a caller sets it.
        /// </summary>
        private bool m_CzyZaprogramowalemTelefon = false;

        public bool CzyZaprogramowalemTelefon
        {
            get { return m_CzyZaprogramowalemTelefon; }
            set { m_CzyZaprogramowalemTelefon = value; }
        }
        string m_TelefonGoscia = string.Empty;
        public string TelefonGoscia
        {
            get { return m_TelefonGoscia; }
            set { m_TelefonGoscia = value; }
        }
        string m_OpisGoscia = string.Empty;
        public string OpisGoscia
        {
            get { return m_OpisGoscia; }
            set { m_OpisGoscia = value; }
        }
        /// <summary>
        /// 0 is the default when no reservation number has been set.
        /// </summary>
        private int m_NumerRezerwacji = 0;

        public int NumerRezerwacji
        {
            get { return m_NumerRezerwacji; }
            set { m_NumerRezerwacji = value; }
        }



        private string m_ZamekDodatkowy = string.Empty;

        public string ZamekDodatkowy
        {
            get { return m_ZamekDodatkowy; }
            set { m_ZamekDodatkowy = value; }
        }

        private string m_ZamekDodatkowy2 = string.Empty;

        public string ZamekDodatkowy2
        {
            get { return m_ZamekDodatkowy2; }
            set { m_ZamekDodatkowy2 = value; }
        }
        /// <summary>
        /// Defaults to 1, not 0.
        /// </summary>
        private int m_RodzajKlucza = 1;

        public int RodzajKlucza
        {
            get { return m_RodzajKlucza; }
            set { m_RodzajKlucza = value; }
        }

        /// <summary>
        /// The literal 0000 is plain decimal zero.
        /// </summary>
        private short m_PANID = 0000;
        public short PANID
        {
            get { return m_PANID; }
            set { m_PANID = value; }
        }
    }
}
