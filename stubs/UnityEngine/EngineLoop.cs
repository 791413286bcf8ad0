// Not a Unity API: stands in for the engine's frame loop. RunFrame lets a frame of the given
// length pass: Update goes to each live enabled behaviour, then the coroutines that are due resume.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, double due)> routines =
            new List<(MonoBehaviour, IEnumerator, double)>();
        private static double time;

        // Runs a routine to its next yield; a WaitForSeconds holds it until that much time has passed.
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
        }

        public static void RunFrame(float seconds)
        {
            time += seconds;
            behaviours.RemoveAll(behaviour => !behaviour);
            foreach (var behaviour in behaviours.ToList())
                if (behaviour && behaviour.enabled && behaviour.gameObject.activeSelf) behaviour.Send("Update");
            var due = routines.Where(r => r.due <= time).ToList();
            routines.RemoveAll(due.Contains);
            foreach (var (owner, routine, _) in due)
                if (owner) Step(owner, routine);
        }
    }
}
