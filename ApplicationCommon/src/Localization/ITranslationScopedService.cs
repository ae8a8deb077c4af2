/*
 * Holds a current Culture and returns strings by name, optionally with a count.
 */
using ApplicationCommon.Interfaces;
using System;

namespace ApplicationCommon.Localization
{
    public interface ITranslationScopedService : IScopedServiceDecorator
    {
        Culture Culture { get; set; }

        string GetString(string name, Int32? count);
        string GetString(string name);
    }
}
