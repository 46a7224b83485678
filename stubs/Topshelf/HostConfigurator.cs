using System;

namespace Topshelf
{
    public class HostConfigurator
    {
        internal string ServiceName { get; private set; }
        internal string DisplayName { get; private set; }
        internal string Description { get; private set; }
        internal Action Start { get; private set; }
        internal Action Stop { get; private set; }

        public void SetServiceName(string name)
        {
            ServiceName = name;
        }

        public void SetDisplayName(string name)
        {
            DisplayName = name;
        }

        public void SetDescription(string description)
        {
            Description = description;
        }

        /// <summary>
        /// A console host runs as the user that starts it.
        /// </summary>
        public void RunAsLocalSystem()
        {
        }

        public void Service<T>(Action<ServiceConfigurator<T>> configure) where T : class
        {
            var service = new ServiceConfigurator<T>();
            configure(service);
            T instance = null;
            Start = () =>
            {
                instance = service.Factory(ServiceName);
                service.StartAction(instance);
            };
            Stop = () => service.StopAction(instance);
        }
    }
}
