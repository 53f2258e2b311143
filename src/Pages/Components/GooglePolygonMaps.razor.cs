/*
 * Shows every polygon zone on a JavaScript map. After the first render it fetches all zones from
 * the API and sorts them by Priority. It then loads the component's script module and a second
 * script, and creates a map fitted to the box around every zone point. Finally it draws each zone
 * with a text label of its settings. The two JS references it keeps are released on disposal.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using PeltaLin.Client.Helper;
using PeltaLin.Shared;
using System.Net.Http.Json;

namespace PeltaLin.Client.Pages.Components
{
    [Route("/PolygonInfo")]
    public class GooglePolygonMaps : ComponentBase, IAsyncDisposable
    {
        /// <summary>
        /// Both references stay null until the first render has finished these steps.
        /// </summary>
        private IJSObjectReference module;
        private IJSObjectReference map;

        [Inject]
        private HttpClientHelper HttpClientHelper { get; set; } = null!;

        [Inject]
        private IJSRuntime JS { get; set; } = null!;

        [Parameter]
        public List<PolygonZone> PolygonZones { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The component renders only this fixed-size empty container; all drawing happens
            // later in JavaScript.
            builder.AddMarkupContent(0, "<div style=\"display: block; height: 500px; width: 100%;\" id=\"google-polygonMaps\"></div>");
        }

        protected async override Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                var allPolygonZones = await HttpClientHelper.GetClient().GetFromJsonAsync<List<PolygonZone>>("api/PolygonZone");
                // The fetched list replaces whatever was passed in as the parameter, and the sort
                // makes zones draw in priority order.
                PolygonZones = allPolygonZones.OrderBy(e => e.Priority).ToList();
                module = await JS.InvokeAsync<IJSObjectReference>("import", "./Pages/Components/GooglePolygonMaps.razor.js");
                // This script is imported only for its side effects, so its reference is not kept;
                // it loads before the map is created.
                await JS.InvokeAsync<IJSObjectReference>("import", "./api/GoogleMaps");

                var coordinates = calculateBounds(PolygonZones);

                map = await module.InvokeAsync<IJSObjectReference>("initPolygonMap", new
                {
                    swLat = coordinates.Item1.Lat,
                    swLng = coordinates.Item1.Lng,
                    neLat = coordinates.Item2.Lat,
                    neLng = coordinates.Item2.Lng
                }); 

                if(PolygonZones is not null)
                {
                    foreach(var polygonZone in PolygonZones)
                    {
                        // The zone's polygons are sent as a Newtonsoft JSON string, together with
                        // a label listing its cost, limits and priority.
                        await module.InvokeVoidAsync("addPolygonArray", map, Newtonsoft.Json.JsonConvert.SerializeObject(polygonZone.GetPolygons()), $"Name: {polygonZone.Name}, DeliveryCost:{polygonZone.DeliveryCost}, FreeFrom:{polygonZone.FreeFrom}, MinAmount: {polygonZone.MinAmount}, Warning: {polygonZone.Warning}, Priority: {polygonZone.Priority}");
                    }
                }

            }
        }

        /// <summary>
        /// Releases the map and the module; a circuit already gone has released them.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            try
            {
                // These null checks cover disposal that happens before the first render has
                // created the objects.
                if (map is not null)
                    await map.DisposeAsync();
                if (module is not null)
                    await module.DisposeAsync();
            }
            catch (JSDisconnectedException)
            {
            }
        }

        /// <summary>
        /// Starts the south-west corner at the largest possible values and the north-east corner at
        /// the smallest, so the first point replaces all four. For example, points (1,5) and (3,2)
        /// give a south-west corner of (1,2) and a north-east corner of (3,5).
        /// </summary>
        private Tuple<LatLng, LatLng> calculateBounds(List<PolygonZone> bounds)
        {
            LatLng sw = new()
            {
                Lat = decimal.MaxValue,
                Lng = decimal.MaxValue
            };
            LatLng ne = new()
            {
                Lat = decimal.MinValue,
                Lng = decimal.MinValue
            };
            
            // Iterate through poly-parts.
            bounds.SelectMany(e => e.GetPolygons()).SelectMany(e => e).ToList().ForEach(e =>
            {
                sw.Lat = sw.Lat < e.Lat ? sw.Lat : e.Lat;
                sw.Lng = sw.Lng < e.Lng ? sw.Lng : e.Lng;
                ne.Lat = ne.Lat > e.Lat ? ne.Lat : e.Lat;
                ne.Lng = ne.Lng > e.Lng ? ne.Lng : e.Lng;
            });

            return new Tuple<LatLng, LatLng>(sw, ne);
        }
    }
}
