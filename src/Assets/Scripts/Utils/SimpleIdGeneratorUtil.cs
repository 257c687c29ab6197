/*
 * Hands out increasing int ids from one static counter shared by both methods.
 */
using System.Threading;

namespace Assets.Scripts.Utils
{
    public static class SimpleIdGeneratorUtil
    {
        private static int _currentId;
        
        public static int GenerateId()
        {
            // The first id is 1. This increment is not atomic, so calls from several threads can
            // return the same id.
            _currentId++;
            return _currentId;
        }

        public static int GenerateIdThreadSafe()
        { 
           // Atomic increment of the same counter as GenerateId.
           return Interlocked.Increment(ref _currentId); 
        } 
    }
}
