/*
 * Extends the standard string localizer with lookups keyed by a Translations value, either as a
 * LocalizedString indexer or as a plain string, with optional format arguments. The generic form
 * adds IStringLocalizer<T>.
 */
using ApplicationCommon.Interfaces;
using ApplicationCommon.Translations;
using Microsoft.Extensions.Localization;
using System;
using System.Diagnostics.CodeAnalysis;

namespace ApplicationCommon.Localization
{
    public interface ICustomStringLocalizer : IStringLocalizer, IScopedServiceDecorator
    {
        LocalizedString this[Translations.Translations translation] { get; }
        LocalizedString this[Translations.Translations translation, params object[] arguments] { get; }

        String GetString(Translations.Translations translation);
        String GetString(Translations.Translations translation, params object[] arguments);
    }

    public interface ICustomStringLocalizer<T> : ICustomStringLocalizer, IStringLocalizer<T>
    {
    }
}
