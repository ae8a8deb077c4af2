/*
 * Holds one shared static list of characters that the fiscal printer code treats as disallowed.
 * Callers read it through the class, and the constructor does no work.
 */
using System.Collections.Generic;

namespace CommonDeviceCommunication.DrukarkaFiskalna
{
    public class CharactersDisallowedForFiscalsPrinter
    {
        public CharactersDisallowedForFiscalsPrinter() { }

        public static List<char> List = new List<char>() { '\x27', '\x7e', '\x22', '\x2a', '\x5e', '\x23', '\x40', '\x25', '\x24', '\x26', '\x3b', '\x5c', '\x7c', '\x7b', '\x7d', '\x5b', '\x5d', '\x3f', '\x3c', '\x3e', '\x2b', '\x3d' };
    }
}
