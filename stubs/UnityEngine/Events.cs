// Stand-in for UnityEngine.Events: UnityEvent with runtime listeners, and persistent listeners
// (target object + method name, as the inspector sets them) that Instantiate remaps into the clone.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal class Persistent { public Object target; public string method; public object argument; public bool hasArgument; }
        internal List<Persistent> persistent = new List<Persistent>();
        [NonSerialized] internal List<Delegate> runtime = new List<Delegate>();

        /// <summary>What the inspector would set: call method on target (with a fixed argument, if given) when the event fires.</summary>
        public void AddPersistentListener(Object target, string method, object argument = null) =>
            persistent.Add(new Persistent { target = target, method = method, argument = argument, hasArgument = argument != null });

        public void RemoveAllListeners() => runtime.Clear();

        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var p in persistent)
                copy.persistent.Add(new Persistent { target = p.target is not null && map.TryGetValue(p.target, out var t) ? t : p.target, method = p.method, argument = p.argument, hasArgument = p.hasArgument });
            return copy;
        }

        protected void InvokeAll(object[] args)
        {
            foreach (var p in persistent.ToArray())
            {
                if (p.target == null) continue;
                // A persistent listener added with a null argument counts as having none, so it is
                // given the event's own first argument. In Unity, a persistent call's argument
                // mode is set explicitly, so a fixed null argument stays null.
                object arg = p.hasArgument ? p.argument : args.Length > 0 ? args[0] : null;
                InvokePersistent(p.target, p.method, arg, p.hasArgument || args.Length > 0);
            }
            foreach (var d in runtime.ToArray())
            {
                try { d.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }

        static void InvokePersistent(Object target, string method, object arg, bool withArg)
        {
            var type = target.GetType();
            var m = type.GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (withArg ? 1 : 0))
                ?? type.GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == 0);
            if (m != null)
            {
                try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
                return;
            }
            var prop = type.GetProperty(method) ?? type.GetProperty(method.StartsWith("set_") ? method.Substring(4) : method);
            if (prop != null && prop.CanWrite && withArg) prop.SetValue(target, arg);
            else Debug.LogError("Missing method " + type.Name + "." + method);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => runtime.Add(call);
        public void Invoke() => InvokeAll(new object[0]);
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => runtime.Add(call);
        public void Invoke(T0 arg0) => InvokeAll(new object[] { arg0 });
    }
}
