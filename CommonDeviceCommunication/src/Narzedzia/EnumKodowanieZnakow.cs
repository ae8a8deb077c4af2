/*
 * Int enum of character encodings numbered from ASCII = 1 to Slavonic = 12; zero has no name.
 */
namespace Narzedzia
{
    public enum EnumKodowanieZnakow : int
    {
        ASCII = 1,
        WindowsPL,
        WindowsEE,
        Latin2,
        Mazovia,
        ISO8859_2,
        CP852,
        MeX,
        CorelDraw,
        Amiga,
        Mac,
        Slavonic,
    }
}
