// Stand-in for the Unity engine's Profiler, with the members this project's scripts use.
using System;

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        // A texture takes four bytes a pixel; nothing else here holds engine memory.
        public static long GetRuntimeMemorySizeLong(Object o) => o is Texture t ? (long)t.width * t.height * 4 : 0;
        public static long GetTotalAllocatedMemoryLong() => GC.GetTotalMemory(false);
    }
}
