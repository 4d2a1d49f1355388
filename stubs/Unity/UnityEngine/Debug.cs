// Stand-in for UnityEngine's Debug log (messages go to standard output), written for this project.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message == null ? "Null" : message.ToString());
        }
    }
}
