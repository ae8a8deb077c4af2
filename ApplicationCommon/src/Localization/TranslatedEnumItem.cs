/*
 * Pairs an enum-derived id of type T with its display name.
 */
namespace ApplicationCommon.Localization
{
    public class TranslatedEnumItem<T>
    {
        public string name { get; set; }
        public T id { get; set; }
    }
}
