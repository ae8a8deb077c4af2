/*
 * Empty marker interface; implementing it adds no members to implement.
 */
namespace ApplicationCommon.Translations
{
    public interface ITranslationsEntityDecorator
    {
    }
}
