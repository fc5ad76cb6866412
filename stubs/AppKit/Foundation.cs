// Stand-in for the parts of Apple's Foundation (Xamarin.Mac bindings) that src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Foundation
{
    /// <summary>Names the class that a storyboard's customClass refers to.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RegisterAttribute : Attribute
    {
        public string Name { get; }

        public RegisterAttribute(string name)
        {
            Name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class OutletAttribute : Attribute
    {
    }

    /// <summary>Marks the method that a control's action selector calls.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ActionAttribute : Attribute
    {
        public string Selector { get; }

        public ActionAttribute(string selector)
        {
            Selector = selector;
        }
    }

    public class NSObject : IDisposable
    {
        /// <summary>Queues the action for the main thread's loop.</summary>
        public void BeginInvokeOnMainThread(Action action)
        {
            AppKit.Host.Post(action);
        }

        /// <summary>Runs the action on the main thread's loop and waits until it has run; called from other threads.</summary>
        public void InvokeOnMainThread(Action action)
        {
            using var done = new System.Threading.ManualResetEventSlim();
            AppKit.Host.Post(() =>
            {
                action();
                done.Set();
            });
            done.Wait();
        }

        public virtual void Dispose()
        {
        }

        /// <summary>What the host's show command prints of this object.</summary>
        internal virtual string Describe() => GetType().Name;
    }

    public class NSUrl : NSObject
    {
        public NSUrl(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public string RelativePath => Path;
    }

    public class NSIndexSet : NSObject, IEnumerable<nuint>
    {
        private readonly nuint[] indexes;

        public NSIndexSet(IEnumerable<int> indexes)
        {
            this.indexes = indexes.Distinct().OrderBy(i => i).Select(i => (nuint)i).ToArray();
        }

        public nuint Count => (nuint)indexes.Length;

        public IEnumerator<nuint> GetEnumerator() => ((IEnumerable<nuint>)indexes).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
