/*
 * Routes named messages to the callbacks registered under the same name. Each Registration stores
 * its callback as a method plus parameter types, with weak references to the callback's object and
 * to an optional source. NotifyColleagues first prunes entries whose object or source has been
 * collected. It then copies the list under the lock and invokes the copy outside it, in
 * registration order, on the notifying thread. Each callback is filtered by sender and by whether
 * args and extraInfo fit its parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace Autodesk.Factory.Utils.Wpf.MvvmFoundation
{
    /// <summary>
    /// Broadcasts named messages to registered callbacks. A callback with one parameter receives
    /// the args, one with two parameters receives args and extraInfo; a callback whose parameter
    /// types do not fit the values is skipped. A registration tied to a source object receives only
    /// messages sent by that source or with no sender. Registrations hold their callback's object
    /// and their source weakly and are dropped once either is collected.
    /// </summary>
    public class Messenger
    {
        /// <summary>
        /// Guards the dictionary and every list in it; callbacks are never invoked while it is
        /// held.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Message names use the dictionary's default string comparison, so case matters.
        /// </summary>
        private readonly Dictionary<string, List<Registration>> _registrations = new Dictionary<string, List<Registration>>();

        public void Register(string message, Action callback)
        {
            Add(message, null, callback);
        }

        public void Register(string message, object source, Action callback)
        {
            Add(message, source, callback);
        }

        public void Register<T>(string message, Action<T> callback)
        {
            Add(message, null, callback);
        }

        public void Register<T>(string message, object source, Action<T> callback)
        {
            Add(message, source, callback);
        }

        public void Register<T1, T2>(string message, object source, Action<T1, T2> callback)
        {
            Add(message, source, callback);
        }

        public void NotifyColleagues(string message, object sender = null, object args = null, object extraInfo = null)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));

            // Working on a snapshot lets a callback register or notify, even for this same
            // message, without deadlocking or disturbing the loop; registrations added meanwhile
            // first receive the next notification.
            Registration[] targets;
            lock (_lock)
            {
                if (!_registrations.TryGetValue(message, out var list))
                    return;
                list.RemoveAll(r => !r.IsAlive);
                targets = list.ToArray();
            }

            // An exception from a callback leaves this loop, so the registrations after it miss
            // the message.
            foreach (var registration in targets)
            {
                // A null sender reaches every registration; otherwise only registrations with no
                // source, or whose source is that very object, receive it.
                if (sender == null || registration.AcceptsSender(sender))
                    registration.Invoke(args, extraInfo);
            }
        }

        /// <summary>
        /// Duplicates are kept: a callback registered twice runs twice for each message.
        /// </summary>
        private void Add(string message, object source, Delegate callback)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));
            if (callback == null)
                throw new ArgumentNullException(nameof(callback));

            lock (_lock)
            {
                if (!_registrations.TryGetValue(message, out var list))
                    _registrations[message] = list = new List<Registration>();
                list.Add(new Registration(source, callback));
            }
        }

        private sealed class Registration
        {
            private readonly WeakReference _source;
            private readonly WeakReference _weakTarget;
            private readonly object _strongTarget;
            private readonly MethodInfo _method;
            private readonly Type[] _parameterTypes;

            public Registration(object source, Delegate callback)
            {
                _source = source == null ? null : new WeakReference(source);
                _method = callback.Method;
                _parameterTypes = _method.GetParameters().Select(p => p.ParameterType).ToArray();

                // A lambda's closure lives only in the delegate, so it is held strongly.
                object target = callback.Target;
                // A static method's target is null, so neither target field is set and only the
                // source decides IsAlive.
                if (target != null && target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
                    _strongTarget = target;
                else if (target != null)
                    _weakTarget = new WeakReference(target);
            }

            public bool IsAlive
            {
                get { return (_weakTarget == null || _weakTarget.IsAlive) && (_source == null || _source.IsAlive); }
            }

            public bool AcceptsSender(object sender)
            {
                // A collected source has a null Target, which no real sender equals, so it rejects
                // every non-null sender.
                return _source == null || ReferenceEquals(_source.Target, sender);
            }

            public void Invoke(object args, object extraInfo)
            {
                // A one-parameter callback gets [args], a two-parameter one gets [args, extraInfo]
                // and a parameterless one gets nothing.
                object[] values = new[] { args, extraInfo }.Take(_parameterTypes.Length).ToArray();
                for (int i = 0; i < values.Length; i++)
                {
                    // Null is skipped for any value-type parameter; otherwise the value must be an
                    // instance of the parameter type, so an Action<int> skips the string 5 but
                    // takes a boxed 5.
                    if (values[i] == null ? _parameterTypes[i].IsValueType : !_parameterTypes[i].IsInstanceOfType(values[i]))
                        return;
                }

                // The weak target may have been collected since the prune; an instance method is
                // then skipped.
                object target = _strongTarget ?? _weakTarget?.Target;
                if (target == null && !_method.IsStatic)
                    return;

                try
                {
                    // MethodInfo.Invoke wraps the callback's exception, so the inner one is
                    // rethrown with its original stack and callers can catch its real type.
                    _method.Invoke(target, values);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }
}
