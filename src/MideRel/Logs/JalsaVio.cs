using UnityEngine;

namespace MideRel.Logs
{
    public static class JalsaVio
    {
        public static void Log(string message)
        {
            Debug.Log(message);
        }
    }
}
