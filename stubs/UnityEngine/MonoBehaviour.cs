// Stand-in for the engine's (Unity's) MonoBehaviour: Invoke, InvokeRepeating, CancelInvoke and
// coroutines, all on scaled time, plus the yield instructions the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;
        internal readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

        internal sealed class InvokeEntry
        {
            public string method;
            public float due, repeat;
        }

        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time) =>
            invokes.Add(new InvokeEntry { method = methodName, due = Time.time + time, repeat = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            invokes.Add(new InvokeEntry { method = methodName, due = Time.time + time, repeat = repeatRate });
        public void CancelInvoke() => invokes.Clear();
        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => World.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName)
        {
            // A name with no parameterless method found on the script's own types gives a null
            // method here, so the call throws a NullReferenceException; Unity instead logs a
            // "couldn't be started" error.
            var m = World.FindMethod(GetType(), methodName, 0);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal float resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal float progress_;
        internal bool done_;
        public float progress => progress_;
        public bool isDone => done_;
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        internal Object asset_;
        public Object asset => asset_;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped in this stub; Unity's RangeAttribute keeps them in its min and
        /// max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }
}
