// Stand-in for UnityEngine.Events: UnityEvent and the persistent calls that the Unity
// editor stores with a scene (the scene's wiring of buttons, toggles, sliders and scroll rects).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public enum PersistentListenerMode { EventDefined, Object, Int, Float, String, Bool }

    // One call wired in the scene: target, method and (for a static argument) the argument.
    [Serializable]
    public partial class PersistentCall
    {
        public Object target;
        public string methodName;
        public PersistentListenerMode mode;
        public Object objectArgument;
        public int intArgument;
        public float floatArgument;
        public string stringArgument;
        public bool boolArgument;
    }

    [Serializable]
    public abstract partial class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> s_Methods = new Dictionary<(Type, string, Type), MethodInfo>();

        List<PersistentCall> Persistent { get { return m_PersistentCalls ??= new List<PersistentCall>(); } }

        protected abstract Type ArgType { get; }   // the event's argument type, null for none

        // Dynamic call: the method gets the event's argument if it takes one, else none.
        public void AddPersistentListener(Object target, string methodName)
        {
            var call = new PersistentCall { target = target, methodName = methodName, mode = PersistentListenerMode.EventDefined };
            if (Resolve(call) == null)
                throw new MissingMethodException(target.GetType().Name, methodName);
            Persistent.Add(call);
        }

        // Static argument: int, float, string, bool or an Object (null counts as an Object).
        public void AddPersistentListener(Object target, string methodName, object argument)
        {
            var call = new PersistentCall { target = target, methodName = methodName };
            switch (argument)
            {
                case int i: call.mode = PersistentListenerMode.Int; call.intArgument = i; break;
                case float f: call.mode = PersistentListenerMode.Float; call.floatArgument = f; break;
                case string s: call.mode = PersistentListenerMode.String; call.stringArgument = s; break;
                case bool b: call.mode = PersistentListenerMode.Bool; call.boolArgument = b; break;
                case null: call.mode = PersistentListenerMode.Object; break;
                case Object o: call.mode = PersistentListenerMode.Object; call.objectArgument = o; break;
                default: throw new ArgumentException("Unsupported persistent argument " + argument.GetType());
            }
            if (Resolve(call) == null)
                throw new MissingMethodException(target.GetType().Name, methodName);
            Persistent.Add(call);
        }

        // The persistent calls in order, skipping destroyed targets.
        protected void InvokePersistent(object arg)
        {
            foreach (PersistentCall call in Persistent.ToArray())
            {
                if (call.target == null)
                    continue;
                MethodInfo m = Resolve(call);
                object[] args;
                switch (call.mode)
                {
                    case PersistentListenerMode.EventDefined: args = m.GetParameters().Length == 1 ? new[] { arg } : null; break;
                    case PersistentListenerMode.Object: args = new object[] { call.objectArgument == null ? null : call.objectArgument }; break;
                    case PersistentListenerMode.Int: args = new object[] { call.intArgument }; break;
                    case PersistentListenerMode.Float: args = new object[] { call.floatArgument }; break;
                    case PersistentListenerMode.String: args = new object[] { call.stringArgument }; break;
                    default: args = new object[] { call.boolArgument }; break;
                }
                try { m.Invoke(call.target, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }

        MethodInfo Resolve(PersistentCall call)
        {
            Type type = call.target.GetType();
            switch (call.mode)
            {
                case PersistentListenerMode.EventDefined:
                    // A method with no parameter is taken as a dynamic call here when no method
                    // takes the event's argument. Unity records such a call under a separate Void
                    // mode, which this enum does not have.
                    return (ArgType == null ? null : Find(type, call.methodName, ArgType)) ?? Find(type, call.methodName, null);
                case PersistentListenerMode.Object: return Find(type, call.methodName, call.objectArgument == null ? typeof(Object) : call.objectArgument.GetType());
                case PersistentListenerMode.Int: return Find(type, call.methodName, typeof(int));
                case PersistentListenerMode.Float: return Find(type, call.methodName, typeof(float));
                case PersistentListenerMode.String: return Find(type, call.methodName, typeof(string));
                default: return Find(type, call.methodName, typeof(bool));
            }
        }

        // Instance method by name, public or not, on the type or a base; argType null = no parameter.
        static MethodInfo Find(Type type, string name, Type argType)
        {
            var key = (type, name, argType);
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue(key, out MethodInfo found))
                    return found;
                for (Type t = type; t != null && found == null; t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != name || m.IsGenericMethodDefinition)
                            continue;
                        ParameterInfo[] ps = m.GetParameters();
                        if (argType == null ? ps.Length == 0 : ps.Length == 1 && (ps[0].ParameterType.IsAssignableFrom(argType)
                            || argType == typeof(Object) && typeof(Object).IsAssignableFrom(ps[0].ParameterType)))
                        {
                            found = m;
                            break;
                        }
                    }
                return s_Methods[key] = found;
            }
        }
    }

    [Serializable]
    public partial class UnityEvent : UnityEventBase
    {
        protected override Type ArgType { get { return null; } }
        public void Invoke() { InvokePersistent(null); }
    }

    [Serializable]
    public partial class UnityEvent<T0> : UnityEventBase
    {
        protected override Type ArgType { get { return typeof(T0); } }
        public void Invoke(T0 arg0) { InvokePersistent(arg0); }
    }
}
