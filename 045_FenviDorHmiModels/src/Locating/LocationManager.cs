/*
 * Builds throwing, validating and try-style accessors on top of a subclass's GetDataCore, which
 * reports success as a bool and hands the found object to a callback.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Locating
{
    public abstract class LocationManager
    {
        public T GetData<T>([NotNull] LocatingContext locatingContext)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException(nameof(locatingContext));
            }
            // The callback stores the found object into r, cast to T, so a wrong type throws
            // InvalidCastException. A true result without any callback call returns default(T).
            var r = default(T);
            if (GetDataCore(locatingContext, t => r = (T) t))
            {
                return r;
            }
            throw new LoactionInvalidException(locatingContext.Location);
        }

        public bool IsLoactionValid([NotNull] LocatingContext locatingContext)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException(nameof(locatingContext));
            }
            // Passing a null callback asks only whether the location resolves, so GetDataCore
            // overrides must accept a null getData.
            return GetDataCore(locatingContext, null);
        }

        public bool TryGetData<T>([NotNull] LocatingContext locatingContext, Action<T> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException(nameof(locatingContext));
            }
            // When getData is null, the null-conditional also skips the cast, so a type mismatch
            // surfaces only when a callback is supplied.
            return GetDataCore(locatingContext, o => getData?.Invoke((T)o));
        }

        protected abstract bool GetDataCore([NotNull] LocatingContext locatingContext, Action<object> getData = null);
    }
}
