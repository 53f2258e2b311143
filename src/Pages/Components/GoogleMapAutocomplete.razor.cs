/*
 * Wraps an address text input with a script module that adds Google Maps place autocomplete. After
 * the first render it imports the module and the maps script, initialises them, hands the script a
 * .NET reference for OnPlaceChangedCallback, and may limit the search to a rectangle around
 * Bounds. Each chosen place is flattened into a PlaceAddress and passed to OnPlaceChanged. Because
 * ShouldRender returns false, the input renders once, and later value changes go through
 * ChangeInputValue. _mapLoaded holds InPolygon back until the setup finishes.
 */
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using PeltaLin.Shared;

namespace PeltaLin.Client.Pages.Components;

public class GoogleMapAutocomplete : ComponentBase, IDisposable
{
	private ElementReference _input;
	private IJSObjectReference? module;
	/// <summary>
	/// Completed only at the end of first-render setup; InPolygon awaits it before touching the
	/// module.
	/// </summary>
	private readonly TaskCompletionSource _mapLoaded = new();
	private DotNetObjectReference<GoogleMapAutocomplete>? _callbackReference;

	[Parameter] public EventCallback<PlaceAddress> OnPlaceChanged { get; set; }

	/// <summary>
	/// Read only during the first render, so later changes do not move the search rectangle.
	/// </summary>
	[Parameter] public List<PolygonZone>? Bounds { get; set; }

	private JsonObject LastKnownPlaceJson { get; set; }
	private string value { get; set; }

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "input");
		builder.AddAttribute(1, "id", "gmaps-input");
		builder.AddAttribute(2, "placeholder", "Introduzca tu dirección");
		builder.AddAttribute(3, "value", BindConverter.FormatValue(value));
		// Writes the typed text back into value on change. No re-render follows, because
		// ShouldRender is false.
		builder.AddAttribute(4, "onchange", EventCallback.Factory.CreateBinder(this, newValue => value = newValue, value));
		builder.SetUpdatesAttributeName("value");
		builder.AddElementReferenceCapture(5, reference => _input = reference);
		builder.CloseElement();
	}

	protected override bool ShouldRender()
	{
		return false;
	}

	public async Task ChangeInputValue(string address)
	{
		// The script finds the element by "_bl_" plus the reference id, the attribute Blazor
		// writes on an element whose reference is captured.
		await module.InvokeVoidAsync("setAddressValue", "_bl_" + _input.Id, address);
	}

	/// <summary>
	/// Returns the south-west and north-east corners enclosing every point of every polygon. Points
	/// (40.1, -3.7) and (40.5, -3.2) give sw (40.1, -3.7) and ne (40.5, -3.2).
	/// </summary>
	private Tuple<LatLng, LatLng> CalculateBounds(List<PolygonZone> bounds)
	{
		// Corners start at opposite extremes so the first point replaces both. An empty list
		// returns them unchanged.
		LatLng sw = new LatLng() { Lat = decimal.MaxValue, Lng = decimal.MaxValue };
		LatLng ne = new LatLng() { Lat = decimal.MinValue, Lng = decimal.MinValue };

		bounds.SelectMany(e => e.GetPolygons()).SelectMany(e => e).ToList().ForEach(e =>
		{
			sw.Lat = sw.Lat < e.Lat ? sw.Lat : e.Lat;
			sw.Lng = sw.Lng < e.Lng ? sw.Lng : e.Lng;

			ne.Lat = ne.Lat > e.Lat ? ne.Lat : e.Lat;
			ne.Lng = ne.Lng > e.Lng ? ne.Lng : e.Lng;
		});

		return new Tuple<LatLng, LatLng>(sw, ne);
	}


	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		if (firstRender)
		{
			module = await JS.InvokeAsync<IJSObjectReference>("import",
				"./Pages/Components/GoogleMapAutocomplete.razor.js");

			// The returned reference is not kept; the import only loads the maps script before
			// initMap runs.
			await JS.InvokeAsync<IJSObjectReference>("import", "./api/GoogleMaps");

			await module.InvokeVoidAsync("initMap");

			await module.InvokeVoidAsync("addCallback", _callbackReference = DotNetObjectReference.Create(this),
				"OnPlaceChangedCallback");


			if (Bounds != null)
			{
				var b = CalculateBounds(Bounds);

				// The south-west corner is passed first, then the north-east.
				await module.InvokeVoidAsync("setupBound", new
				{
					lat = b.Item1.Lat,
					lng = b.Item1.Lng
				}, new { lat = b.Item2.Lat, lng = b.Item2.Lng });
			}
			_mapLoaded.SetResult();
		}
	}

	/// <summary>
	/// Waits for the scripts of the first render. The path goes to the script as a JSON string,
	/// and the returned polygon is passed to the global containsLocation.
	/// </summary>
	public async Task<bool> InPolygon(LatLng point, List<List<LatLng>> path)
	{
		await _mapLoaded.Task;
		// await using releases the script-side polygon once the check returns.
		await using var polygon = await module.InvokeAsync<IJSObjectReference>("createNewPolygon", Newtonsoft.Json.JsonConvert.SerializeObject(path));
		
		return await JS.InvokeAsync<bool>("google.maps.geometry.poly.containsLocation",
			new { lat = point.Lat, lng = point.Lng }, polygon);
	}

	[JSInvokable]
	public async Task OnPlaceChangedCallback(JsonObject place)
	{
		// Each address part is the long_name of the first component whose types include the wanted
		// tag; a missing part leaves the field null.
		var data = new PlaceAddress()
		{
			StreetNumber = place["address_components"].AsArray()
				.FirstOrDefault(e => e["types"].AsArray().Any(x => x.GetValue<string>() == "street_number"))?["long_name"]
				?.GetValue<string>(),
		
		};
		LastKnownPlaceJson = place;
		// Unlike the address parts, geometry.location must be present, since it is indexed without
		// null checks.
		data.LatLng = new LatLng()
		{
			Lat = place["geometry"]["location"]["lat"].GetValue<decimal>(),
			Lng = place["geometry"]["location"]["lng"].GetValue<decimal>()
		};

		data.Locality = place["address_components"].AsArray()
			.FirstOrDefault(e => e["types"].AsArray().Any(x => x.GetValue<string>() == "locality"))?["long_name"]
			?.GetValue<string>();

		data.Route = place["address_components"].AsArray()
			.FirstOrDefault(e => e["types"].AsArray().Any(x => x.GetValue<string>() == "route"))?["long_name"]
			?.GetValue<string>();

		data.PostalCode = place["address_components"].AsArray()
			.FirstOrDefault(e => e["types"].AsArray().Any(x => x.GetValue<string>() == "postal_code"))?["long_name"]
			?.GetValue<string>();

		await OnPlaceChanged.InvokeAsync(data);
	}

	/// <summary>Releases the callback reference that the script holds.</summary>
	public void Dispose()
	{
		_callbackReference?.Dispose();
	}

	[Inject] private IJSRuntime JS { get; set; }

	/// <summary>
	/// Filled only by OnPlaceChangedCallback and handed to OnPlaceChanged.
	/// </summary>
	public class PlaceAddress
	{
		public string Route;

		public string Locality;

		public string PostalCode;

		public LatLng LatLng;
		public string StreetNumber;
	}
}
