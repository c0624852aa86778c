using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace LANRITRO.Extensions
{
    /// <summary>
    /// Collection von LINQ Methoden
    /// </summary>
    public static class Linq
    {
        /// <summary>
        /// Gibt ein bool zureck, ob <paramref name="source"/> mind. ein Element enthällt
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static bool ContainsAll<T>(this IEnumerable<T> source, IEnumerable<T> CheckItems)
        {
            if (Generics.IsNull(source))
            {
                throw new ArgumentNullException(nameof(source), "Angegebenes Quell IEnumerable ist Null");
            }
            if (Generics.IsNull(CheckItems))
            {
                throw new ArgumentNullException(nameof(CheckItems), "Die zu checkende Sequenz darf nicht Null sein");
            }

            // An empty source or an empty CheckItems gives false. An empty CheckItems is not
            // treated as being contained in every source.
            if (source.IsEmpty())
            {
                return false;
            }
            if (CheckItems.IsEmpty())
            {
                return false;
            }

            // Each item in CheckItems triggers a Contains scan of source, so the cost is about the
            // product of both lengths, and a lazy source is enumerated again for every check.
            // Duplicates in CheckItems are checked again and do not change the result.
            return CheckItems.All(g => source.Contains(g));
		}
        /// <inheritdoc cref="ContainsAll{T}(IEnumerable{T},IEnumerable{T})"/>
        public static bool ContainsAll<T>(this IEnumerable<T> source, params T[] CheckItems)
        {
            // The cast is needed so that the IEnumerable overload is chosen; without it the params
            // overload would call itself.
            return source.ContainsAll((IEnumerable<T>)CheckItems);
        }

        /// <summary>
        /// Gibt einen bool zurück, ob <paramref name="source"/> mind. ein Element <paramref name="CheckItems"/> enthällt.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static bool ContainsAny<T>(this IEnumerable<T> source, IEnumerable<T> CheckItems)
        {
            if (Generics.IsNull(source))
            {
                throw new ArgumentNullException(nameof(source), "Angegebenes Quell IEnumerable ist Null");
            }
            if (Generics.IsNull(CheckItems))
            {
                throw new ArgumentNullException(nameof(CheckItems), "Die zu checkende Sequenz darf nicht Null sein");
            }
			
            // Either sequence being empty gives false before any Contains call.
            if (source.IsEmpty())
            {
                return false;
            }
            if (CheckItems.IsEmpty())
            {
                return false;
            }

            // Stops at the first item of CheckItems that is found in source.
            return CheckItems.Any(g => source.Contains(g));
		}
		/// <inheritdoc cref="ContainsAny{T}(IEnumerable{T},IEnumerable{T})"/>
		public static bool ContainsAny<T>(this IEnumerable<T> source, params T[] CheckItems)
		{
			// The cast picks the IEnumerable overload and avoids calling this params overload
			// again.
			return source.ContainsAny((IEnumerable<T>)CheckItems);
		}

        /// <summary>
        /// Gibt ein Dictionary mit der angegebenen <paramref name="KeySelector"/> Logik zurück
        /// Wo der <typeparamref name="TKey"/> das key ist, und der Wert die Anzahl des Auftretens im gegebenen<paramref name="source"/> IEnumerable ist
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <typeparam name="TKey"></typeparam>
        /// <param name="source"></param>
        /// <param name="keySelector"></param>
        /// <returns></returns>
        public static Dictionary<TKey, int> CountBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> KeySelector)
        {
            if (Generics.IsNull(source))
            {
                throw new ArgumentNullException(nameof(source), "Quell IEnumerable ist null");
            }
            if (Generics.IsNull(KeySelector))
            {
                throw new ArgumentNullException(nameof(KeySelector), "Selector Funktion ist null");
            }

            // Keys are compared with the default equality comparer of TKey.
            var erg = new Dictionary<TKey, int>();
            foreach (var item in source)
            {
                var key = KeySelector(item);
                // A key is added with 0 and incremented right away, so every stored count is at
                // least 1. Dictionary rejects a null key, so a selector that returns null throws.
                if (!erg.ContainsKey(key))
                {
                    erg.Add(key, 0);
                }
                erg[key]++;
            }
            return erg;
        }

		/// <summary>
		/// Gibt den angegebenen <paramref name="CustomDefault"/> zureck wenn das gegebene IEnumerable nicht das element am gegebenen index enthällt
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <param name="index"></param>
		/// <param name="CustomDefault"></param>
		/// <returns></returns>
		public static T? ElementAtOrDefault<T>(this IEnumerable<T> source, int index, Func<T?> CustomDefault) where T : class
            => Generics.IsNull(CustomDefault) ? throw new ArgumentNullException(nameof(CustomDefault), "Keine Defaultwert übergeben")
                                              : source.ElementAtOrDefault(index) ?? CustomDefault();

		/// <summary>
		/// Gibt das erste element von <paramref name="source"/> zurück, wenn <paramref name="source"/> das element nicht enthällt
		/// den mit <paramref name="CustomDefault"/> erstellten neuen Wert zurück
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <param name="CustomDefault"></param>
		/// <returns></returns>
		public static T? FirstOrDefault<T>(this IEnumerable<T> source, Func<T?> CustomDefault) where T : class
			=> Generics.IsNull(source) ? throw new ArgumentNullException(nameof(source), "Quell IEnumberalbe ist Null")
									   : Generics.IsNull(CustomDefault) ? throw new ArgumentNullException(nameof(CustomDefault), "Keine Defaultwert übergeben")
																	    : source.IsEmpty() ? CustomDefault()
																						   : source.First()!;

		/// <inheritdoc cref="FirstOrDefault{T}(IEnumerable{T}, Func{T})"/>
		public static T? FirstOrDefault<T>(this IEnumerable<T> source, Func<T, bool> predicate, Func<T?> CustomDefault) where T : class
			=> Generics.IsNull(source) ? throw new ArgumentNullException(nameof(source), "Quell IEnumberalbe ist Null")
									   : Generics.IsNull(CustomDefault) ? throw new ArgumentNullException(nameof(CustomDefault), "Keine Defaultwert übergeben")
																		: source.IsEmpty() ? CustomDefault()
																						   : source.FirstOrDefault(predicate) ?? CustomDefault();

		/// <summary>
		/// Führt die angegebene <paramref name="action"/> Funktion auf jedem einzelnen element aus
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <param name="action"></param>
		/// <exception cref="ArgumentNullException"><paramref name="source"/> oder <paramref name="action"/> sind null</exception>
		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            if (Generics.IsNull(source))
            {
                throw new ArgumentNullException(nameof(source), "Quell IEnumberalbe ist Null");
            }
            if (Generics.IsNull(action))
            {
                throw new ArgumentNullException(nameof(action), "Keine Aktion übergeben");
            }

            foreach (var item in source)
            {
                action(item);
            }
        }

		/// <summary>
		/// Gibt einen boll wert zureck, ob die angegebene sequenz kein elment enthällt
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"><paramref name="source"/> darf nicht null sein</exception>
		public static bool IsEmpty<T>(this IEnumerable<T> source)
			=> Generics.IsNull(source) ? throw new ArgumentNullException(nameof(source), "Angegebene Quell IEnumerable ist Null")
									   : !source.Any();

		/// <summary>
		/// Gibt einen bool zurück, ob die Sequenz null oder leer ist.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <returns></returns>
		public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
			=> Generics.IsNull(source) || source.IsEmpty();

		/// <summary>
		/// Gibt einen bool wert zurück, ob die angegebene Quell sequenz nur ein element enthällt
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"><paramref name="source"/> darf nicht null sein</exception>
		public static bool IsSingle<T>(this IEnumerable<T> source)
		{
			if (Generics.IsNull(source))
				throw new ArgumentNullException(nameof(source), "Angegebene Quell IEnumerable ist Null");

			// The enumerator is not disposed after the check.
			var enumerator = source.GetEnumerator();

			// true only if the first MoveNext finds an element and a second one finds none. At
			// most two elements are read, so an endless source still returns.
			return enumerator.MoveNext() && !enumerator.MoveNext();
		}

		/// <summary>
		/// Gibt das letzte element von <paramref name="source"/> zurück, wenn <paramref name="source"/> das element nicht enthällt
		/// den mit <paramref name="CustomDefault"/> erstellten neuen Wert zurück
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <param name="CustomDefault"></param>
		/// <returns></returns>
		public static T? LastOrDefault<T>(this IEnumerable<T> source, Func<T?> CustomDefault) where T : class
			=> Generics.IsNull(source) ? throw new ArgumentNullException(nameof(source), "Quell IEnumberalbe ist Null")
									   : Generics.IsNull(CustomDefault) ? throw new ArgumentNullException(nameof(CustomDefault), "Keine Defaultwert übergeben")
																		: source.IsEmpty() ? CustomDefault()
																						   : source.Last();

		/// <inheritdoc cref="LastOrDefault{T}(IEnumerable{T}, Func{T?})"/>
		public static T? LastOrDefault<T>(this IEnumerable<T> source, Func<T, bool> predicate, Func<T?> CustomDefault) where T : class
			=> Generics.IsNull(source) ? throw new ArgumentNullException(nameof(source), "Quell IEnumberalbe ist Null")
									   : Generics.IsNull(CustomDefault) ? throw new ArgumentNullException(nameof(CustomDefault), "Keine Defaultwert übergeben")
																		: source.IsEmpty() ? CustomDefault()
																						   : source.LastOrDefault(predicate) ?? CustomDefault();

		#region Methoden nach T in SByte
		/// <summary>
		/// Gibt den Median der angegebenen Quell collection zurück
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"><paramref name="source"/> darf nicht null sein</exception>
		[CLSCompliant(false)]
        public static double Median(this IEnumerable<sbyte> source)
        {
            if (Generics.IsNull(source))
            {
                throw new ArgumentNullException(nameof(source), "Quell IEnumerable ist Null");
            }

            // Sorting runs once per enumeration of oSource. Count and each ElementAt below
            // enumerate it again, so the sort is repeated each time.
            var oSource = source.OrderBy(o => o);

            var Anzahl = oSource.Count();
            // With an odd count this is the middle index. With an even count it is the upper of
            // the two middle indices. Example: for 4 items, index 2 pairs with index 1, and for
            // [1,2,3,4] the result is (3+2)/2 = 2.5.
            var index = Anzahl / 2;

            // An empty source has Anzahl 0, which counts as even, so ElementAt(0) throws
            // ArgumentOutOfRangeException; no empty result is returned.
            if (!Functions.IsEven(Anzahl))
            {
                return oSource.ElementAt(index);
            }
            else
            {
                // The two middle sbyte values are widened to int before they are added, so the sum
                // cannot overflow. The cast to double keeps the .5, so [1,2] gives 1.5 and not 1.
                return (oSource.ElementAt(index) + oSource.ElementAt(index - 1)) / (double)2;
            }
        }
        /// <summary>
        /// Gibt den Median der angegebenen Quell collection zurück
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"><paramref name="source"/> darf nicht null sein</exception>
        public static double Median(this IEnumerable<byte> source)
        {
            if (Generics.IsNull(source))
            {
                throw new ArgumentNullException(nameof(source), "Quell IEnumerable ist Null");
            }

            var oSource = source.OrderBy(o => o);

            var Anzahl = oSource.Count();
            var index = Anzahl / 2;

            if (!Functions.IsEven(Anzahl))
            {
                return oSource.ElementAt(index);
            }
            else
            {
                // The byte sum is computed as int, so it cannot overflow, and dividing by a double
                // keeps the fraction.
                return (oSource.ElementAt(index) + oSource.ElementAt(index - 1)) / (double)2;
            }
        }
        /// <summary>
        /// Gibt den Median der angegebenen Quell collection zurück
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"><paramref name="source"/> darf nicht null sein</exception>
        public static double Median(this IEnumerable<short> source)
        {
            if (Generics.IsNull(source))
            {
                throw new ArgumentNullException(nameof(source), "Quell IEnumerable ist Null");
            }

            var oSource = source.OrderBy(o => o);

            var Anzahl = oSource.Count();
            var index = Anzahl / 2;

            if (!Functions.IsEven(Anzahl))
            {
                return oSource.ElementAt(index);
            }
            else
            {
                // The short sum is widened to int before the division.
                return (oSource.ElementAt(index) + oSource.ElementAt(index - 1)) / (double)2;
            }
        }
        /// <summary>
        /// Gibt den Median der angegebenen Quell collection zurück
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"><paramref name="source"/> darf nicht null sein</exception>
        [CLSCompliant(false)]
        public static double Median(this IEnumerable<ushort> source)
        {
            if (Generics.IsNull(source))
            {
                throw new ArgumentNullException(nameof(source), "Quell IEnumerable ist Null");
            }

            var oSource = source.OrderBy(o => o);

            var Anzahl = oSource.Count();
            var index = Anzahl / 2;

            if (!Functions.IsEven(Anzahl))
            {
                return oSource.ElementAt(index);
            }
            else
            {
                // The ushort sum is widened to int before the division.
                return (oSource.ElementAt(index) + oSource.ElementAt(index - 1)) / (double)2;
            }
        }
        /// <summary>
        /// Gibt den Median der angegebenen Quell collection zurück
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"><paramref name="source"/> darf nicht null sein</exception>
        public static double Median(this IEnumerable<int> source)
        {
            if (Generics.IsNull(source))
            {
                throw new ArgumentNullException(nameof(source), "Quell IEnumerable ist Null");
            }

            var oSource = source.OrderBy(o => o);

            var Anzahl = oSource.Count();
            var index = Anzahl / 2;

            if (!Functions.IsEven(Anzahl))
            {
                return oSource.ElementAt(index);
            }
            else
            {
                // The int sum is added in int, so it can overflow before the division when both
                // middle values are large.
                return (oSource.ElementAt(index) + oSource.ElementAt(index - 1)) / (double)2;
            }
        }
        /// <summary>
        /// Gibt den Median der angegebenen Quell collection zurück
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"><paramref name="source"/> darf nicht null sein</exception>
        [CLSCompliant(false)]
        public static double Median(this IEnumerable<uint> source)
        {
            if (Generics.IsNull(source))
            {
                throw new ArgumentNullException(nameof(source), "Quell IEnumerable ist Null");
            }

            var oSource = source.OrderBy(o => o);

            var Anzahl = oSource.Count();
            var index = Anzahl / 2;

            if (!Functions.IsEven(Anzahl))
            {
                return oSource.ElementAt(index);
            }
            else
            {
                // The uint sum is added in uint, so it wraps around on overflow before it is
                // converted to double.
                return (oSource.ElementAt(index) + oSource.ElementAt(index - 1)) / (double)2;
            }
        }
        /// <summary>
        /// Gibt den Median der angegebenen Quell collection zurück
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"><paramref name="source"/> darf nicht null sein</exception>
        public static double Median(this IEnumerable<long> source)
        {
            if (Generics.IsNull(source))
            {
                throw new ArgumentNullException(nameof(source), "Quell IEnumerable ist Null");
            }

            var oSource = source.OrderBy(o => o);

            var Anzahl = oSource.Count();
            var index = Anzahl / 2;

            if (!Functions.IsEven(Anzahl))
            {
                return oSource.ElementAt(index);
            }
            else
            {
                // The long sum is added in long before it is converted to double.
                return (oSource.ElementAt(index) + oSource.ElementAt(index - 1)) / (double)2;
            }
        }
        /// <summary>
        /// Gibt den Median der angegebenen Quell collection zurück
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"><paramref name="source"/> darf nicht null sein</exception>
        [CLSCompliant(false)]
        public static double Median(this IEnumerable<ulong> source)
        {
            if (Generics.IsNull(source))
            {
                throw new ArgumentNullException(nameof(source), "Quell IEnumerable ist Null");
            }

            var oSource = source.OrderBy(o => o);

            var Anzahl = oSource.Count();
            var index = Anzahl / 2;

            if (!Functions.IsEven(Anzahl))
            {
                return oSource.ElementAt(index);
            }
            else
            {
                // The ulong sum is added in ulong, so it wraps around on overflow before the
                // division.
                return (oSource.ElementAt(index) + oSource.ElementAt(index - 1)) / (double)2;
            }
        }
        /// <summary>
        /// Gibt den Median der angegebenen Quell collection zurück
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"><paramref name="source"/> darf nicht null sein</exception>
        public static double Median(this IEnumerable<float> source)
        {
            if (Generics.IsNull(source))
            {
                throw new ArgumentNullException(nameof(source), "Quell IEnumerable ist Null");
            }

            var oSource = source.OrderBy(o => o);

            var Anzahl = oSource.Count();
            var index = Anzahl / 2;

            if (!Functions.IsEven(Anzahl))
            {
                return oSource.ElementAt(index);
            }
            else
            {
                // The float sum is divided by a float 2, so the division is done in float
                // precision and only then widened to double.
                return (oSource.ElementAt(index) + oSource.ElementAt(index - 1)) / (float)2;
            }
        }
        /// <summary>
        /// Gibt den Median der angegebenen Quell collection zurück
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"><paramref name="source"/> darf nicht null sein</exception>
        public static double Median(this IEnumerable<double> source)
        {
            if (Generics.IsNull(source))
            {
                throw new ArgumentNullException(nameof(source), "Quell IEnumerable ist Null");
            }

            var oSource = source.OrderBy(o => o);

            var Anzahl = oSource.Count();
            var index = Anzahl / 2;

            if (!Functions.IsEven(Anzahl))
            {
                return oSource.ElementAt(index);
            }
            else
            {
                // With double values, NaN and infinities take part in the sort under the default
                // comparer.
                return (oSource.ElementAt(index) + oSource.ElementAt(index - 1)) / (double)2;
            }
        }
        /// <summary>
        /// Gibt den Median der angegebenen Quell collection zurück
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"><paramref name="source"/> darf nicht null sein</exception>
        public static decimal Median(this IEnumerable<decimal> source)
        {
            if (Generics.IsNull(source))
            {
                throw new ArgumentNullException(nameof(source), "Quell IEnumerable ist Null");
            }

            var oSource = source.OrderBy(o => o);

            var Anzahl = oSource.Count();
            var index = Anzahl / 2;

            if (!Functions.IsEven(Anzahl))
            {
                return oSource.ElementAt(index);
            }
            else
            {
                // The decimal result stays exact for the average of the two middle values, so
                // [1,2] gives exactly 1.5m.
                return (oSource.ElementAt(index) + oSource.ElementAt(index - 1)) / (decimal)2;
            }
        }

        /// <summary>
        /// Projeziert jedes einzelne element des angegebenen Quell IEnumerable mit hilfe der angegebenen Selector methode
        /// Führt anschließend Median(IEnumerable(sbyte)) ausführen
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="selector"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static double Median<T>(this IEnumerable<T> source, Func<T, sbyte> selector)
        {
            if (Generics.IsNull(selector))
            {
                throw new ArgumentNullException(nameof(selector), "Übergebene Funktion ist Null");
            }

            // A null source is not checked here; the guard in Median(IEnumerable<sbyte>) catches
            // it only as the result of Select, so Select itself throws first.
            return source.Select(selector).Median();
        }
        /// <summary>
        /// Projeziert jedes einzelne element des angegebenen Quell IEnumerable mit hilfe der angegebenen Selector methode
        /// Führt anschließend Median(IEnumerable(byte)) ausführen
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="selector"></param>
        /// <returns></returns>
        public static double Median<T>(this IEnumerable<T> source, Func<T, byte> selector)
        {
            if (Generics.IsNull(selector))
            {
                throw new ArgumentNullException(nameof(selector), "Übergebene Funktion ist Null");
            }

            return source.Select(selector).Median();
        }
        /// <summary>
        /// Projeziert jedes einzelne element des angegebenen Quell IEnumerable mit hilfe der angegebenen Selector methode
        /// Führt anschließend Median(IEnumerable(short)) ausführen
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="selector"></param>
        /// <returns></returns>
        public static double Median<T>(this IEnumerable<T> source, Func<T, short> selector)
        {
            if (Generics.IsNull(selector))
            {
                throw new ArgumentNullException(nameof(selector), "Übergebene Funktion ist Null");
            }

            return source.Select(selector).Median();
        }
        /// <summary>
        /// Projeziert jedes einzelne element des angegebenen Quell IEnumerable mit hilfe der angegebenen Selector methode
        /// Führt anschließend Median(IEnumerable(ushort)) ausführen
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="selector"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static double Median<T>(this IEnumerable<T> source, Func<T, ushort> selector)
        {
            if (Generics.IsNull(selector))
            {
                throw new ArgumentNullException(nameof(selector), "Übergebene Funktion ist Null");
            }

            return source.Select(selector).Median();
        }
        /// <summary>
        /// Projeziert jedes einzelne element des angegebenen Quell IEnumerable mit hilfe der angegebenen Selector methode
        /// Führt anschließend Median(IEnumerable(int)) ausführen
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="selector"></param>
        /// <returns></returns>
        public static double Median<T>(this IEnumerable<T> source, Func<T, int> selector)
        {
            if (Generics.IsNull(selector))
            {
                throw new ArgumentNullException(nameof(selector), "Übergebene Funktion ist Null");
            }

            return source.Select(selector).Median();
        }
        /// <summary>
        /// Projeziert jedes einzelne element des angegebenen Quell IEnumerable mit hilfe der angegebenen Selector methode
        /// Führt anschließend Median(IEnumerable(uint)) ausführen
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="selector"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static double Median<T>(this IEnumerable<T> source, Func<T, uint> selector)
        {
            if (Generics.IsNull(selector))
            {
                throw new ArgumentNullException(nameof(selector), "Übergebene Funktion ist Null");
            }

            return source.Select(selector).Median();
        }
        /// <summary>
        /// Projeziert jedes einzelne element des angegebenen Quell IEnumerable mit hilfe der angegebenen Selector methode
        /// Führt anschließend Median(IEnumerable(long)) ausführen
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="selector"></param>
        /// <returns></returns>
        public static double Median<T>(this IEnumerable<T> source, Func<T, long> selector)
        {
            if (Generics.IsNull(selector))
            {
                throw new ArgumentNullException(nameof(selector), "Übergebene Funktion ist Null");
            }

            return source.Select(selector).Median();
        }
        /// <summary>
        /// Projeziert jedes einzelne element des angegebenen Quell IEnumerable mit hilfe der angegebenen Selector methode
        /// Führt anschließend Median(IEnumerable(ulong)) ausführen
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="selector"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static double Median<T>(this IEnumerable<T> source, Func<T, ulong> selector)
        {
            if (Generics.IsNull(selector))
            {
                throw new ArgumentNullException(nameof(selector), "Übergebene Funktion ist Null");
            }

            return source.Select(selector).Median();
        }
        /// <summary>
        /// Projeziert jedes einzelne element des angegebenen Quell IEnumerable mit hilfe der angegebenen Selector methode
        /// Führt anschließend Median(IEnumerable(float)) ausführen
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="selector"></param>
        /// <returns></returns>
        public static float Median<T>(this IEnumerable<T> source, Func<T, float> selector)
        {
            if (Generics.IsNull(selector))
            {
                throw new ArgumentNullException(nameof(selector), "Übergebene Funktion ist Null");
            }

            // The double median is narrowed back to float, so a result that needed double
            // precision is rounded.
            return (float)source.Select(selector).Median();
        }
        /// <summary>
        /// Projeziert jedes einzelne element des angegebenen Quell IEnumerable mit hilfe der angegebenen Selector methode
        /// Führt anschließend Median(IEnumerable(double)) ausführen
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="selector"></param>
        /// <returns></returns>
        public static double Median<T>(this IEnumerable<T> source, Func<T, double> selector)
        {
            if (Generics.IsNull(selector))
            {
                throw new ArgumentNullException(nameof(selector), "Übergebene Funktion ist Null");
            }

            return source.Select(selector).Median();
        }
        /// <summary>
        /// Projeziert jedes einzelne element des angegebenen Quell IEnumerable mit hilfe der angegebenen Selector methode
        /// Führt anschließend Median(IEnumerable(decimal)) ausführen
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="selector"></param>
        /// <returns></returns>
        public static decimal Median<T>(this IEnumerable<T> source, Func<T, decimal> selector)
        {
            if (Generics.IsNull(selector))
            {
                throw new ArgumentNullException(nameof(selector), "Übergebene Funktion ist Null");
            }

            return source.Select(selector).Median();
        }
		#endregion

		#region Der meist vorkommende Wert in der Sequenz nach T
		#region Base
		/// <summary>
		/// Shared body for every Modus overload. Equality is decided by the default comparer of T
		/// through GroupBy.
		/// </summary>
		private static T Modus_Base<T>(IEnumerable<T> source)
        {
            if (Generics.IsNull(source))
            {
                // The message string is passed as the paramName argument here, unlike the other
                // guards in this class.
                throw new ArgumentNullException("Quell IEnumerable ist Null.");
            }

            // The empty check is needed because First would otherwise throw
            // InvalidOperationException, and this method reports an empty source as
            // ArgumentException.
            if (source.IsEmpty())
            {
                throw new ArgumentException("Quell IEnumerable ist leer!");
            }

            // Groups equal values and returns the key of a largest group. OrderByDescending is
            // stable, so on a tie the value whose group was seen first in source wins. Example:
            // [3,1,3,1] gives 3.
            return source.GroupBy(o => o)
                .Select(g => new ValueCount<T, int>(g.Key, g.Count()))
                .OrderByDescending(i => i.Quantity)
                .First()
                .Number;
        }
        /// <summary>
        /// Projects each element with selector and finds the most frequent projected value. A null
        /// source is caught inside the call below.
        /// </summary>
        private static TInput Modus_Base<TSource, TInput>(IEnumerable<TSource> source, Func<TSource, TInput> selector)
        {
            if (Generics.IsNull(selector))
            {
                throw new ArgumentNullException(nameof(selector), "Übergebene Projectionsfunktion ist Null.");
            }

            return Modus_Base(source.Select(selector));
        }
        #endregion

        /// <summary>
        /// Gibt den meist vorkommendsten Wert in der angegebenen Quell Sequenz an
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static sbyte Modus(this IEnumerable<sbyte> source) => Modus_Base(source);
        /// <summary>
        /// Gibt den meist vorkommendsten Wert in der angegebenen Quell Sequenz an
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static byte Modus(this IEnumerable<byte> source) => Modus_Base(source);
        /// <summary>
        /// Gibt den meist vorkommendsten Wert in der angegebenen Quell Sequenz an
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static short Modus(this IEnumerable<short> source) => Modus_Base(source);
        /// <summary>
        /// Gibt den meist vorkommendsten Wert in der angegebenen Quell Sequenz an
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static ushort Modus(this IEnumerable<ushort> source) => Modus_Base(source);
        /// <summary>
        /// Gibt den meist vorkommendsten Wert in der angegebenen Quell Sequenz an
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static int Modus(this IEnumerable<int> source) => Modus_Base(source);
        /// <summary>
        /// Gibt den meist vorkommendsten Wert in der angegebenen Quell Sequenz an
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static uint Modus(this IEnumerable<uint> source) => Modus_Base(source);
        /// <summary>
        /// Gibt den meist vorkommendsten Wert in der angegebenen Quell Sequenz an
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static long Modus(this IEnumerable<long> source) => Modus_Base(source);
        /// <summary>
        /// Gibt den meist vorkommendsten Wert in der angegebenen Quell Sequenz an
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static ulong Modus(this IEnumerable<ulong> source) => Modus_Base(source);
        /// <summary>
        /// Gibt den meist vorkommendsten Wert in der angegebenen Quell Sequenz an
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static float Modus(this IEnumerable<float> source) => Modus_Base(source);
        /// <summary>
        /// Gibt den meist vorkommendsten Wert in der angegebenen Quell Sequenz an
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static double Modus(this IEnumerable<double> source) => Modus_Base(source);
        /// <summary>
        /// Gibt den meist vorkommendsten Wert in der angegebenen Quell Sequenz an
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static decimal Modus(this IEnumerable<decimal> source) => Modus_Base(source);

		/// <summary>
		/// Gibt den meist vorkommendsten Wert in der angegebenen Quell Sequenz an
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <returns></returns>
		[CLSCompliant(false)]
        public static sbyte Modus<TSource>(this IEnumerable<TSource> source, Func<TSource, sbyte> selector) => Modus_Base(source, selector);

		/// <summary>
		/// Gibt den meist vorkommendsten Wert in der angegebenen Quell Sequenz an
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <returns></returns>
		public static byte Modus<TSource>(this IEnumerable<TSource> source, Func<TSource, byte> selector) => Modus_Base(source, selector);

		/// <summary>
		/// Gibt den meist vorkommendsten Wert in der angegebenen Quell Sequenz an
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <returns></returns>
		public static short Modus<TSource>(this IEnumerable<TSource> source, Func<TSource, short> selector) => Modus_Base(source, selector);

		/// <summary>
		/// Gibt den meist vorkommendsten Wert in der angegebenen Quell Sequenz an
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <returns></returns>
		[CLSCompliant(false)]
        public static ushort Modus<TSource>(this IEnumerable<TSource> source, Func<TSource, ushort> selector) => Modus_Base(source, selector);

		/// <summary>
		/// Gibt den meist vorkommendsten Wert in der angegebenen Quell Sequenz an
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <returns></returns>
		public static int Modus<TSource>(this IEnumerable<TSource> source, Func<TSource, int> selector) => Modus_Base(source, selector);

		/// <summary>
		/// Gibt den meist vorkommendsten Wert in der angegebenen Quell Sequenz an
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <returns></returns>
		[CLSCompliant(false)]
        public static uint Modus<TSource>(this IEnumerable<TSource> source, Func<TSource, uint> selector) => Modus_Base(source, selector);

		/// <summary>
		/// Gibt den meist vorkommendsten Wert in der angegebenen Quell Sequenz an
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <returns></returns>
		public static long Modus<TSource>(this IEnumerable<TSource> source, Func<TSource, long> selector) => Modus_Base(source, selector);

		/// <summary>
		/// Gibt den meist vorkommendsten Wert in der angegebenen Quell Sequenz an
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <returns></returns>
		[CLSCompliant(false)]
        public static ulong Modus<TSource>(this IEnumerable<TSource> source, Func<TSource, ulong> selector) => Modus_Base(source, selector);

		/// <summary>
		/// Gibt den meist vorkommendsten Wert in der angegebenen Quell Sequenz an
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <returns></returns>
		public static float Modus<TSource>(this IEnumerable<TSource> source, Func<TSource, float> selector) => Modus_Base(source, selector);

		/// <summary>
		/// Gibt den meist vorkommendsten Wert in der angegebenen Quell Sequenz an
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <returns></returns>
		public static double Modus<TSource>(this IEnumerable<TSource> source, Func<TSource, double> selector) => Modus_Base(source, selector);

		/// <summary>
		/// Gibt den meist vorkommendsten Wert in der angegebenen Quell Sequenz an
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <returns></returns>
		public static decimal Modus<TSource>(this IEnumerable<TSource> source, Func<TSource, decimal> selector) => Modus_Base(source, selector);
		#endregion

		/// <summary>
		/// Gibt ein zufälliges element des angegebenen <paramref name="source"/>
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <returns></returns>
		public static T Random<T>(this IEnumerable<T> source)
        {
            #region Null Checks
            if (Generics.IsNull(source))
            {
                throw new ArgumentNullException(nameof(source), "Quell IEnumerable ist null");
            }
            if (source.IsEmpty())
            {
                throw new ArgumentException("Quell IEnumerable ist leer", nameof(source));
            }
            #endregion
            // Each call builds a new Random from a Guid hash, so two calls made at once still get
            // different seeds.
            var rng = new Random(Guid.NewGuid().GetHashCode());

            // Sorting by random keys and then taking the first item picks one element. The whole
            // source is sorted for a single pick.
            return source.OrderBy(_ => rng.Next()).First();
        }

		/// <summary>
		/// Gibt das einzige element von <paramref name="source"/> zurück, wenn <paramref name="source"/> das element nicht enthällt
		/// den mit <paramref name="CustomDefault"/> erstellten neuen Wert zurück
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <param name="CustomDefault"></param>
		/// <returns></returns>
		public static T? SingleOrDefault<T>(this IEnumerable<T> source, Func<T?> CustomDefault) where T : class
			=> Generics.IsNull(CustomDefault) ? throw new ArgumentNullException(nameof(CustomDefault), "Keine Defaultwert übergeben")
											  : source.IsEmpty() ? CustomDefault()
																 : source.Single();

		/// <inheritdoc cref="SingleOrDefault{T}(IEnumerable{T}, Func{T}? )"/>
		public static T? SingleOrDefault<T>(this IEnumerable<T> source, Func<T, bool> predicate, Func<T?> CustomDefault) where T : class
			=> Generics.IsNull(CustomDefault) ? throw new ArgumentNullException(nameof(CustomDefault), "Keine Defaultwert übergeben")
											  : source.IsEmpty() ? CustomDefault()
																 : source.SingleOrDefault(predicate) ?? CustomDefault();

		/// <summary>
		/// Projiziert jedes Element von <paramref name="source"/> in eine Zeichenfolge, verbindet dann die Zeichenfolgenelemente,
		/// wobei der angegebene Trennzeichen zwischen jedem Element verwendet wird
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <param name="Selector"></param>
		/// <param name="Seperator"></param>
		/// <returns></returns>
		public static string StringJoin<T>(this IEnumerable<T> source, Func<T, string> Selector, string Seperator)
        {
            if (Generics.IsNull(source))
            {
                throw new ArgumentNullException(nameof(source), "Quell IEnumerable ist null");
            }
            if (Generics.IsNull(Selector))
            {
                throw new ArgumentNullException(nameof(Selector), "Projektions Funktion ist null");
            }
            // A null separator is rejected here, even though string.Join itself would accept one.
            if (Generics.IsNull(Seperator))
            {
                throw new ArgumentNullException(nameof(Seperator), "übergebener Spererator ist null");
            }

            // Selector runs once per element while the string is built. An empty source gives an
            // empty string.
            return string.Join(Seperator, source.Select(Selector));
        }

        /// <summary>
        /// Teilt die angegebene <paramref name="source"/> sequenz in teilsequenzen auf, jede Untersequenz
        /// hat dabei die Größe <paramref name="Size"/>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        [Obsolete("Bitte .Chunk() verwenden. (Da die Funktion ab NET6.0 unter diesen Namen selbst enthalten ist)")]
        public static IEnumerable<IEnumerable<T>> Batch<T>(this IEnumerable<T> source, int Size)
            => source.Batch(Size, x => x);

        /// <summary>
        /// Teilt die angegebene <paramref name="source"/> sequenz in teilsequenzen auf, jede Untersequenz
        /// hat dabei die Größe <paramref name="Size"/>. 
        /// Wendet dan das angegebene <paramref name="ResultSelector"/> auf jedes teil Element an.
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="source"></param>
        /// <param name="count"></param>
        /// <param name="ResultSelector"></param>
        /// <returns></returns>
        [Obsolete("Bitte .Chunk() verwenden. (Da die Funktion ab NET6.0 unter diesen Namen selbst enthalten ist)")]
       public static IEnumerable<TResult> Batch<TSource, TResult>(this IEnumerable<TSource> source, int Size, Func<IEnumerable<TSource>, TResult> ResultSelector)
            => source.Chunk(Size, ResultSelector);

        /// <summary>
        /// Teilt die angegebene <paramref name="source"/> sequenz in teilsequenzen auf, jede Untersequenz
        /// hat dabei die Größe <paramref name="Size"/>. 
        /// Wendet dan das angegebene <paramref name="ResultSelector"/> auf jedes teil Element an.
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="source"></param>
        /// <param name="count"></param>
        /// <param name="ResultSelector"></param>
        /// <exception cref="ArgumentNullException"><paramref name="source"/> oder <paramref name="ResultSelector"/> sind null</exception>
        public static IEnumerable<TResult> Chunk<TSource, TResult>(this IEnumerable<TSource> source, int Size, Func<IEnumerable<TSource>, TResult> ResultSelector)
        {
            if (Generics.IsNull(source))
                throw new ArgumentNullException(nameof(source), "Quell IEnumerable ist Null");

            if (Generics.IsNull(ResultSelector))
                throw new ArgumentNullException(nameof(ResultSelector), "Übergebener ResultSelector ist Null");

            // A Size of zero or less is rejected up front, because new TSource[0] could never fill
            // up and a negative Size would throw inside the iterator.
            if (Size <= 0)
                throw new ArgumentOutOfRangeException(nameof(Size), "Parameter muss größer als 0 sein");


            // Validation runs eagerly here; the local iterator only starts reading source when the
            // result is enumerated.
            return Chunk();


            // Local iterator that does the chunking. Items are copied into fixed arrays of length
            // Size, and a chunk is released only after it is full.
            IEnumerable<TResult> Chunk()
            {
                TSource[]? bucket = null;
                var count = 0;

                foreach (var item in source)
                {
                    (bucket ??= new TSource[Size])[count++] = item;

                    if (count == Size)
                    {
                        // Every full chunk is handed to ResultSelector as a fresh array. The
                        // reference is dropped below and a new array is made for the next chunk,
                        // so the selector may keep the array it receives.
                        yield return ResultSelector(bucket!);

                        count = 0;
                        bucket = null;
                    }
                }

                // The last partial chunk is trimmed to the real item count. Example: 7 items with
                // Size 3 give chunks of 3, 3 and 1. An empty source yields nothing.
                if (bucket is not null && count > 0)
                {
                    Array.Resize(ref bucket, count);
                    yield return ResultSelector(bucket!);
                }
            }
        }

		/// <summary>
		/// Gibt eine sequenz mit allen eindeutigen Elementen von <paramref name="value"/> zurück
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <typeparam name="TKey"></typeparam>
		/// <param name="value"></param>
		/// <param name="KeySelector"></param>
		/// <returns></returns>
		public static IEnumerable<T> Distinct<T, TKey>(this IEnumerable<T> value, Func<T, TKey> KeySelector)
			=> Generics.IsNull(value) ? throw new ArgumentNullException(nameof(value), "Quell IEnumerator ist null")
									  : Generics.IsNull(KeySelector) ? throw new ArgumentNullException(nameof(KeySelector), "Übergebener KeySelector ist null")
																	 : value.GroupBy(KeySelector).Select(x => x.First());

		/// <summary>
		/// Gibt alle Elemente von <paramref name="source"/> zurück, die <paramref name="predicate"/> nicht erfüllen
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <param name="predicate"></param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"><paramref name="source"/> oder <paramref name="predicate"/> sind null</exception>
		public static IEnumerable<T> Except<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			if (Generics.IsNull(source))
				throw new ArgumentNullException(nameof(source), "Angegebene Quell IEnumerable ist Null");

			if (Generics.IsNull(predicate))
				throw new ArgumentNullException(nameof(predicate), "Angegebenes Predicate ist Null");

			// Every item that does not match predicate is kept, duplicates and order included.
			return source.Where(x => !predicate(x));
		}

		/// <summary>
		/// Gibt alle Elemente von <paramref name="source"/> ohne <paramref name="value"/> zurück
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"><paramref name="source"/> darf nicht null sein</exception>
		public static IEnumerable<T> Except<T>(this IEnumerable<T> source, T value)
		{
			if (Generics.IsNull(source))
				throw new ArgumentNullException(nameof(source), "Angegebene Quell IEnumerable ist Null");

			// Only items equal to value are removed; other duplicates and the order are kept.
			return source.Where(x => !EqualityComparer<T>.Default.Equals(x, value));
		}

		/// <summary>
		/// Führt die angegebene <paramref name="action"/> methode auf jedem einzelnen Element aus ohne den wert zu verändern und gibt den neuen wert zurück
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <param name="action"></param>
		/// <exception cref="ArgumentNullException"><paramref name="source"/> oder <paramref name="action"/> sind null</exception>
		public static IEnumerable<T> Pipe<T>(this IEnumerable<T> source, Action<T> action)
        {
            if (Generics.IsNull(source))
                throw new ArgumentNullException(nameof(source), "Quell IEnumerable ist Null");

            if (Generics.IsNull(action))
                throw new ArgumentNullException(nameof(action), "Übergebene Action ist Null");

            // Validation is kept apart from the iterator so that null arguments throw immediately.
            // Inside a yield method the checks would wait until the first MoveNext.
            return PipeIterator(source, action);
        }
        /// <summary>
        /// Runs action on each item just before that item is yielded. The side effect happens once
        /// per enumeration, so enumerating the result twice runs action twice.
        /// </summary>
        private static IEnumerable<T> PipeIterator<T>(IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
                yield return item;
            }
        }

        /// <summary>
        /// Gibt ein <paramref name="source"/> mit allen zufällig generierten werten zurück
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="assoc"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"><paramref name="source"/> darf nicht null sein</exception>
        /// <exception cref="ArgumentException"><paramref name="source"/> darf nicht leer sein</exception>
        public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source)
        {
            #region Null checks
            if (Generics.IsNull(source))
            {
                throw new ArgumentNullException(nameof(source), "Quell IEnumerable ist null");
            }
            // Shuffle rejects an empty source with ArgumentException and does not return an empty
            // sequence.
            if (source.IsEmpty())
            {
                throw new ArgumentException("Quell IEnumerable ist leer", nameof(source));
            }
            #endregion

            // The seed comes from a new Guid, so separate calls in quick succession do not share a
            // time-based seed.
            var rng = new Random(Guid.NewGuid().GetHashCode());
            
            // Each item gets its own random key, and the items are sorted by that key. The ToList
            // forces the whole shuffle to happen now, so repeated enumeration returns the same
            // order.
            return source.Select(x => new KeyedItem<int, T>(rng.Next(), x))
                .OrderBy(x => x.Number)
                .Select(x => x.Item)
                .ToList();
        }

		/// <summary>
		/// Gibt <paramref name="count"/> elemente am ende einer sequenz zurück
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <param name="count"></param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"><paramref name="source"/> darf nicht null sein</exception>
		/// <exception cref="ArgumentOutOfRangeException">Der Wert von <paramref name="count"/> darf nicht größer sein als die Gesamtanzahl der Elemente in <paramref name="source"/></exception>
		public static IEnumerable<T> TakeEnd<T>(this IEnumerable<T> source, int count)
        {

            #region Null Checks
            if (Generics.IsNull(source))
            {
                throw new ArgumentNullException(nameof(source), "Quell IEnumerable ist Null");
            }
            // Both bounds are checked eagerly, before the iterator exists, so a bad count throws
            // at the call site and not on first enumeration. A count equal to the number of
            // elements is allowed and returns the whole sequence reversed.
            if (count <= 0 || count > source.Count())
            {
                throw new ArgumentOutOfRangeException(nameof(count), count, "Muss größer 0 und kleiner der Gesamtanzahl der Elemente sein");
            }
            #endregion

            // The checks above run when TakeEnd is called; the local iterator defers the actual
            // walk until the result is enumerated.
            return TakeEndIterator();

            IEnumerable<T> TakeEndIterator()
            {
                // The index starts at the last element; count was checked against Count() earlier,
                // so at least one item is always yielded.
                int i = source.Count() - 1;
                // Walks backwards from the last index and yields exactly count items, so the tail
                // comes out in reverse order. Example: source [1,2,3,4,5], count 2 gives 5 then 4.
                // Count and ElementAt run again on every step, so a lazy source is re-enumerated
                // each time.
                while (source.Count() - 1 - count < i)
                {
                    yield return source.ElementAt(i);

                    i--;
                }
            }

        }

		/// <summary>
		/// Gibt <paramref name="count"/> viele beliebige elemente <typeparamref name="T"/> der angegebene <paramref name="source"/> zurück
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <param name="count"></param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"><paramref name="source"/> darf nicht null sein</exception>
		/// <exception cref="ArgumentException"><paramref name="source"/> darf nicht leer sein</exception>
		/// <exception cref="ArgumentException"><paramref name="count"/> muss größer 0 sein</exception>
		public static IEnumerable<T> TakeRandom<T>(this IEnumerable<T> source, int count)
        {
            #region Null Checks
            if (Generics.IsNull(source))
            {
                throw new ArgumentNullException(nameof(source), "Quell IEnumerable ist null");
            }
            if (source.IsEmpty())
            {
                throw new ArgumentException("Quell IEnumerable ist leer", nameof(source));
            }
            // Only the lower bound is checked; a count larger than the source is allowed.
            if (count <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(count), "Darf nicht 0 oder kleiner sein.");
            }
            #endregion
            var rng = new Random(Guid.NewGuid().GetHashCode());
            // The result is lazy, and rng.Next runs again on every enumeration, so enumerating
            // twice can give a different selection. If count exceeds the number of items, Take
            // returns every item in random order.
            return source.OrderBy(_ => rng.Next()).Take(count);
        }

		/// <summary>
        /// Sollte <paramref name="shouldExecute"/> true ergeben, dann wird die angegebene <paramref name="predicate"/> Funktion auf jedes element des 
        /// angegebenen <paramref name="source"/> IEnumerable angewendet. ergibt <paramref name="shouldExecute"/> false dann wird <paramref name="source"/> zurück gegeben
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="shouldExecute"></param>
        /// <param name="predicate"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"><paramref name="source"/> oder <paramref name="shouldExecute"/> ist true und <paramref name="predicate"/> sind null</exception>
        public static IEnumerable<T> WhereIf<T>(this IEnumerable<T> source, bool shouldExecute, Func<T, bool> predicate)
        {
            if (Generics.IsNull(source))
                throw new ArgumentNullException(nameof(source), "Quell IEnumerable ist Null");

            if ( shouldExecute)
            {
                // predicate is checked only when shouldExecute is true; with false, a null
                // predicate is accepted and source is returned unchanged.
                return Generics.IsNull(predicate) ? throw new ArgumentNullException(nameof(predicate), "Übergebens Predicate ist Null")
                                                 : source.Where(predicate);
            }
            else
            {
                return source;
            }

        }

		/// <summary>
		/// Sollte <paramref name="shouldExecute"/> true ergeben, dann wird die angegebene <paramref name="predicate"/> Funktion auf jedes element des 
		/// angegebenen <paramref name="source"/> IEnumerable angewendet. ergibt <paramref name="shouldExecute"/> false dann wird <paramref name="source"/> zurück gegeben
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <param name="shouldExecute"></param>
		/// <param name="predicate"></param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"><paramref name="source"/> oder <paramref name="shouldExecute"/> ist true und <paramref name="predicate"/> sind null</exception>
		public static IEnumerable<T> WhereIf<T>(this IEnumerable<T> source, bool shouldExecute, Func<T, int, bool> predicate)
        {
            if (Generics.IsNull(source))
                throw new ArgumentNullException(nameof(source), "Quell IEnumerable ist Null");

            if ( shouldExecute)
            {
                // The null check on predicate applies only on the filtering path; with
                // shouldExecute false, source is returned as it is.
                return Generics.IsNull(predicate) ? throw new ArgumentNullException(nameof(predicate), "Übergebens Predicate ist Null")
                                                 : source.Where(predicate);
            }
            else
            {
                return source;
            }
        }
		/// <summary>
		/// Iteriert über <paramref name="source"/> nutzend <see cref="IEnumerable{T}.GetEnumerator"/> solange bis der <paramref name="tocken"/> angibt 
		/// das <see cref="CancellationToken.IsCancellationRequested"/> true ist
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <param name="tocken"></param>
		/// <returns></returns>
		public static IEnumerable<T> WithCancellation<T>(this IEnumerable<T> source, CancellationToken tocken)
            => source.TakeWhile(_ => !tocken.IsCancellationRequested);
    }
}
