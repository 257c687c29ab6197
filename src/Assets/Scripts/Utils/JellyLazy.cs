/*
 * Defers building a reference value until Value is first read, then caches it and drops the
 * factory.
 */
using System;

namespace Assets.Scripts.Utils
{
    public class JellyLazy<T> where T : class
    {
        private Func<T> _lazyFactoryMethod;
        private T _value;

        public bool HasValue { get { return _value != null; } }

        public T Value
        {
            get
            {
                // The factory runs at most once. If it returns null, the factory is still cleared,
                // so Value stays null and HasValue stays false.
                if (_value == null && _lazyFactoryMethod != null)
                {
                    _value = _lazyFactoryMethod();
                    _lazyFactoryMethod = null;
                }
                return _value;
            }
        }

        public JellyLazy(Func<T> lazyFactoryMethod)
        {
            if (lazyFactoryMethod == null)
            {
                throw new Exception("Lazy factory method can't be null!");
            }
            _lazyFactoryMethod = lazyFactoryMethod;
        }

        public JellyLazy()
        {
            // This factory returns null, so Value is always null.
            _lazyFactoryMethod = () => default(T);
        }
    }
}
