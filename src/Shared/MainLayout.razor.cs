/*
 * Initialization takes the theme stylesheet text and the first metadata record from persisted
 * prerender state when present, and otherwise fetches them over HTTP. A persisting callback saves
 * both back, so a later render can reuse them without fetching again. BuildRenderTree turns them
 * into the title, head tags and an inline style block placed before the page body. After each
 * render, local storage is checked for the stored token and its timestamp.
 */
using System.Collections.ObjectModel;
using System.Net.Http.Json;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Http;
using PeltaLin.Client.Helper;
using PeltaLin.Shared.View;

namespace PeltaLin.Client.Shared;
/// <summary>
/// Layout for every page: puts the shop's title, description, icon, keywords and theme into the
/// page head and removes a stored conversion token (rwgToken) older than 30 days.
/// </summary>
public class MainLayout: LayoutComponentBase, IDisposable
{

    [Inject]
    private ILocalStorageService _LocalStorageService { get; set; }
    [Inject]
    private IHttpContextAccessor _accessor { get; set; }
    [Inject] 
    private HttpClientHelper HttpClientHelper { get; set; }
    private string theme;
    private PersistingComponentStateSubscription persistingSubscription;
    [Inject]
    PersistentComponentState ApplicationState { get; set; } 
    
    private RestaurantsMetaDataView restaurantsMetaDataView;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // restaurantsMetaDataView is null until OnInitializedAsync assigns it, so a render before
        // then emits no title or head tags. Once assigned it is never null, because a missing list
        // falls back to an empty view.
        if (this.restaurantsMetaDataView != null)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.AddContent(2, this.restaurantsMetaDataView.Title);
            }));
            builder.CloseComponent();
            builder.OpenComponent<HeadContent>(3);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(headBuilder =>
            {
                headBuilder.OpenElement(5, "meta");
                headBuilder.AddAttribute(6, "name", "description");
                headBuilder.AddAttribute(7, "content", this.restaurantsMetaDataView.Description);
                headBuilder.CloseElement();
                headBuilder.OpenElement(8, "link");
                headBuilder.AddAttribute(9, "rel", "icon");
                headBuilder.AddAttribute(10, "href", this.restaurantsMetaDataView.Favicon);
                headBuilder.CloseElement();
                headBuilder.OpenElement(11, "meta");
                headBuilder.AddAttribute(12, "name", "keywords");
                headBuilder.AddAttribute(13, "content", this.restaurantsMetaDataView.Keyword);
                headBuilder.CloseElement();
            }));
            builder.CloseComponent();
        }
        // theme is null or empty before it has been loaded, and then no style element is written.
        if (!string.IsNullOrEmpty(theme))
        {
            builder.OpenElement(14, "style");
            builder.AddAttribute(15, "scoped");
            builder.AddContent(16, theme);
            builder.CloseElement();
        }
        // Body is rendered in every case, with or without metadata or theme.
        builder.AddContent(17, Body);
    }
    
    /// <summary>
    /// This runs after every render, not only the first. The timestamp is read as milliseconds
    /// since the Unix epoch. If it is missing, "0" makes it 1970, which is more than 30 days old,
    /// so both keys are removed. A token stored 10 days ago stays, while one stored 31 days ago is
    /// removed.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (await _LocalStorageService.ContainKeyAsync("rwgToken"))
        {
            DateTimeOffset tokenStoredAt = DateTimeOffset.FromUnixTimeMilliseconds(Convert.ToInt64(await _LocalStorageService.GetItemAsStringAsync("rwgTokenUnixTimestamp")??"0"));
            if (DateTimeOffset.Now - tokenStoredAt > TimeSpan.FromDays(30))
            {
                await _LocalStorageService.RemoveItemsAsync(new ReadOnlyCollection<string>(new List<string>(){"rwgToken","rwgTokenUnixTimestamp"}));
            }
        }
        await base.OnAfterRenderAsync(firstRender);
    }
    
    protected override async Task OnInitializedAsync()
    {
        // Registering the callback lets Persist write the theme and metadata when the host saves
        // component state.
        persistingSubscription = ApplicationState.RegisterOnPersisting(Persist);

        var client = this.HttpClientHelper.GetClient();
        // TryTakeFromJson returns false when nothing was persisted under the key, and the theme is
        // then fetched. Line breaks are stripped from the fetched text, so the style content
        // becomes one line.
        if (!ApplicationState.TryTakeFromJson<string>("theme", out var storedTheme))
        {
            theme = await client.GetStringAsync("Theme/GetThemeFile");
            theme = theme.Replace("\n","");
            theme = theme.Replace("\r", "");
        }
        else
        {
            theme = storedTheme;
        }
        
        if (!ApplicationState.TryTakeFromJson<RestaurantsMetaDataView>("meta", out var storedMetaData))
        {
            // The endpoint returns a list and only its first element is used. A null response or
            // an empty list gives a new, empty RestaurantsMetaDataView.
            var metaData = await client.GetFromJsonAsync<List<RestaurantsMetaDataView>>("Restaurant/GetMetaData");
            this.restaurantsMetaDataView = metaData?.FirstOrDefault() ?? new RestaurantsMetaDataView();
        }
        else
        {
            this.restaurantsMetaDataView = storedMetaData;
        }
    }
    
    private Task Persist()
    {
        // theme is persisted every time, while metadata is skipped when null. PersistAsJson works
        // synchronously here, so a completed task is returned.
        ApplicationState.PersistAsJson("theme", theme);
        if (this.restaurantsMetaDataView != null)
        {
            ApplicationState.PersistAsJson("meta", this.restaurantsMetaDataView);
        }
        return Task.CompletedTask;
    }
    
    void IDisposable.Dispose()
    {
        // Releases the registration so that Persist is no longer called for this layout.
        persistingSubscription.Dispose();
    }
}
