// Stand-in for the Translatable library, which no registry serves here: translation classes are
// plain classes whose properties hold the English text; a factory creates them and, for an enum
// marked [Translatable], lists each value with its [Translation] text. No other language source.
using System;
using System.Linq;
using System.Reflection;

namespace Translatable
{
    /// <summary>
    /// Marks a class whose string properties are texts to translate.
    /// </summary>
    public interface ITranslatable
    {
    }

    [AttributeUsage(AttributeTargets.Enum)]
    public class TranslatableAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TranslationAttribute : Attribute
    {
        public TranslationAttribute(string translation)
        {
            Translation = translation;
        }

        public string Translation { get; }
    }

    public class EnumTranslation<T> where T : struct
    {
        public EnumTranslation(string translation, T value)
        {
            Translation = translation;
            Value = value;
        }

        public string Translation { get; }
        public T Value { get; }

        /// <summary>
        /// Each value of the enum with its [Translation] text, or its name when it has none.
        /// </summary>
        public static EnumTranslation<T>[] CreateDefaultEnumTranslation()
        {
            return typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(f => new EnumTranslation<T>(f.GetCustomAttribute<TranslationAttribute>()?.Translation ?? f.Name, (T)f.GetValue(null)))
                .ToArray();
        }
    }

    /// <summary>
    /// Where translated texts come from; none is given here, so the English texts stay.
    /// </summary>
    public interface ITranslationSource
    {
    }

    public interface ITranslationFactory
    {
        T CreateTranslation<T>() where T : ITranslatable, new();
        T UpdateOrCreateTranslation<T>(T translation) where T : ITranslatable, new();
    }

    public class TranslationFactory : ITranslationFactory
    {
        /// <summary>
        /// Without a source the English texts of the classes stay.
        /// </summary>
        public TranslationFactory(ITranslationSource translationSource)
        {
        }

        public T CreateTranslation<T>() where T : ITranslatable, new()
        {
            return new T();
        }

        public T UpdateOrCreateTranslation<T>(T translation) where T : ITranslatable, new()
        {
            return translation == null ? CreateTranslation<T>() : translation;
        }
    }
}
