// Stands in for Foundation: the binding attributes, NSObject and its main-thread queue,
// strings, URLs, notifications, dates, the main run loop and NSBundle.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Foundation
{
	[AttributeUsage(AttributeTargets.Class)]
	public class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name) => Name = name;

		public string Name { get; set; }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class OutletAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class ActionAttribute : Attribute
	{
		public ActionAttribute(string selector) => Selector = selector;

		public string Selector { get; set; }
	}

	public class NSObject : IDisposable
	{
		// The storyboard id of the element this object was built from (null when made in code).
		internal string StoryboardId;

		public NSObject()
		{
		}

		/// <summary>
		/// The handle is ignored; this stub has no native object behind it, unlike Xamarin.Mac.
		/// </summary>
		protected NSObject(IntPtr handle)
		{
		}

		/// <summary>
		/// Empty here; Xamarin.Mac releases the native object on Dispose.
		/// </summary>
		public virtual void Dispose()
		{
		}

		public void BeginInvokeOnMainThread(Action action) => MainQueue.Post(action);
	}

	// The blocks queued for the main thread; run by the host's loop or by NSRunLoop.RunUntil.
	internal static class MainQueue
	{
		static readonly ConcurrentQueue<Action> blocks = new ConcurrentQueue<Action>();

		internal static void Post(Action action) => blocks.Enqueue(action);

		// Runs the blocks queued so far (not those they queue in turn); true if any ran.
		internal static bool RunPending()
		{
			int count = blocks.Count;
			bool ran = false;
			for (int i = 0; i < count && blocks.TryDequeue(out Action action); i++)
			{
				ran = true;
				try
				{
					action();
				}
				catch (Exception ex)
				{
					AppKit.HostOutput.Print("exception in main-thread block: " + AppKit.HostOutput.OneLine(ex));
				}
			}
			return ran;
		}
	}

	public class NSString : NSObject
	{
		internal string value;

		public NSString(string str) => value = str ?? "";

		public override string ToString() => value;
	}

	public class NSMutableString : NSString
	{
		internal NSMutableString() : base("")
		{
		}

		public void SetString(NSString str) => value = str?.ToString() ?? "";
	}

	public class NSUrl : NSObject
	{
		internal NSUrl(string path) => Path = path;

		public string Path { get; }
	}

	public class NSBundle : NSObject
	{
	}

	public class NSNotification : NSObject
	{
		internal NSNotification(string name, NSObject obj)
		{
			Name = name;
			Object = obj;
		}

		public string Name { get; }

		public NSObject Object { get; }
	}

	public class NSNotificationCenter : NSObject
	{
		sealed class Observer : NSObject
		{
			internal string Name;
			internal Action<NSNotification> Notify;
		}

		readonly List<Observer> observers = new List<Observer>();

		public static NSNotificationCenter DefaultCenter { get; } = new NSNotificationCenter();

		public NSObject AddObserver(NSString aName, Action<NSNotification> notify)
		{
			var observer = new Observer { Name = aName?.ToString(), Notify = notify };
			lock (observers)
			{
				observers.Add(observer);
			}
			return observer;
		}

		public void PostNotificationName(string aName, NSObject anObject)
		{
			List<Observer> matching;
			lock (observers)
			{
				matching = observers.FindAll(o => o.Name == null || o.Name == aName);
			}
			var notification = new NSNotification(aName, anObject);
			foreach (Observer observer in matching)
			{
				observer.Notify(notification);
			}
		}
	}

	public class NSDate : NSObject
	{
		internal readonly DateTime utc;

		NSDate(DateTime utc) => this.utc = utc;

		public static NSDate Now => new NSDate(DateTime.UtcNow);

		public static NSDate FromTimeIntervalSinceNow(double secs) => new NSDate(DateTime.UtcNow.AddSeconds(secs));

		public static explicit operator DateTime(NSDate date) => date.utc;

		public static explicit operator NSDate(DateTime dateTime) => new NSDate(dateTime.ToUniversalTime());
	}

	public class NSRunLoop : NSObject
	{
		public static NSRunLoop Main { get; } = new NSRunLoop();

		public void RunUntil(NSDate date)
		{
			// Only queued main-thread blocks are run, polling every 5 ms when none wait; AppKit's
			// run loop also handles events, timers and other input sources.
			do
			{
				if (!MainQueue.RunPending())
				{
					Thread.Sleep(5);
				}
			}
			while (DateTime.UtcNow < date.utc);
		}
	}
}
