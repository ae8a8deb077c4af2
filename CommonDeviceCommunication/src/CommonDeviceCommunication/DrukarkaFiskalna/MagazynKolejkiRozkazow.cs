/*
 * Keeps an in-memory queue of fiscal printer orders (RozkazDF) in one static list shared by every
 * instance, usually reached through the lazily created Singleton. Callers add, replace and remove
 * orders by ID and ask whether orders of a type or with the same receipt linkage exist, while
 * ListaRozkazow hands out a copy for iteration. Every method catches exceptions and turns them
 * into a boolean or empty result instead of letting them propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CommonDeviceCommunication.DrukarkaFiskalna;

/// <summary>
/// Magazyn rozkazów do realizacji przez kasę fiskalną
/// </summary>
public class MagazynKolejkiRozkazow
{
    private static MagazynKolejkiRozkazow m_O;

    static MagazynKolejkiRozkazow()
    {
        KolekcjaRozkazow = [];
    }

    /// <summary>
    /// Created once by the static constructor, so all instances read and change the same orders.
    /// </summary>
    private static List<RozkazDF> KolekcjaRozkazow { get; set; }

    public static MagazynKolejkiRozkazow Singleton
    {
        get
        {
            if (m_O == null) m_O = new MagazynKolejkiRozkazow();
            return m_O;
        }
    }

    public List<RozkazDF> ListaRozkazow(out bool CzyBylBlad)
    {
        CzyBylBlad = false;
        try
        {
            if (KolekcjaRozkazow == null)
            {
                CzyBylBlad = true;
                OstatniBlad = "Kolekcja rozkazów null";
                return [];
            }

            // Returns a snapshot copy, so the caller can iterate while orders are added or
            // removed.
            return KolekcjaRozkazow.ToList();
        }
        catch (Exception x)
        {
            CzyBylBlad = true;
            OstatniBlad = x.Message;
            return [];
        }
    }
    
    public bool CzyJest(long ID)
    {
        try
        {
            return KolekcjaRozkazow.Count(x => x.ID == ID) > 0;
        }
        catch (Exception)
        {
            // Any exception is reported as true, so a failed check treats the ID as already
            // present.
            return true;
        }
    }

    public bool CzyJestIdentycznyParagon(RozkazDF DoPorownania)
    {
        try
        {
            var P = DoPorownania.CiagOpisujacyPowiazania();
            // Only stored Paragon orders are compared by their linkage string; orders of other
            // types never match.
            if (KolekcjaRozkazow.Where(X => X.Rozkaz == EnumRodzajOperacji.Paragon
                                           && X.CiagOpisujacyPowiazania() == P).Count() > 0)
            {
                return true;
            }
        }
        catch (Exception)
        {
        }

        return false;
    }

    public bool CzyJestRozkazTypu(EnumRodzajOperacji T)
    {
        try
        {
            if (KolekcjaRozkazow.Where(X => X.Rozkaz == T).Count() > 0)
                return true;
        }
        catch (Exception)
        {
        }

        return false;
    }

    public bool Dodaj(RozkazDF R)
    {
        try
        {
            R.PrzygotujDoZapisu();
            // A Paragon with a non-empty DSRID is refused when any stored Paragon has the same DSR
            // set per CzyTeSameDSR. The check runs after PrzygotujDoZapisu, and other orders are
            // appended with no ID check.
            if (R.Rozkaz == EnumRodzajOperacji.Paragon && R.DSRID.Count > 0)
            {
                if (KolekcjaRozkazow.Where(x =>
                        x.Rozkaz == EnumRodzajOperacji.Paragon &&
                        x.CzyTeSameDSR(R.DSRID)).FirstOrDefault() != null)
                {
                    return false;
                }
            }

            KolekcjaRozkazow.Add(R);
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    public bool Usun(RozkazDF R)
    {
        try
        {
            // When no stored order has R's ID, Find yields null and Remove finds nothing, so Usun
            // still returns true.
            KolekcjaRozkazow.Remove((KolekcjaRozkazow.Find(x => x.ID == R.ID)));
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    public bool Zmien(RozkazDF R)
    {
        try
        {
            R.PrzygotujDoZapisu();
            // Removes the stored order with the same ID and appends R, so a changed order moves to
            // the end of the list; with no match R is simply added.
            KolekcjaRozkazow.Remove(KolekcjaRozkazow.Find(x => x.ID == R.ID));
            KolekcjaRozkazow.Add(R);
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    public string OstatniBlad = string.Empty;
}
