// Stand-in for UnityEngine's coroutines: Coroutine, YieldInstruction, WaitForSeconds, WaitForFixedUpdate, AsyncOperation.
// Note for WWW (engine-physics): implement the internal interface IYieldWait (bool Done) and a coroutine that yields it resumes once Done.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
    internal interface IYieldWait { bool Done { get; } }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float s; public WaitForSeconds(float seconds) { s = seconds; } }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public class AsyncOperation : YieldInstruction, IYieldWait
    {
        /// <summary>
        /// isDone is fixed at true in this stub, unlike Unity, where it stays false until the
        /// operation finishes, so a coroutine that yields an AsyncOperation resumes on its next
        /// update pass.
        /// </summary>
        public bool isDone { get { return true; } }
        /// <summary>
        /// progress is fixed at 1 here, where Unity reports the fraction actually completed.
        /// </summary>
        public float progress { get { return 1f; } }
        bool IYieldWait.Done { get { return isDone; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal bool done;
        internal Coroutine waiter;
        internal object wait;
        internal int stamp;
        internal double until;
    }

    static class Coroutines
    {
        internal enum Phase { Fixed = 1, Update = 2 }
        internal static List<Coroutine> all = new List<Coroutine>();
        static int Stamp(int phase) { return EngineHost.frame * 4 + phase; }

        internal static Coroutine Start(MonoBehaviour b, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!b.go.activeInHierarchy || b.destroyed)
            {
                EngineHost.Print("error: Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = b, routine = routine, method = method };
            all.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { EngineHost.Report(e); more = false; }
            if (c.done) return;
            if (!more) { Finish(c); return; }
            object w = c.routine.Current;
            if (w is IEnumerator) w = Start(c.owner, (IEnumerator)w, null);
            c.wait = w;
            c.stamp = Stamp(Time.inFixed ? 0 : 3);
            if (w is WaitForSeconds) c.until = Time.timeD + ((WaitForSeconds)w).s - 1e-6;
            if (w is Coroutine && !((Coroutine)w).done) ((Coroutine)w).waiter = c;
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            all.Remove(c);
            Coroutine p = c.waiter;
            if (p != null && !p.done && p.wait == c) Advance(p);
        }

        static bool Ready(Coroutine c, Phase ph)
        {
            object w = c.wait;
            if (w is WaitForFixedUpdate) return ph == Phase.Fixed && Stamp((int)ph) > c.stamp;
            if (ph != Phase.Update) return false;
            if (w is WaitForSeconds) return Time.timeD >= c.until;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is IYieldWait) return ((IYieldWait)w).Done;
            return EngineHost.frame * 4 > c.stamp - 3;
        }

        internal static void Run(Phase ph)
        {
            foreach (Coroutine c in all.ToArray())
            {
                if (c.done) continue;
                if (!Object.Alive(c.owner) || !c.owner.go.activeInHierarchy) { c.done = true; all.Remove(c); continue; }
                if (Ready(c, ph)) Advance(c);
            }
        }

        internal static void Stop(MonoBehaviour b, Predicate<Coroutine> p)
        {
            foreach (Coroutine c in all.ToArray()) if ((object)c.owner == b && p(c)) { c.done = true; all.Remove(c); }
        }
        internal static void StopFor(GameObject g)
        {
            foreach (Coroutine c in all.ToArray()) if ((object)c.owner.go == g) { c.done = true; all.Remove(c); }
        }
    }
}
