// Stands in for the C++/CLI runtime's module-load support: the load exceptions and the uninitializer that runs the registered handlers when the module unloads.
using System;
using System.Collections.Generic;

namespace c
{
    internal class ModuleLoadException : Exception
    {
        public ModuleLoadException(string message) : base(message) { }

        public ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }
    }

    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
        {
            NestedException = nestedException;
        }

        public Exception NestedException { get; }
    }

    internal sealed class ModuleUninitializer
    {
        internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        private readonly Stack<EventHandler> handlers = new Stack<EventHandler>();

        private ModuleUninitializer()
        {
            AppDomain.CurrentDomain.DomainUnload += OnUnload;
            AppDomain.CurrentDomain.ProcessExit += OnUnload;
        }

        internal void AddHandler(EventHandler handler)
        {
            lock (handlers) handlers.Push(handler);
        }

        private void OnUnload(object sender, EventArgs e)
        {
            lock (handlers)
            {
                while (handlers.Count > 0) handlers.Pop()(sender, e);
            }
        }
    }
}
