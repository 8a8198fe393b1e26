/*
 * Holds a request, options and logger fixed at construction, plus a string-keyed property bag that
 * callers change through the returned dictionary.
 */
using Binary.Decoding;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;

namespace Archives
{
    public sealed class OperationContext
    {
        /// <summary>
        /// Starts empty for each context, and every GetProperties call returns this same instance.
        /// </summary>
        private readonly Dictionary<string, object> _properties = new();
        private readonly ContainerFile _request;
        private readonly ChannelBase _options;
        private readonly ILogger _logger;

        /// <summary>
        /// Arguments are stored as given, without null checks.
        /// </summary>
        public OperationContext(ContainerFile request, ChannelBase options, ILogger logger)
        {
            _request = request;
            _options = options;
            _logger = logger;
        }

        public ContainerFile GetRequest()
        {
            return _request;
        }

        public ChannelBase GetOptions()
        {
            return _options;
        }

        public ILogger GetLogger()
        {
            return _logger;
        }

        public Dictionary<string, object> GetProperties()
        {
            return _properties;
        }
    }
}
