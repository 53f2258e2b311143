/*
 * Builds a named HttpClient from the factory, points it at the current request's host over https,
 * hands it out through GetClient, and disposes it along with the helper.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.JSInterop;
using System;
using System.Net.Http;

namespace PeltaLin.Client.Helper
{
    public class HttpClientHelper : IDisposable
    {
        private readonly IHttpContextAccessor _contextAccessor;
        private readonly HttpClient _client;
        private readonly IJSRuntime _jsRuntime;
        public HttpClientHelper(IHttpClientFactory clientFactory, IHttpContextAccessor httpContextAccessor, IJSRuntime jsRuntime)
        {
            _contextAccessor = httpContextAccessor;
            _jsRuntime = jsRuntime;

            _client = clientFactory.CreateClient("TemplateClient");
            _client.BaseAddress = new Uri("https://" + httpContextAccessor.HttpContext.Request.Host.Value);
        }

        public HttpClient GetClient()
        {
            return _client;
        }

        public void Dispose()
        {
            // Clients returned by GetClient are this same instance, so they stop working after
            // this call.
            _client?.Dispose();
        }
    }
}
