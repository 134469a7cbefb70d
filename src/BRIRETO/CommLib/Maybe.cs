using System;
using System.Collections.Generic;

namespace BRIRETO.CommLib
{
    /// <summary>
    /// A value that may be missing.
    /// </summary>
    public struct Maybe<T>
    {
        public static readonly Maybe<T> None = new Maybe<T>();

        public readonly bool HasValue;
        public readonly T Value;

        public Maybe(T value)
        {
            HasValue = true;
            Value = value;
        }
    }

    public static class MaybeExtensions
    {
        /// <summary>
        /// A null value gives None.
        /// </summary>
        public static Maybe<T> ToMaybe<T>(this T value)
        {
            return value == null ? Maybe<T>.None : new Maybe<T>(value);
        }

        /// <summary>
        /// The selector's result on the value; None stays None.
        /// </summary>
        public static Maybe<TResult> Map<T, TResult>(this Maybe<T> maybe, Func<T, TResult> selector)
        {
            return maybe.HasValue ? selector(maybe.Value).ToMaybe() : Maybe<TResult>.None;
        }

        /// <summary>
        /// Runs some on the value, or none when there is no value.
        /// </summary>
        public static void Match<T>(this Maybe<T> maybe, Action<T> some, Action none)
        {
            if (maybe.HasValue)
                some(maybe.Value);
            else
                none();
        }

        public static TResult Match<T, TResult>(this Maybe<T> maybe, Func<T, TResult> some, Func<TResult> none)
        {
            return maybe.HasValue ? some(maybe.Value) : none();
        }

        /// <summary>
        /// Runs the action on the value, if there is one.
        /// </summary>
        public static void MaybeExecute<T>(this Maybe<T> maybe, Action<T> action)
        {
            if (maybe.HasValue)
                action(maybe.Value);
        }

        public static T ValueOrDefault<T>(this Maybe<T> maybe, T defaultValue)
        {
            return maybe.HasValue ? maybe.Value : defaultValue;
        }

        public static T ValueOrNull<T>(this Maybe<T> maybe) where T : class
        {
            return maybe.HasValue ? maybe.Value : null;
        }

        /// <summary>
        /// The first item that passes the predicate, or None.
        /// </summary>
        public static Maybe<T> MaybeFirst<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            foreach (T item in source)
                if (predicate(item))
                    return new Maybe<T>(item);
            return Maybe<T>.None;
        }
    }
}
