// Stand-in for Unity's MonoBehaviour: the script life cycle (Awake, OnEnable, Start, Update, OnGUI,
// OnDisable), coroutines and Invoke, all driven by Engine's simulated frames.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            co.Advance();
            return co;
        }

        /// <summary>Calls the named method of this script once the delay has passed (scaled time).</summary>
        public void Invoke(string methodName, float time) =>
            Engine.coroutines.Add(new Coroutine(this, InvokeLater(methodName, time)));

        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Send(this, methodName);
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running coroutine: resumes after a frame, a wait on scaled time, or a finished request.</summary>
    public class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        float resumeAt;
        int resumeFrame;
        object waitingOn;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal bool Ready => Engine.frameCount >= resumeFrame && waitingOn switch
        {
            AsyncOperation op => op.isDone,
            Coroutine co => co.done,
            _ => Engine.time >= resumeAt,
        };

        internal void Advance()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (System.Exception e) { Engine.Report(e); more = false; }
            if (!more) { done = true; return; }
            waitingOn = routine.Current;
            resumeAt = waitingOn is WaitForSeconds w ? Engine.time + w.seconds - 1e-4f : Engine.time;
            resumeFrame = Engine.frameCount + 1;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
