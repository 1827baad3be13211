// Stand-in for the Composite UI Application Block: the event broker.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    /// <summary>Where a published event is delivered.</summary>
    public enum PublicationScope
    {
        Global,
        WorkItem,
        Descendants
    }

    /// <summary>On which thread a subscriber runs.</summary>
    public enum ThreadOption
    {
        Publisher,
        UserInterface,
        Background
    }

    /// <summary>Marks an event whose raising is sent to the topic's subscribers.</summary>
    [AttributeUsage(AttributeTargets.Event, AllowMultiple = true)]
    public class EventPublicationAttribute : Attribute
    {
        /// <summary>Publishes the event under the topic.</summary>
        public EventPublicationAttribute(string topic, PublicationScope scope)
        {
            Topic = topic;
        }

        /// <summary>The topic.</summary>
        public string Topic { get; }
    }

    /// <summary>Marks a method that receives the topic's events.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class EventSubscriptionAttribute : Attribute
    {
        /// <summary>Subscribes the method to the topic.</summary>
        public EventSubscriptionAttribute(string topic, ThreadOption thread)
        {
            Topic = topic;
        }

        /// <summary>The topic.</summary>
        public string Topic { get; }
    }

    internal class EventTopic
    {
        private readonly List<KeyValuePair<object, MethodInfo>> _subscribers = new List<KeyValuePair<object, MethodInfo>>();

        internal Delegate Handler(Type eventHandlerType)
        {
            return Delegate.CreateDelegate(eventHandlerType, this, typeof(EventTopic).GetMethod(nameof(Fire), BindingFlags.NonPublic | BindingFlags.Instance));
        }

        internal void Subscribe(object subscriber, MethodInfo method, bool attach)
        {
            if (attach)
                _subscribers.Add(new KeyValuePair<object, MethodInfo>(subscriber, method));
            else
                _subscribers.RemoveAll(s => s.Key == subscriber);
        }

        private void Fire(object sender, EventArgs e)
        {
            foreach (KeyValuePair<object, MethodInfo> subscriber in _subscribers.ToArray())
            {
                try
                {
                    subscriber.Value.Invoke(subscriber.Key, new[] { sender, e });
                }
                catch (TargetInvocationException exception)
                {
                    ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
                }
            }
        }
    }
}
