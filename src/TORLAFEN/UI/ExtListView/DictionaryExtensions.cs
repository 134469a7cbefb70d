namespace TORLAFEN.UI.ExtListView
{
    using BRIRETO.CommLib;
    using System.Collections.Generic;

    internal static class DictionaryExtensions
    {
        //MaybeGetValue
        //'Safely' get value from key, return None if it doesn't exist

        public static Maybe<TValue> MaybeGetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            TValue value;
            bool hasKey = dictionary.TryGetValue(key, out value);
            if (!hasKey)
            {
                return Maybe<TValue>.None;
            }

            return value.ToMaybe();
        }
    }
}
