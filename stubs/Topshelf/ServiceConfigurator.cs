using System;

namespace Topshelf
{
    public class ServiceConfigurator<T> where T : class
    {
        internal Func<string, T> Factory { get; private set; }
        internal Action<T> StartAction { get; private set; }
        internal Action<T> StopAction { get; private set; }

        public void ConstructUsing(Func<string, T> factory)
        {
            Factory = factory;
        }

        public void WhenStarted(Action<T> start)
        {
            StartAction = start;
        }

        public void WhenStopped(Action<T> stop)
        {
            StopAction = stop;
        }
    }
}
