// Stand-in for Serilog.Sinks.Http: posts each batch of events as one JSON array to requestUri.
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting.Json;

namespace Serilog
{
    public static class HttpSinkExtensions
    {
        /// <summary>
        /// This stub ignores queueLimitBytes, while the real Serilog.Sinks.Http uses it to cap the
        /// bytes of events waiting in memory to be sent.
        /// </summary>
        public static LoggerConfiguration Http(this LoggerSinkConfiguration sinkConfiguration, string requestUri, long? queueLimitBytes)
        {
            return sinkConfiguration.Sink(new HttpSink(requestUri), new BatchingOptions());
        }
    }

    internal class HttpSink : IBatchedLogEventSink
    {
        private static readonly HttpClient Client = new HttpClient();
        private readonly JsonFormatter _formatter = new JsonFormatter(",", true);
        private readonly string _requestUri;

        public HttpSink(string requestUri)
        {
            _requestUri = requestUri;
        }

        public async Task EmitBatchAsync(IReadOnlyCollection<LogEvent> batch)
        {
            var json = new StringWriter();
            foreach (var logEvent in batch)
            {
                _formatter.Format(logEvent, json);
            }

            var content = new StringContent("[" + json.ToString().TrimEnd(',') + "]", Encoding.UTF8, "application/json");
            var response = await Client.PostAsync(_requestUri, content);
            response.EnsureSuccessStatusCode();
        }

        public Task OnEmptyBatchAsync() => Task.CompletedTask;
    }
}
