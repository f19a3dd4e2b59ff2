// Stand-in for Unity's engine: MonoBehaviour, yield instructions and the coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new ArgumentNullException(nameof(routine));
            }
            if (go == null || !go.activeInHierarchy || go.IsAsset || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine, null);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in Coroutines.running.ToArray())
            {
                if (co.owner == this && co.routine == routine)
                {
                    Coroutines.Stop(co);
                }
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this)
            {
                Coroutines.Stop(routine);
            }
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            Frame,
            Seconds,
            EndOfFrame,
            Async,
            Custom,
            Coroutine,
        }

        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Coroutine nestedParent;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
        internal bool done;
        internal Wait wait;
        internal object waitObject;
        internal int readyFrame;
        internal double readyTime;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => predicate();
    }

    // Every yield waits at least until the next frame's coroutine phase, except WaitForEndOfFrame (end of this
    // frame) and a coroutine waiting for another one, which resumes the moment that one ends.
    internal static class Coroutines
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        static bool inEndOfFrame;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, Coroutine nestedParent)
        {
            var co = new Coroutine { owner = owner, routine = routine, nestedParent = nestedParent };
            running.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (co.done)
            {
                return;
            }
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                End(co);
                Debug.LogException(e);
                return;
            }
            if (!more)
            {
                End(co);
                return;
            }
            if (!co.done)
            {
                SetWait(co, co.routine.Current);
            }
        }

        static void SetWait(Coroutine co, object yielded)
        {
            co.waitObject = yielded;
            co.readyFrame = Engine.frameCount + 1;
            switch (yielded)
            {
                case WaitForSeconds w:
                    co.wait = Coroutine.Wait.Seconds;
                    co.readyTime = Engine.time + w.seconds;
                    break;
                case WaitForEndOfFrame:
                    co.wait = Coroutine.Wait.EndOfFrame;
                    co.readyFrame = inEndOfFrame ? Engine.frameCount + 1 : Engine.frameCount;
                    break;
                case AsyncOperation:
                    co.wait = Coroutine.Wait.Async;
                    break;
                case Coroutine other:
                    WaitFor(co, other);
                    break;
                case CustomYieldInstruction:
                    co.wait = Coroutine.Wait.Custom;
                    break;
                case IEnumerator nested:
                    WaitFor(co, Start(co.owner, nested, co));
                    break;
                default:
                    co.wait = Coroutine.Wait.Frame;
                    break;
            }
        }

        static void WaitFor(Coroutine co, Coroutine other)
        {
            if (other.done)
            {
                co.wait = Coroutine.Wait.Frame;
                return;
            }
            co.wait = Coroutine.Wait.Coroutine;
            other.waiters.Add(co);
        }

        // A finished or stopped coroutine releases the coroutines waiting for it at once.
        static void End(Coroutine co)
        {
            if (co.done)
            {
                return;
            }
            co.done = true;
            foreach (Coroutine waiter in co.waiters.ToArray())
            {
                Step(waiter);
            }
            co.waiters.Clear();
        }

        internal static void Stop(Coroutine co)
        {
            if (co.done)
            {
                return;
            }
            co.done = true;
            foreach (Coroutine other in running.ToArray())
            {
                if (other.nestedParent == co)
                {
                    Stop(other);
                }
            }
            co.done = false;
            End(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.owner == owner)
                {
                    co.done = true;
                }
            }
            foreach (Coroutine co in running.ToArray())
            {
                if (co.owner == owner)
                {
                    co.done = false;
                    End(co);
                }
            }
        }

        // After Update: coroutines whose wait is over.
        internal static void ResumeDue()
        {
            running.RemoveAll(c => c.done);
            foreach (Coroutine co in running.ToArray())
            {
                if (!co.done && co.readyFrame <= Engine.frameCount && IsReady(co))
                {
                    Step(co);
                }
            }
        }

        // After LateUpdate: those waiting for the end of frame.
        internal static void ResumeEndOfFrame()
        {
            inEndOfFrame = true;
            try
            {
                foreach (Coroutine co in running.ToArray())
                {
                    if (!co.done && co.wait == Coroutine.Wait.EndOfFrame && co.readyFrame <= Engine.frameCount)
                    {
                        Step(co);
                    }
                }
            }
            finally
            {
                inEndOfFrame = false;
            }
        }

        static bool IsReady(Coroutine co)
        {
            switch (co.wait)
            {
                case Coroutine.Wait.Frame:
                    return true;
                case Coroutine.Wait.Seconds:
                    return Engine.time + 1e-6 >= co.readyTime;
                case Coroutine.Wait.Async:
                    return ((AsyncOperation)co.waitObject).isDone;
                case Coroutine.Wait.Custom:
                    try
                    {
                        return !((CustomYieldInstruction)co.waitObject).keepWaiting;
                    }
                    catch (Exception e)
                    {
                        End(co);
                        Debug.LogException(e);
                        return false;
                    }
                default:
                    return false;
            }
        }
    }
}
