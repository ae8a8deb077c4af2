/*
 * Turns enum members into id/name lists and display strings, translating the names through the
 * injected localizer. Each listing method walks the enum's values or names, resolves each member
 * and asks GetDisplayValue for its text. GetDisplayValue looks for a DisplayAttribute on the
 * member's field and passes its Name to the localizer as the key. Without the attribute it falls
 * back to the plain member name. GetEnumKeyValue is the only listing that uses member names
 * untranslated.
 */
using ApplicationCommon.Interfaces;

using ApplicationCommon.Translations;

using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ApplicationCommon.Localization
{
    public class EnumHelper : IScopedServiceDecorator
    {
        private readonly ICustomStringLocalizer _localizer;

        public EnumHelper(ICustomStringLocalizer localizer)
        {
            _localizer = localizer;
        }

        public List<TranslatedEnumItem<int>> GetTranslatedEnumDictionary<TEnum>()
            where TEnum : struct, Enum
        {
            // Shortcut for the generic form with int ids, so a member Red = 2 gives id 2.
            return GetTranslatedEnumDictionary<TEnum, int>();
        }

        public List<TranslatedEnumItem<string>> GetTranslatedEnumDictionaryAsString<TEnum>()
            where TEnum : struct, Enum
        {
            List<TranslatedEnumItem<string>> resultList = new List<TranslatedEnumItem<string>>();

            // Ids here are member names, so a member Red gives id "Red" paired with its display
            // text.
            var stringValues = Enum.GetNames(typeof(TEnum));

            foreach (var item in stringValues)
            {
                var enumValue = (Enum)Enum.Parse(typeof(TEnum), item);
                resultList.Add(new TranslatedEnumItem<string> { id = item, name = GetDisplayValue<TEnum>(enumValue) });
            }

            return resultList;
        }


        public List<TranslatedEnumItem<TValueType>> GetTranslatedEnumDictionary<TEnum, TValueType>()
            where TEnum : struct, Enum
        {
            List<TranslatedEnumItem<TValueType>> resultList = new List<TranslatedEnumItem<TValueType>>();

            var intValues = Enum.GetValues(typeof(TEnum));
            foreach (Enum value in intValues)
            {
                // Convert.ChangeType turns the boxed enum into TValueType through its numeric
                // value; for example, Red = 2 with TValueType long gives 2L. That number is then
                // mapped back to a name and parsed to the enum member.
                TValueType intValue = (TValueType)Convert.ChangeType(value, typeof(TValueType));
                var enumValue = (Enum)Enum.Parse(typeof(TEnum), Enum.GetName(typeof(TEnum), intValue));
                resultList.Add(new TranslatedEnumItem<TValueType> { id = intValue, name = GetDisplayValue<TEnum>(enumValue) });
            }

            return resultList;
        }


        public List<object> GetTranslatedEnumDictionary<TEnum>(List<TEnum> enumValues)
            where TEnum : struct, Enum
        {
            List<object> resultList = new List<object>();

            foreach (var enumValue in enumValues)
            {
                var enumEnumValue = (Enum)Enum.Parse(typeof(TEnum), Enum.GetName(typeof(TEnum), enumValue));
                // Items are anonymous objects whose id is the enum value itself, not its number.
                resultList.Add(new { id = enumValue, name = GetDisplayValue<TEnum>(enumEnumValue) });
            }

            return resultList;
        }

        public string GetDisplayValue<TEnum>(Enum value)
            where TEnum : struct, Enum
        {
            // The field is found by the member name from ToString, so the attribute read is the
            // one on that enum member.
            DisplayAttribute[] attributes = value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DisplayAttribute), false) as DisplayAttribute[];

            if (attributes != null && attributes.Length > 0)
            {
                // The attribute's Name is a localizer key, not the text shown.
                return _localizer[attributes[0].Name];
            }

            return value.ToString();
        }

        /// <summary>
        /// Same lookup as the generic overload, for callers that have only an Enum value.
        /// </summary>
        public string GetDisplayValue(Enum value)
        {
            DisplayAttribute[] attributes = value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DisplayAttribute), false) as DisplayAttribute[];

            if (attributes != null && attributes.Length > 0)
            {
                return _localizer[attributes[0].Name];
            }

            return value.ToString();
        }

        public List<TranslatedEnumItem<TValueType>> GetEnumKeyValue<TEnum, TValueType>()
            where TEnum : struct, Enum
        {
            List<TranslatedEnumItem<TValueType>> resultList = new List<TranslatedEnumItem<TValueType>>();

            var intValues = Enum.GetValues(typeof(TEnum));
            foreach (TValueType intValue in intValues)
            {
                var enumValue = (Enum)Enum.Parse(typeof(TEnum), Enum.GetName(typeof(TEnum), intValue));
                // Names here are the raw member names, with no localization.
                resultList.Add(new TranslatedEnumItem<TValueType> { id = intValue, name = enumValue.ToString() });
            }

            return resultList;
        }
    }
}
