using System.Resources;
using System.Runtime;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Permissions;

#region Delegates
/// <summary>
/// A method that has no return value and takes no parameters.
/// </summary>
internal delegate void emptyDelegate();
#endregion

namespace b
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Raised when the C++ module fails to start; the message names the stage that failed.
	/// </summary>
	internal class ModuleLoadException : Exception
	{
		public ModuleLoadException(string message) : base(message)
		{
		}

		public ModuleLoadException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	/// <summary>
	/// Raised when cleaning up after a failed start fails in its turn.
	/// </summary>
	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		/// <summary>
		/// innerException is the failure of the start itself; nestedException is the one raised
		/// during cleanup.
		/// </summary>
		public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
		{
			NestedException = nestedException;
		}

		public Exception NestedException { get; }
	}

	/// <summary>
	/// Runs the module's handlers, newest first and once each, when the domain unloads or the process exits.
	/// </summary>
	internal class ModuleUninitializer
	{
		internal static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

		private readonly Stack<EventHandler> mHandlers = new Stack<EventHandler>();

		/// <summary>
		/// Created with the type, so both event subscriptions exist before any handler can be
		/// added.
		/// </summary>
		private ModuleUninitializer()
		{
			// Both events reach one method. Handlers are popped as they run, so the event that
			// fires second finds the stack empty.
			AppDomain.CurrentDomain.DomainUnload += SingletonDomainUnload;
			AppDomain.CurrentDomain.ProcessExit += SingletonDomainUnload;
		}

		internal void AddHandler(EventHandler handler)
		{
			lock (mHandlers)
				mHandlers.Push(handler);
		}

		internal void SingletonDomainUnload(object source, EventArgs arguments)
		{
			lock (mHandlers)
			{
				// Each handler is popped before it is invoked, so one that throws never runs
				// again. Handlers still below it stay queued, and the exception leaves this
				// method.
				while (mHandlers.Count > 0)
					mHandlers.Pop()(source, arguments);
			}
		}
	}

	/// <summary>
	/// Marks this module: its type gives the module handle.
	/// </summary>
	internal class ThisModule
	{
	}
}
