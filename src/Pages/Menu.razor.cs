/*
 * Renders a restaurant's public digital menu as a Blazor component, writing its markup by hand in
 * BuildRenderTree instead of a Razor template. OnInitializedAsync loads plan flags, brands, the
 * menu, social links and today's banners over HTTP, then filters the menu families into
 * allFamilies. PersistentComponentState carries allFamilies and the social links from the
 * prerendered pass to the interactive one, so the second pass can skip refiltering and the social
 * request. While IsLoading is set the page shows placeholder header and nav markup plus skeleton
 * cards. Afterwards RenderMenu draws either a brand picker or the family sections, and clicking an
 * article opens a detail modal built from a ToppingManager over that item's topping groups.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Http;
using Microsoft.IdentityModel.Tokens;
using PeltaLin.Client;
using PeltaLin.Client.Shared;
using PeltaLin.Shared;
using PeltaLin.Shared.Responses;
using PeltaLin.Shared.View;
using Microsoft.JSInterop;
using TaltaZa.Shared.Abstract;
using System.Net.Http.Json;
using System.Net.Http;
using PeltaLin.Client.Helper;
using Microsoft.Extensions.Configuration;

namespace PeltaLin.Client.Pages
{
/// <summary>
/// All six route templates resolve to this component; the flag links built in RenderMenu navigate
/// to the language-suffixed paths, so each language reloads this same page.
/// </summary>
[Route("/Menu")]
    [Route("/Menues")]
    [Route("/Menufr")]
    [Route("/Menuen")]
    [Route("/Menuit")]
    [Route("/Menude")]
    public class Menu : ComponentBase, IDisposable
    {
        /// <summary>
        /// Empty brand header shell, emitted during loading and processing and also ahead of the
        /// real header in RenderMenu.
        /// </summary>
        private const string HeaderPlaceholder =
            "<header class=\"relative-header\"><div class=\"header-container\"><div class=\"brand\"><div class=\"brand-logo\"></div> <span class=\"brand-name\"></span></div></div></header>";
        /// <summary>
        /// Navigation shell carrying the same slide-left, slide-right and nav-links ids that
        /// RenderMenu gives the real nav, so the loading layout has the same element structure.
        /// </summary>
        private const string NavPlaceholder =
            "<header><div class=\"header-container\"><nav><div id=\"slide-left\"></div> <div id=\"nav-links-wrapper\"><div id=\"nav-links\" class=\"nav-links\"></div></div> <div id=\"slide-right\"></div></nav></div></header>";
        /// <summary>
        /// Shown in a topping group header once a required group has reached its minimum selection.
        /// </summary>
        private const string CheckmarkSvg =
            "<svg class=\"checkmark\" xmlns=\"http://www.w3.org/2000/svg\" viewBox=\"0 0 52 52\"><circle class=\"checkmark__circle\" cx=\"26\" cy=\"26\" r=\"25\" fill=\"none\"></circle> <path class=\"checkmark__check\" fill=\"none\" d=\"M14.1 27.2l7.1 7.2 16.7-16.8\"></path></svg>";
        /// <summary>
        /// The flag images are inline PNG data URIs passed to RenderFlag as the img src, so no
        /// separate image request is made for them.
        /// </summary>
        private const string FlagEs = "data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAADAAAAAwCAYAAABXAvmHAAAACXBIWXMAAAsTAAALEwEAmpwYAAAEU0lEQVR4nO1ZfUxVZRh/Kr0HuHzcXeBaMbOZ4+u8xhaS9UfDsD/KUCFta7lJc2xtpiXK+gMWFhYrkwxYFHWbzHvl8lXg+BQQ7jVIRYtBpAnnDTAx/KOtWsh//do5I61LznM/zrnXxm97trNz3ufZ7/c+z7O953mJFrGIRfgMEN31YxKt5Yz2cUa1nNGoxGhaEum6YoymuUjfcUYOeY28VvahQONSCsVJIpVIIk1wRvDEZB+J0TtTCXS/7sR/iKcYzuiwxGjOU+L/IeS6HEuOqQt5idEGpSR8JL7ARLomMcrWjDiep3skkSr8TpwtEFIGorv9Sv7yYxTKRfpSc/Lshn0xsYJC/EJe3g05oI7kofQGoxY56z4L4CKV602e32zwD3wlvzFQ5PnNTHjX2BMpZOIiXQkCAVcvJ5PZYwFwCaVwCQgSK/WMfI9xGZzCbBAQh2Iylx7jMvUCnMKBgJN2LRBR7EH5GMYDTtjlbgYJUHEAhHNJ2u2C/ekMxXDTcnzfHKc86yaib8kaNbuff6sAv3ZHYKrVhP6jMThbFY0zH0XgtC0Gk60m/NEdoUMZGfaqECDU3SrAaF0kmh+PwecZ0Tj2lAW2jFhYM8xoSTfjYmOkHlmoUVFCwqi7429NIRj5MEx57ioIhyM/ArWFYagpCIMjLxy9b4Qr36ZsoZjrCNFSwIiaEvrZ3XGgUoB1v4DfG0MxmGNCy3ORaF1vRr99D1x1uzHSuQezfXE4sl/AYJWGApyGaTUlNOfueO1EEgZbd2PGakT1WhNKdiyFbaUFvQ1tOFVQie6jDvxykuGbjtcw3Z6oZQbmvBIwfDAJbbnrcWZHFKxPWFCQvwrVK2Jxwl6PgeJqfF3fjm9LUtC5cx2G3tNQgFOYVdEDhqvujid3rUJHVSHOF4bjkzVReDMnETkZmdj+9Fa02x1oszkwUpWMLmsRenY9pGEGDFe8auJzryfi+EvZOFf+AOpfDIcjKxK56zLxcnom2jeY0Z5pwoWyBLTmbsHZ/KQAN7FTcLg7XjySitPdlRiqXK4IqM2KRN12I5qfjEbzghM1Mtx8jrUyMqZaW6hYqs6pLzsIcNhyxbvgsEG3uvFoLNFNzC6yV5ShQLt+KYW9/vfAA/sOHB1g5/J4vbDOkY5AvR7hJo9IEmuTEZyB26O/XsPqDMHedGyMhNKT+Qfu1lXOjAgMbD2wPRE+O+8G9gwA6XxE+3l0rGrzs8b/jv7V8fxrqeh0/f0M0N74SaQ9gAgVOEktdjuMmV8gEJiVtaSdCVn6c3AvN7sItWc1lJ6ecwx9yaq6aqDUC8fh+PTQC5eWL3kcIWh0T+5ZiKDJ09tLtZiO3hrcOy5CDhx9f9nzPNr2g8rM2XkB/UUFmCzB0UoaYP8PnyLBHnH2nMvAAAAAElFTkSuQmCC";
        private const string FlagEn = "data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAADAAAAAwCAYAAABXAvmHAAAACXBIWXMAAAsTAAALEwEAmpwYAAAFOElEQVR4nO2Z+08cVRTHx9dvVmN/0P4PmqiBaXfAzkDFiNLiDHUbVNTEH7BpGm3RRpO2QLSxVBsTK0l/0DStWkiaasDOAKXALrAib1wo4WF5OsOyy8I+2F3Y3Zk95g5LXOgszLLDQg3f5P7Azr3nns/lPs65F8N2tKMdaSKKufUcAJwEgOsCgbfxOnycJ3CvXHT4OPoNfUN1UF1sO+jAocpnSJotJGn2LsVwsCyBwBXLslBdkub6SJo9TenZPQl3PCW7YhfJsJ9RDOtCziyXWAAiipeiuZIM/Z0nE+J8GsNmkQw3s8qJeABALjRrRbY3zfGk/M7HSJr7hmLYkKID8QIwqLAhiua+Q31p6rxef+MRkubKo3esFQC3tD4YrkIzCOQ8RbPX1+tUSwBKhmBvor7jBvD7pW9vG3lDhr7an0iAl49UL9Y0TBbG5TwAHFnu1B8QR86UdHYkAuBMSYc5EJBG5cqLi29u1PndAGCFVbLafO1H8uunNgPg8Af11pEJlwkAQiBJIdfVKyYhdd/QSFJS7Fus/aNjRUGLxQIKkiRw3vh91JCWUyVqAZDOVEm/3Py7SZLAhb4H7t0bs7z2SvdyO16XfD4m5yd1ut08gXtQGOA494URgsGgEohvQRw4WdjaFw/AibOtg15vYFAeGJ/Pay84YRAIPBDZbupgJgpD1J/YPIGfXWHgADng7+rsV4JA/Q4MO+uy8mpnYwHIyrvt7OmzNwKAKA9GfV2rQBKjq9rMuS6XNqHpBADqFjQAPBTk+T+nmTdMkcZ4Apes7+e1iQ6HS3laSTYAkOfvOgChH8uGm0VJmkF/iDabZTpX37iqr5A17+0WcdY+F9HFmFqAFwDAg1p4KitahNR9/ArjqXut7mtXWyG6etYA6AGAv+Raoii5Si818ATuXlGPTBn3GRrMUWw/rwbgEwBAi7cLYtcCABjWAAgAQHO4XqxCg3ZMDUBZRKN2AJhU2UE3AIyoWQMAMAEAHSrtTob9QCpbF4DXJXdEc2CrC6/D21UAyNnT9gQgktdfyGjv374AuPdBB/CoAEge28ZTaFTNGmjfakeF6KVtXYDw1QeEDzMjACjGQWspmgMbVBAAUMjhVrWNAkBBeN8VNtrjGgDjG7UJS4frh2oAXlQeh2DAeeH8HbSQIp2aSieH/N1dgypPYvl7tJPYU1nxh2Lo8tO1dtWhRBhiKRsKa9Hc0yek7+9ftSN4HV+dawZRlKNJ2+xCR/iEXXcK5R03TthnFzqVIKT5effM0Xwjr0sWI9tO65kqFGiqBSiWjfl88/aPj9fdZ+xQVkeQ/4dHdURRmrr0Q79xI/lAyffm9mBQVJyq/r7ewamMtLsR7T9X5XwYYI+Hu9UivKQTVv8758vLWpYnVafZ3pD5Vs18PAnNq7k1XoNJQJuF/z4KFLFeLm3iCdxmIYinsVgkEPjXEdMlNP1Orkmcm5OTFpc70Jv/qWlYy5z46CnTkNsT7FWcVk7nRSxWzaSk7BJ0uCDsl+Pz7nAu7PiVG2tEOexmJPVpOWzoSvlQiyhJkYkMSpSewjaiuYsXsiX/4iLKooZGnMbs92rtibhWOfhurSOcbkroageLRzb7QklB8X+Je6IutiiGg1NfthVjmtyLMlxZogFIhvsZKyp6GNPsZprhKhIGQHO/UZThUUxLIYMUwxVTNCdt8vV6iWYjryT0CEHRrE1rAJLmLGRO1etYIkTpDY9r9cREMqwHjfrezKonsC165DuNHuxiBqBZMxoEZAN70J5Z0w9XP7vV/u5oR/8X/Qsqblqc0YX1FgAAAABJRU5ErkJggg==";
        private const string FlagFr = "data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAADAAAAAwCAYAAABXAvmHAAAACXBIWXMAAAsTAAALEwEAmpwYAAACpUlEQVR4nO2ZX0sUURjGn0zrKkovAs2+QLebsW3nzOmiIqj0nMSv0F1UVxVURt0YQv8+RNRukOgc864vUJF0G5UaBZ5t/kSK3vjGjhuImDvTzoxnYR94YRlm4Pnt8w6ceV+grbbaalpE1GGCYKDqBTeNF1aMH3w0XugZL1hdr9CrX6sYL7hRu7f2DHZapcGJPuOH940fLlT9kJKU8cP52rNUQl/uxosjMz1C6jGh9FJS45uLOJaI4wkdx8FczHM5fcaR+odQmmqVAgBFxWDoBC5kZlyIN52O1E+Fctf+mk8VgEe1FqUh0Jmq+SMj5T2Ocl9uNJ4RANVrks5ibyrmC5fedjlSu1uZzxCAIog0knCkfvgv8xkDEDGMN2X+5JAe3tzzuQLw6J0Y/i/zYujVAUdps535HACIOH5SET2pt06OAJS4lfjQzGEh9ao1AByrJNCf4N93R+OYzxGAiON2PPejox2O1F+tA2D4QkDjAyCXU8fims85AaISjjYEEMq9Zi2Agytx+r9iLQDD88YJSHfWYoD3MRLQ3ywGmI+RgF62FoBjubUBGH7HaCF3wVoAjrk478AHawEY3jVuIaVfWAvA8SwGwNRVawEYLjduITU90NJHCYB2Ocr9ZB0Aw+dYh7koBenesQ6A4xbiSqjpfqs+aBhWqIhDsQHWU9Dj1gBwPEBSlQYn9m0cIe4gwCKdwn607FjFwUU0o0atlDHAGNIY6grlTuYOwDCR2pB3fT669ZdaRgBlKqALaaqexOPMx+sMj2gEu5GVHKVPC+l+zwBgkRjOIw+xc263UPquUPpXSiumMWLoRt7i6nVvfck3n9S48cM544f3iKMXlqxZCyYIrhsvLBs/nDVeUK2tWKtesBL9jq6F5eieIChYsWZtqy20vv4A6osv3YUq+LEAAAAASUVORK5CYII=";
        private const string FlagIt = "data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAADAAAAAwCAYAAABXAvmHAAAACXBIWXMAAAsTAAALEwEAmpwYAAACqklEQVR4nO2ZT0sVURjGn0xrFaWLQLMv0Paqc7yd8W4qWtQm8QtUOHOJsFYVVDdyc0Po366yc4Qo6t4WIX2NImkblRoFntv8iRTd+MaMBiLZzOjMeIT7wAvD4Rx4fvO+A2feF2iqqaa2LCJqUZ7X23C8a8rx68r1PirHd5TjLa2E76yu1ZXjXQ32Bmew3bowXuxSrj+qXH+24fqUJJTrzwRnqYiu3I2fe8I6LMmqtmTzSY2vDzIxTyYeUD8O5mK+PNF3whLshy0ZBZECAIXBoegoTmdmvFIptdrCeGgLtvzXfKoAZhjLYTZKaE3V/FDtyB5LsNdrjWcEQKsxSSexNxXzw48KbZZgb/9lPkMACiHSyIQtjbsbmc8YgIhjbKvmB9fXfK4AZvhNDG7K/IgsHbAlU/8znwMAkYmfxNCReunkCECJS6kseg7bgi1pA2BiiUrojv/2BavEMZ8jAJGJG7HMVyposaTxVTsAji8ERF8ArQnWF9d8zhkgKqInGuApu6wtwABGoutfsrq2ABwvozMg2JTGAO+jMyCMbxoDzMTIgLGgLYCJhZ0NwPE7uoQkm9UWwMR0HIAP2gJwvIsGEMYrbQFMvIiTgUvaAnBcjAQoi/7eHX2VAGGXLYxP2gFwfI51mQtkSXZTOwAT1xFX5x/3dWv1Q8OxSAyHkES2ZGPaAJi4g6Q6O17ct7aFuI0Ac3QM+xMDaNNWGcCZTZmPW0oZA1SRSlNXGpO5A3C8Sa3JG/RHN/pTywigRgW0IU2tZILdz7y9znGPhrAbWckSxnFbsO8ZAMwRxynkofJz3m5J45YtjV8pjZiqxNGOvDX8rNC5OuSbSWpcuf60cv3bZKITmoxZC8rzrijHrynXn1KO1whGrA3HWwyfwzW/Fu7xvIIWY9ammsLO1x/s6ifRA+3NsQAAAABJRU5ErkJggg==";
        private const string FlagDe = "data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAADAAAAAwCAYAAABXAvmHAAAACXBIWXMAAAsTAAALEwEAmpwYAAACo0lEQVR4nO2YzWsTQRiHJxVnEGn9OuhB/wZp8SRJe8hMjR6ti86EEnEmvVVB0YIfpMeiNto/wYvURlE8C5mlPXgpAfGq1dL0pB6qPSSHvrIbG4hNyCbZ7GxoXvjBHjbJ88z7zs4ShPrVr351XJZlHbiQnBqhPH2LcpmjXBaoUOuUy203lesCE2qJCXkzfu3GsPMZZLrGrNQpKtQMFXKNCQUtpsiEnBu/ev1M4OCJZHKIcfmMcVluA7w2XJYpV1nnOwOBZ0l1hXK52TH4f6FcbsZ5eqKb7BHG5SwTasdveFYjohYymcyAr+SJxDShQr3vJjirHat3lmVhX+Cd1ag8PQKCF9VOLPrSCSbk86Dh2a6EkPMdwVMuL5mCZ9WkL7YHb00dcQ4g4wJcboylUkfbWH2VNQ4vdiXU05bgxy15nAn52zi4qIRy9Sc+OXnCswDj8pFpaLZHQj7wBA8IRSCGvkEMQagSRWsOW3OB8+iccdhYw4w0F4iieyEAhboZRXe8CLw2DhprmJwXgU8hAIUGKTQXiKFfIQCFuomiH14EysZBYw1T2hcCP3t7hKK9v4lzIQCFBlnyInA3xCN0u7dfJUbRcFOBf1340rMvc06BjR+CTSBU0fg+8lqwjI6BJlvhgSdbDpNngUoXyHyIBB63BO8KfERDoPG6eXj8HVbQYMsCrkSeUNBkx6hAniTagq9KaJI1ODpPOoJ3BQBFwMYvDAi8BED+/MkLnxEGTd4GCP/G+U1f4Gs7QWYD2BMLvq18XREbT4DGRf/nHRdB48tdA6+RWEGD7jmhScmHjVpyNmvbj8qORD4cPgkaz4DGX1uHxxtgkznIHzodOPgeEUADsHzwLOTJNNjkFWiy6h5AmmxX4l6vgiaL7j3Ovd2c8371ax/VX6LSuxQeEZ/4AAAAAElFTkSuQmCC";

        /// <summary>
        /// Raw family list from Restaurant/GetMenu, unfiltered; ShowFamilies derives allFamilies
        /// from it.
        /// </summary>
        private List<FamilyResponse> families = new();
        private List<MenuDayFamilyResponse> menuDayFamilies = new();
        /// <summary>
        /// Families actually rendered: visible, with at least one visible item and, in multibrand
        /// mode, tagged with SelectedBrand. It may be replaced wholesale by the persisted list.
        /// </summary>
        private List<FamilyResponse> allFamilies = new();
        /// <summary>
        /// Item shown in the detail modal; starts as an empty instance and is set by
        /// OpenExtraDialog.
        /// </summary>
        private ItemResponse selectedItem = new();
        /// <summary>
        /// Passed to FooterSection; restored from persisted state when available, otherwise
        /// fetched.
        /// </summary>
        private SocialMediaUrlsView socialMediaUrls = new();
        /// <summary>
        /// Banners for today's weekday; stays at its initial empty list if the banner request
        /// throws.
        /// </summary>
        private List<BannerConfigView> bannerConfig = new();
        /// <summary>
        /// Obtained from HttpClientHelper at the start of OnInitializedAsync; every request in this
        /// component goes through it.
        /// </summary>
        HttpClient client;
        /// <summary>
        /// When true BuildRenderTree emits the detail modal before any other page content.
        /// </summary>
        public bool ShowExtraDialog;
        /// <summary>
        /// Holds the "allFamilies" and "social" entries written by PersistMenu and read back during
        /// initialization.
        /// </summary>
        [Inject]
        private PersistentComponentState ApplicationState { get; set; }
        [Inject]
        IJSRuntime JS { get; set; }
        [Inject]
        NavigationManager NavigationManager { get; set; }
        [Inject]
        HttpClientHelper HttpClientHelper { get; set; }
        [Inject]
        RestaurantTimeService RestaurantTimeService { get; set; }
        /// <summary>
        /// True from the start of OnInitializedAsync until it finishes; while true the skeleton is
        /// rendered instead of the menu.
        /// </summary>
        public bool IsLoading { get; set; }

        /// <summary>
        /// When true BuildRenderTree renders only placeholders and LoadingPage and returns before
        /// the footer.
        /// </summary>
        public bool IsProcessing { get; set; }
        /// <summary>
        /// Rebuilt for each opened item; RenderExtraDialog iterates its
        /// ToppingGroupRepresentations, so it has to exist before ShowExtraDialog is turned on.
        /// </summary>
        ToppingManager toppingManager;
        /// <summary>
        /// Rendered as a list in the modal, ordered by OrderLineToppingOrder.
        /// </summary>
        public List<OrderLineToppingView> selectedOrderLineTopping = new();
        /// <summary>
        /// When false the modal shows the "required options" error message; OpenExtraDialog resets
        /// it to true.
        /// </summary>
        public bool ToppingManagerValid = true;
        /// <summary>
        /// When false the header adds the powered-by link.
        /// </summary>
        public bool IsAdvancedPlan;
        public bool ShowTranslateSelector;
        /// <summary>
        /// Either "" or "active"; OKSearchBar and CloseSearchBar switch between the two.
        /// </summary>
        string searchBarState = "";
        /// <summary>
        /// True only when more than one brand has at least one family.
        /// </summary>
        private bool IsMultibrand;
        private List<BrandResponse> brands = new();
        /// <summary>
        /// Id of the chosen brand; 0 means no brand is chosen, which makes RenderMenu show the
        /// brand picker and banners instead of families.
        /// </summary>
        private int SelectedBrand;
        private string BrandSelectionMessage;
        /// <summary>
        /// Returned by RegisterOnPersisting and released in Dispose so the persisting callback no
        /// longer runs after the component is gone.
        /// </summary>
        private PersistingComponentStateSubscription persistingSubscription;
        public Menu()
        {
        }
        private RestaurantsMetaDataView restaurantsMetaDataView = new();
        private string searchInput;

        /// <summary>
        /// Sequence numbers are fixed literals, and the helpers largely keep to separate numeric
        /// ranges, so Blazor's diff can match frames between renders; the same number inside a loop
        /// is the normal pattern for repeated content.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The modal does not depend on the loading state and is written first, so it precedes
            // the header, skeleton or menu in the output.
            if (ShowExtraDialog)
            {
                RenderExtraDialog(builder);
            }

            // Processing takes precedence over loading and returns early, so in this state no
            // footer is rendered.
            if (IsProcessing)
            {
                builder.AddMarkupContent(119, HeaderPlaceholder);
                builder.AddMarkupContent(120, NavPlaceholder);
                builder.OpenComponent<LoadingPage>(121);
                builder.CloseComponent();
                return;
            }

            // Loading shows the same header and nav shells as processing but follows them with six
            // skeleton cards and then the footer.
            if (IsLoading)
            {
                builder.AddMarkupContent(122, HeaderPlaceholder);
                builder.AddMarkupContent(123, NavPlaceholder);
                builder.AddMarkupContent(124, SkeletonMarkup());
            }
            else
            {
                RenderMenu(builder);
            }

            // Reached on both the loading and loaded paths, so the footer appears while data is
            // still loading, using whatever socialMediaUrls holds at that moment.
            builder.OpenComponent<FooterSection>(246);
            builder.AddAttribute(247, "socialMediaUrlsView", socialMediaUrls);
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            // Set first so any render that happens during the awaits below shows the skeleton.
            IsLoading = true;
            // Registered before any data is loaded; PersistMenu runs when the framework saves
            // prerendered state and writes whatever allFamilies and socialMediaUrls hold at that
            // point.
            persistingSubscription =
        ApplicationState.RegisterOnPersisting(PersistMenu);
            client = HttpClientHelper.GetClient();

            // The plan flag decides whether the powered-by link is shown in the header.
            IsAdvancedPlan = await client.GetFromJsonAsync<bool>("Restaurant/GetIsAdvancedPlan");

            // Controls whether RenderMenu shows the row of language flags.
            ShowTranslateSelector = await client.GetFromJsonAsync<bool>("Restaurant/GetShowTranslateSelector");

            var allBrands = await client.GetFromJsonAsync<List<BrandResponse>>("Restaurant/GetBrands");
            // Brands without families are dropped before counting; for example three brands where
            // one has no families leaves two, which turns multibrand mode on.
            brands = allBrands.Where(w => w.Families.Count() > 0).ToList();
            // With zero or one usable brand IsMultibrand stays false, the brand filter in
            // ShowFamilies is skipped and no selection message is fetched.
            if (brands.Count() > 1)
            {
                IsMultibrand = true;
                BrandSelectionMessage = await client.GetStringAsync("Restaurant/GetBrandSelectionMessage");
            }

            // The menu is fetched on every initialization, even when allFamilies is later restored
            // from persisted state. Brands must be resolved before ShowFamilies runs, because its
            // filter reads IsMultibrand.
            var menuResponse = await client.GetFromJsonAsync<Response<FamilyResponse>>("Restaurant/GetMenu");
            families = menuResponse.Results.ToList();

            // On first load SelectedBrand is 0, so in multibrand mode only families whose Brands
            // include an entry with Id 0 pass the filter, and the brand picker is shown instead of
            // families.
            await ShowFamilies();

            // TryTakeFromJson removes the entry once taken, so only the first initialization after
            // prerendering can reuse the persisted social links.
            if (!ApplicationState.TryTakeFromJson<SocialMediaUrlsView>("social", out var restored))
            {
                socialMediaUrls = await client.GetFromJsonAsync<SocialMediaUrlsView>("Restaurant/GetSocialMedia");
            }
            else
            {
                socialMediaUrls = restored;
            }

            try
            {
                // DayOfWeek cast to int runs from Sunday as 0 to Saturday as 6; for a Tuesday the
                // path becomes .../GetByDayDeliveryMethos/2/-1.
                var todayDay = (int)RestaurantTimeService.Now.DayOfWeek;
                var todayDeliveryMethod = -1;
                // The -1 is sent as the delivery method segment of the path.
                bannerConfig = await client.GetFromJsonAsync<List<BannerConfigView>>($"api/Banner/GetByDayDeliveryMethos/{todayDay}/{todayDeliveryMethod}");
            }
            catch (Exception ex)
            {

            }

            StateHasChanged();
            // After this method's task completes, Blazor renders again, and that render sees
            // IsLoading false and draws the menu.
            IsLoading = false;
        }
        /// <summary>
        /// Clears any search text and rebuilds allFamilies. Because the persisted "allFamilies"
        /// entry can be taken only once, every call after the first restored one falls through to
        /// the filtering branch.
        /// </summary>
        private async Task ShowFamilies()
        {
    	    searchInput = "";
            searchBarState = "";

            if (!ApplicationState.TryTakeFromJson<List<FamilyResponse>>("allFamilies", out var restored))
            {
                // Cleared before AddRange so repeated calls from SetBrand replace the list instead
                // of appending to it.
                allFamilies.Clear();

                // A family is kept if it is enabled, shown in the digital menu and not
                // TPV-exclusive, and if at least one of its items passes the same three checks.
                // For example, a family whose only items are all TPV-exclusive is dropped even
                // though the family itself is visible.
                allFamilies.AddRange(
                    families
                        .Where(w => !w.IsDisable && !w.HideInDigitalMenu && !w.IsTPVExclusive)
                        .Where(w => w.Items.Any(a => !a.IsDisable && !a.HideInDigitalMenu && !a.IsTPVExclusive) && (!IsMultibrand || w.Brands.Count(e => e.Id == SelectedBrand) > 0))
                );
            }
            else
            {
                // The restored list is used as is, with whatever brand filter was in effect when
                // it was persisted.
                allFamilies = restored;
            }
        }
        /// <summary>
        /// Called by the framework when component state is persisted.
        /// </summary>
        private Task PersistMenu()
        {
            // An empty list is not stored, so the interactive pass finds no entry and filters the
            // freshly fetched menu itself.
            if (allFamilies.Count > 0)
            {
                ApplicationState.PersistAsJson("allFamilies", allFamilies);
            }
            ApplicationState.PersistAsJson("social", socialMediaUrls);

            // PersistAsJson completes synchronously, so an already completed task is returned.
            return Task.CompletedTask;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Runs after every render, not only the first, so the script function is applied again
            // after each DOM update, such as opening the modal or switching brand.
            await JS.InvokeVoidAsync("loadJCode");
        }
        private async Task OpenExtraDialog(ItemResponse item)
        {

            // A fresh manager over the item's topping groups discards any selection state left
            // from a previously opened item.
            toppingManager = new(item.ToppingGroupResponse.ToList(), false);
            ToppingManagerValid = true;
            selectedItem = item;



            // Set after toppingManager and selectedItem so the next render draws the modal for
            // this item.
            ShowExtraDialog = true;

            // The page script is asked to show the modal in addition to the active classes the
            // render adds.
            await JS.InvokeVoidAsync("showModal");
        }
        private async Task CloseExtraDialog()
        {
            // Removing the flag drops the modal markup on the next render, and the script call
            // hides it on the client side.
            ShowExtraDialog = false;

            await JS.InvokeVoidAsync("hideModal");
        }
        public void Dispose()
        {
            // Unregisters the PersistMenu callback tied to this instance.
            persistingSubscription.Dispose();
        }

        private async Task SetBrand(BrandResponse brand)
        {
            // Assigned before ShowFamilies because its brand filter compares each family's brands
            // against SelectedBrand.
            SelectedBrand = brand.Id;
            await ShowFamilies();
            // Requests a render so the family sections for the new brand replace the picker.
            StateHasChanged();
        }

        private async Task OKSearchBar()
        {
            // Only moves the state from "" to "active"; calling it again while active leaves it
            // unchanged.
            if (searchBarState == "")
            {
                searchBarState = "active";
            }
        }

        /// <summary>
        /// Resets both the bar state and the typed text, matching what ShowFamilies does when
        /// families are reloaded.
        /// </summary>
        private async Task CloseSearchBar()
        {
            searchBarState = "";
            searchInput = "";
        }

        /// <summary>
        /// Builds the modal as wrapper, detail panel and body, in this order: optional image, close
        /// button, name, price, description, diet tags, optional error, topping groups and selected
        /// lines, then a footer with a close button. Nesting depends on matching OpenElement and
        /// CloseElement calls, so moving a block requires moving its closes with it.
        /// </summary>
        private void RenderExtraDialog(RenderTreeBuilder builder)
        {
            // Chooses between the "picture" and "no-picture" classes and decides whether the large
            // image block is emitted.
            var hasPicture = !string.IsNullOrEmpty(selectedItem.ImageBigUrl);

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "modal-wrapper");
            builder.AddAttribute(2, "class", "active");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "id", "article-detail");
            builder.AddAttribute(5, "class", "modal detail active " + (hasPicture ? "picture" : "no-picture"));
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "modal-body");
            if (hasPicture)
            {
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "detail-image");
                // The large image is set as a CSS background, not as an img element.
                builder.AddAttribute(10, "style", $"background-image:url('{selectedItem.ImageBigUrl}');");
                builder.CloseElement();
            }

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "close-button");
            builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseExtraDialog));
            builder.CloseElement();

            builder.OpenElement(15, "h2");
            builder.AddAttribute(16, "class", "mb");
            // The NUEVO and TOP badges are written inside the heading, before the item name.
            RenderNameTags(builder, selectedItem);
            builder.AddContent(19, selectedItem.Name);
            builder.CloseElement();

            builder.OpenElement(21, "h2");
            builder.AddAttribute(22, "class", "price mb");
            builder.AddContent(23, selectedItem.BasePrice.ToStringWithCurrency());
            builder.CloseElement();

            builder.OpenElement(25, "p");
            builder.AddAttribute(26, "class", "mb");
            // The description is inserted as raw markup, so HTML in it is rendered rather than
            // escaped.
            builder.AddContent(27, (MarkupString)selectedItem.Description);
            builder.CloseElement();

            // Allergens come first, then the diet flags, in the fixed order listed in DietTags,
            // each as a text tag with a Spanish label.
            foreach (var tag in DietTags(selectedItem))
            {
                builder.AddMarkupContent(28, $"<div class=\"tag tag-text tag-{tag.Css} mb\">{tag.Label}</div>");
            }

            if (!ToppingManagerValid)
            {
                builder.AddMarkupContent(49, "<div class=\"topping-box-error\"><i class=\"fa fa-times-circle\"></i> Elige una opción para todos los obligatorios. </div>");
            }

            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "side-to-side mb");
            // Groups are ordered by Order, with ties broken by Name.
            foreach (var group in toppingManager.ToppingGroupRepresentations
                .OrderBy(o => o.ToppingGroupResponse.Order)
                .ThenBy(o => o.ToppingGroupResponse.Name))
            {
                // The group header is written only when the group has at least one enabled
                // topping; a group whose toppings are all disabled contributes nothing visible.
                if (group != null && group.ToppingGroupResponse.ToppingResponse.Any(a => !a.IsDisable))
                {
                    RenderToppingGroupHeader(builder, group);
                }

                // Disabled toppings are skipped, and the rest are ordered by Order and then Name.
                foreach (var topping in group.Toppings
                    .Where(w => !w.IsDisable)
                    .OrderBy(o => o.Order)
                    .ThenBy(o => o.Name))
                {
                    RenderTopping(builder, topping);
                }
            }
            builder.CloseElement();

            builder.OpenElement(108, "ul");
            // Chosen toppings appear in OrderLineToppingOrder, regardless of the order they were
            // picked in.
            foreach (var line in selectedOrderLineTopping.OrderBy(o => o.OrderLineToppingOrder))
            {
                builder.OpenElement(109, "li");
                builder.AddContent(110, line.Name);
                builder.CloseElement();
            }
            builder.CloseElement();
            // Closes modal-body; the footer below is a sibling of the body inside the detail
            // panel.
            builder.CloseElement();

            builder.OpenElement(112, "div");
            builder.AddAttribute(113, "class", "modal-footer");
            builder.OpenElement(114, "button");
            builder.AddAttribute(115, "style", "width:100%");
            builder.AddAttribute(116, "class", "cancel-add-to-cart");
            builder.AddAttribute(117, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseExtraDialog));
            builder.AddContent(118, "Cerrar");
            builder.CloseElement();
            builder.CloseElement();

            // These two closes end the article-detail panel and the modal-wrapper opened at the
            // top.
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Writes a group's name row with required and completed markers, followed by one line of
        /// selection rules. selectedCount counts toppings whose selected value is above zero.
        /// </summary>
        private static void RenderToppingGroupHeader(RenderTreeBuilder builder, ToppingGroupRepresentation group)
        {
            var response = group.ToppingGroupResponse;
            var selectedCount = group.Toppings.Count(w => w.selected > 0);

            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "topping-name-container " + (group.InError ? "in-error" : ""));
            builder.OpenElement(54, "p");
            builder.AddContent(55, (MarkupString)response.Name);
            builder.CloseElement();
            // The checkmark appears only for required groups; an optional group never shows it,
            // whatever is selected.
            if (selectedCount >= response.MinSelected && response.MinSelected > 0)
            {
                builder.AddMarkupContent(56, CheckmarkSvg);
            }
            if (response.MinSelected > 0)
            {
                builder.OpenElement(57, "div");
                // The "topping-completed" class is added once the count reaches MinSelected; for
                // example, with min 2 and one topping selected it is still missing.
                builder.AddAttribute(58, "class", "topping-name-container-required " + (selectedCount >= response.MinSelected ? "topping-completed" : ""));
                builder.AddContent(59, "Obligatorio");
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "topping-group-requirements");
            // A fixed count, for example min 2 and max 2, reads "Selecciona 2".
            if (response.MinSelected == response.MaxSelected && response.MinSelected > 0)
            {
                builder.OpenElement(63, "p");
                builder.AddContent(64, "Selecciona ");
                builder.AddContent(65, response.MaxSelected);
                builder.CloseElement();
            }
            // A range, for example min 1 and max 3, reads "Selecciona de 1 a 3".
            if (response.MinSelected != response.MaxSelected && response.MinSelected > 0)
            {
                builder.OpenElement(66, "p");
                builder.AddContent(67, "Selecciona de ");
                builder.AddContent(68, response.MinSelected);
                builder.AddContent(69, " a ");
                builder.AddContent(70, response.MaxSelected);
                builder.CloseElement();
            }
            // For optional groups a cap is shown only when it is below the number of toppings,
            // counting disabled ones. For example, max 2 of 5 reads "Máximo 2", while max 5 of 5
            // shows nothing.
            if (response.MaxSelected < response.ToppingResponse.Count() && response.MinSelected == 0)
            {
                builder.OpenElement(71, "p");
                builder.AddContent(72, "Máximo ");
                builder.AddContent(73, response.MaxSelected);
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Writes one topping row: its name, an optional price and an optional description
        /// paragraph that also holds the diet tags.
        /// </summary>
        private static void RenderTopping(RenderTreeBuilder builder, ToppingRepresentation topping)
        {
            builder.OpenElement(74, "div");
            builder.AddAttribute(75, "class", "topping-check-container");
            builder.OpenElement(76, "div");
            builder.AddAttribute(77, "style", "flex-grow:1;");
            builder.AddContent(78, topping.Name);
            // Free toppings show no price; a positive price is written as a bare number after "
            // +", without the currency formatting used for item prices.
            if (topping.Price > 0)
            {
                builder.OpenElement(79, "span");
                builder.AddAttribute(80, "class", "topping-price-container");
                builder.AddContent(81, " +");
                builder.AddContent(82, topping.Price);
                builder.CloseElement();
            }

            var hasDescription = !string.IsNullOrEmpty(topping.Description);
            var tags = DietTags(topping).ToList();
            // The description paragraph is written only if there is text or at least one active
            // tag, so plain toppings stay a single line.
            if (hasDescription || tags.Count > 0)
            {
                builder.OpenElement(83, "p");
                builder.AddAttribute(84, "class", "topping-description");
                if (hasDescription)
                {
                    builder.AddContent(85, (MarkupString)topping.Description);
                }
                foreach (var tag in tags)
                {
                    builder.AddMarkupContent(86, $"<div class=\"tag tag-text tag-{tag.Css}\">{tag.Label}</div>");
                }
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Writes the loaded page: optional brand stylesheet, optional language flags, header and
        /// nav, then a main section holding banners and either the brand picker or the family
        /// sections.
        /// </summary>
        private void RenderMenu(RenderTreeBuilder builder)
        {
            if (IsMultibrand)
            {
                // The stylesheet belongs to the selected brand; with no brand chosen (Id 0) no
                // brand matches, and no style element is written.
                var brandCss = brands.FirstOrDefault(w => w.Id == SelectedBrand)?.BrandCSS;
                if (brandCss != null)
                {
                    builder.OpenElement(125, "style");
                    builder.AddContent(126, brandCss);
                    builder.AddMarkupContent(127, ";");
                    builder.CloseElement();
                }
            }

            if (ShowTranslateSelector)
            {
                builder.OpenElement(128, "div");
                builder.AddAttribute(129, "class", "translate-selector");
                // Each flag links to a language-suffixed route with a googtrans fragment naming
                // the language code.
                RenderFlag(builder, "/menues#googtrans(es)", FlagEs);
                RenderFlag(builder, "/menuen#googtrans(en)", FlagEn);
                RenderFlag(builder, "/menufr#googtrans(fr)", FlagFr);
                RenderFlag(builder, "/menuit#googtrans(it)", FlagIt);
                RenderFlag(builder, "/menude#googtrans(de)", FlagDe);
                builder.CloseElement();
            }

            builder.AddMarkupContent(154, HeaderPlaceholder);
            builder.OpenElement(155, "header");
            if (!IsAdvancedPlan)
            {
                builder.AddMarkupContent(156, "<div class=\"brand\"><a class=\"powered-by\" href=\"https://menu-maker.example/\">Carta digital ⚡ by MenuMaker</a></div>");
            }
            builder.OpenElement(157, "div");
            builder.AddAttribute(158, "class", "header-container");
            // The change button appears only after a brand is chosen. Clicking it sets
            // SelectedBrand back to 0, which brings the picker back on the next render;
            // allFamilies is left as it is until another brand is chosen.
            if (IsMultibrand && SelectedBrand != 0)
            {
                builder.OpenElement(159, "a");
                builder.AddAttribute(160, "href", "/menu#");
                builder.OpenElement(161, "button");
                builder.AddAttribute(162, "class", "change-brand");
                builder.AddAttribute(163, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectedBrand = 0));
                builder.AddContent(164, "CAMBIAR");
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(165, "nav");
            builder.AddMarkupContent(166, "<div id=\"slide-left\"></div>");
            builder.OpenElement(167, "div");
            builder.AddAttribute(168, "id", "nav-links-wrapper");
            builder.OpenElement(169, "div");
            builder.AddAttribute(170, "id", "nav-links");
            builder.AddAttribute(171, "class", "nav-links");
            // Family links are hidden while the multibrand picker is showing, because allFamilies
            // then holds no families for a chosen brand.
            if (allFamilies != null && (!IsMultibrand || SelectedBrand != 0))
            {
                foreach (var family in allFamilies.OrderBy(o => o.Order))
                {
                    builder.OpenElement(172, "a");
                    // data-go-to is the family name with spaces removed, the same value
                    // RenderFamilies uses as the heading id. For example, "Main Courses" becomes
                    // "MainCourses", which links each nav entry to its section.
                    builder.AddAttribute(173, "data-go-to", family.Name.Replace(" ", ""));
                    builder.AddContent(174, family.Name);
                    builder.CloseElement();
                }
            }
            // With no brand chosen, the nav row holds one logo link per brand instead of family
            // links.
            if (IsMultibrand && SelectedBrand == 0)
            {
                foreach (var brand in brands)
                {
                    builder.OpenElement(175, "a");
                    builder.AddAttribute(176, "href", "/menu#");
                    builder.AddAttribute(177, "class", "brand-nav-link");
                    builder.AddAttribute(178, "title", brand.Name);
                    // The brand is captured per loop iteration, so each link selects its own
                    // brand.
                    builder.AddAttribute(179, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetBrand(brand)));
                    builder.AddAttribute(180, "style", BrandStyle(brand));
                    builder.CloseElement();
                }
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(181, "<div id=\"slide-right\"></div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(182, "main");
            builder.AddMarkupContent(183, "<section class=\"title\"><div class=\"title-cards\"></div></section>");
            // Banners are shown for single-brand menus and on the multibrand picker screen, but
            // not after a brand is chosen.
            if (!IsMultibrand || SelectedBrand == 0)
            {
                foreach (var banner in bannerConfig)
                {
                    builder.OpenElement(184, "section");
                    builder.AddAttribute(185, "class", "banner section-articles");
                    builder.AddContent(186, (MarkupString)banner.BannerCode);
                    builder.CloseElement();
                }
            }

            // The picker takes precedence, and an empty allFamilies renders no sections at all
            // under the title.
            if (IsMultibrand && SelectedBrand == 0)
            {
                RenderBrandSelection(builder);
            }
            else if (allFamilies != null && allFamilies.Count > 0)
            {
                RenderFamilies(builder);
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Writes a clickable flag image. NavigateTo is called with forceLoad true, which makes the
        /// browser do a full page load of the language route instead of routing inside the running
        /// app.
        /// </summary>
        private void RenderFlag(RenderTreeBuilder builder, string url, string image)
        {
            builder.OpenElement(130, "span");
            builder.AddAttribute(131, "style", "cursor:pointer");
            builder.AddAttribute(132, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo(url, true)));
            builder.AddMarkupContent(133, $"<img src=\"{image}\">");
            builder.CloseElement();
        }

        /// <summary>
        /// Writes the picker section: an optional heading holding the fetched selection message,
        /// then one article per brand styled with the brand's color and logo that calls SetBrand
        /// when clicked.
        /// </summary>
        private void RenderBrandSelection(RenderTreeBuilder builder)
        {
            builder.OpenElement(187, "section");
            builder.AddAttribute(188, "class", "section-articles");
            builder.AddAttribute(189, "id", "brands");
            if (!string.IsNullOrEmpty(BrandSelectionMessage))
            {
                builder.OpenElement(190, "div");
                builder.AddAttribute(191, "class", "family-name");
                builder.OpenElement(192, "h1");
                builder.AddAttribute(193, "id", "brandMessage");
                builder.AddContent(194, BrandSelectionMessage);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.OpenElement(195, "div");
            builder.AddAttribute(196, "class", "articles");
            foreach (var brand in brands)
            {
                builder.OpenElement(197, "a");
                builder.AddAttribute(198, "href", "/menu#");
                builder.AddAttribute(199, "style", "display: contents;");
                builder.OpenElement(200, "article");
                builder.AddAttribute(201, "class", "brand-image");
                builder.AddAttribute(202, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetBrand(brand)));
                builder.AddAttribute(203, "style", BrandStyle(brand));
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Writes one section per family in Order order, ids F-0, F-1 and so on by position. Each
        /// section holds a heading whose id matches the nav link's data-go-to, an optional
        /// raw-markup description, and its visible items in Order order.
        /// </summary>
        private void RenderFamilies(RenderTreeBuilder builder)
        {
            var index = 0;
            foreach (var family in allFamilies.OrderBy(o => o.Order))
            {
                builder.OpenElement(204, "section");
                builder.AddAttribute(205, "class", "section-articles");
                builder.AddAttribute(206, "id", "F-" + index);
                builder.OpenElement(207, "div");
                builder.AddAttribute(208, "class", "family-name");
                builder.OpenElement(209, "h2");
                builder.AddAttribute(210, "id", family.Name.Replace(" ", ""));
                builder.AddContent(211, (MarkupString)family.Name);
                builder.CloseElement();
                if (family.Description != null)
                {
                    builder.OpenElement(212, "div");
                    builder.AddAttribute(213, "class", "family-description");
                    builder.AddContent(214, (MarkupString)family.Description);
                    builder.CloseElement();
                }
                builder.CloseElement();

                builder.OpenElement(216, "div");
                builder.AddAttribute(217, "class", "articles");
                // Items are filtered again with the same three visibility checks used in
                // ShowFamilies, so hidden items never render even inside a visible family.
                foreach (var item in family.Items
                    .Where(w => !w.IsDisable && !w.HideInDigitalMenu && !w.IsTPVExclusive)
                    .OrderBy(o => o.Order))
                {
                    RenderArticle(builder, item);
                }
                builder.CloseElement();
                builder.CloseElement();
                index++;
            }
        }

        /// <summary>
        /// Writes one clickable article card that opens the detail modal for this item. The card
        /// shows name with badges, optional thumbnail, raw-markup description, formatted price and
        /// icon tags.
        /// </summary>
        private void RenderArticle(RenderTreeBuilder builder, ItemResponse item)
        {
            var hasImage = !string.IsNullOrEmpty(item.ImageUrl);

            builder.OpenElement(218, "article");
            // The lambda captures this item, so the click opens the modal for the card that was
            // clicked.
            builder.AddAttribute(219, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenExtraDialog(item)));
            builder.AddAttribute(220, "class", hasImage ? "picture" : "no-picture");
            builder.OpenElement(221, "div");
            builder.AddAttribute(222, "class", "article-title-wrapper");
            builder.OpenElement(223, "h4");
            builder.AddAttribute(224, "class", "article-title");
            RenderNameTags(builder, item);
            builder.AddContent(227, (MarkupString)item.Name);
            builder.CloseElement();
            builder.CloseElement();

            if (hasImage)
            {
                builder.OpenElement(228, "div");
                builder.AddAttribute(229, "class", "article-image");
                builder.OpenElement(230, "img");
                builder.AddAttribute(231, "src", item.ImageUrl);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(232, "p");
            builder.AddAttribute(233, "class", "article-description");
            builder.AddContent(234, (MarkupString)item.Description);
            builder.CloseElement();

            builder.OpenElement(236, "span");
            builder.AddAttribute(237, "class", "article-price");
            builder.AddContent(238, ItemHelper.GetFormattedBasePrice(item.BasePrice));
            builder.CloseElement();

            // Cards show only the seven diet icons with hover tooltips; allergens are listed only
            // inside the modal via DietTags.
            RenderTooltipTag(builder, item.Vegan, "Vegano", "tag-vegan");
            RenderTooltipTag(builder, item.Spicy, "Picante", "tag-Spicy");
            RenderTooltipTag(builder, item.GlutenFree, "Sin gluten", "tag-GlutenFree");
            RenderTooltipTag(builder, item.NoFructose, "Sin fructosa", "tag-NoFructose");
            RenderTooltipTag(builder, item.NoLactose, "Sin lactosa", "tag-NoLactose");
            RenderTooltipTag(builder, item.HalalFood, "Halal", "tag-Halal");
            RenderTooltipTag(builder, item.KosherFood, "Kosher", "tag-Kosher");
            builder.CloseElement();
        }

        /// <summary>
        /// Shared by the modal heading and the article title, so both show the same NUEVO and TOP
        /// badges in that order.
        /// </summary>
        private static void RenderNameTags(RenderTreeBuilder builder, ItemResponse item)
        {
            if (item.NewItem)
            {
                builder.AddMarkupContent(17, "<span class=\"name-tag new-item\">¡NUEVO!</span>");
            }
            if (item.TopSale)
            {
                builder.AddMarkupContent(18, "<span class=\"name-tag top-sale\">TOP</span>");
            }
        }

        /// <summary>
        /// Writes nothing when the flag is off; otherwise writes a span with a downward tooltip
        /// wrapping an empty div that carries the tag's CSS class.
        /// </summary>
        private static void RenderTooltipTag(RenderTreeBuilder builder, bool active, string tooltip, string css)
        {
            if (active)
            {
                builder.AddMarkupContent(239, $"<span tooltip=\"{tooltip}\" flow=\"down\"><div class=\"tag {css}\"></div></span>");
            }
        }

        /// <summary>
        /// Builds the inline style for brand tiles; Color "#336699" and Logo "/logo.png" give
        /// "background-color: #336699; background-image: url('/logo.png');".
        /// </summary>
        private static string BrandStyle(BrandResponse brand)
        {
            return "background-color: " + brand.Color + "; background-image: url('" + brand.Logo + "');";
        }

        /// <summary>
        /// Static skeleton: one placeholder article card repeated six times inside the same main,
        /// section and articles structure as the real menu.
        /// </summary>
        private static string SkeletonMarkup()
        {
            var article = "<article><div class=\"o-media__figure\"><span class=\"skeleton-box\" style=\"width:100px;height:80px;\"></span></div>"
                + " <div class=\"o-media__body\"><div class=\"o-vertical-spacing\"><h3 class=\"blog-post__headline\"><span class=\"skeleton-box\" style=\"width:55%;\"></span></h3>"
                + " <p><span class=\"skeleton-box\" style=\"width:80%;\"></span>"
                + " <span class=\"skeleton-box\" style=\"width:90%;\"></span>"
                + " <span class=\"skeleton-box\" style=\"width:83%;\"></span>"
                + " <span class=\"skeleton-box\" style=\"width:80%;\"></span></p>"
                + " <div class=\"blog-post__meta\"><span class=\"skeleton-box\" style=\"width:70px;\"></span></div></div></div></article>";

            return "<main><div class=\"Skeleton\"><section class=\"section-articles\"><div class=\"articles\">"
                + string.Join(" ", Enumerable.Repeat(article, 6))
                + "</div></section></div></main>";
        }

        /// <summary>
        /// Keeps the entries whose flag is true and returns their Css and Label in the given order;
        /// the result is built lazily when it is enumerated.
        /// </summary>
        private static IEnumerable<(string Css, string Label)> ActiveTags(params (bool Active, string Css, string Label)[] tags)
        {
            return tags.Where(t => t.Active).Select(t => (t.Css, t.Label));
        }

        /// <summary>
        /// Fourteen allergens followed by seven diet flags. Css is the suffix after "tag-" and
        /// Label is the visible Spanish text; the lowercase "vegan" suffix matches the "tag-vegan"
        /// class used on the article cards.
        /// </summary>
        private static IEnumerable<(string Css, string Label)> DietTags(ItemResponse item)
        {
            return ActiveTags(
                (item.AllergenCelery, "Celery", "Apio"),
                (item.AllergenMustard, "Mustard", "Mostaza"),
                (item.AllergenSesame, "Sesame", "Sésamo"),
                (item.AllergenSulphites, "Sulphites", "Dióxido de azufre y sulfitos"),
                (item.AllergenLupins, "Lupins", "Altramuces"),
                (item.AllergenMollusks, "Mollusks", "Moluscos"),
                (item.AllergenNuts, "Nuts", "Frutos de cáscara"),
                (item.AllergenSoya, "Soya", "Soja"),
                (item.AllergenMilk, "Milk", "Leche"),
                (item.AllergenPeanuts, "Peanuts", "Cacahuetes"),
                (item.AllergenGluten, "Gluten", "Gluten"),
                (item.AllergenCrustaceans, "Crustaceans", "Crustáceos"),
                (item.AllergenEggs, "Eggs", "Huevos"),
                (item.AllergenFish, "Fish", "Pescado"),
                (item.Vegan, "vegan", "Vegano"),
                (item.Spicy, "Spicy", "Picante"),
                (item.GlutenFree, "GlutenFree", "Sin gluten"),
                (item.NoFructose, "NoFructose", "Sin fructosa"),
                (item.NoLactose, "NoLactose", "Sin lactosa"),
                (item.HalalFood, "Halal", "Comida Halal"),
                (item.KosherFood, "Kosher", "Comida Kosher"));
        }

        /// <summary>
        /// Same list and order as the item overload, read from the topping's own flags, so toppings
        /// and items show matching tags.
        /// </summary>
        private static IEnumerable<(string Css, string Label)> DietTags(ToppingRepresentation topping)
        {
            return ActiveTags(
                (topping.AllergenCelery, "Celery", "Apio"),
                (topping.AllergenMustard, "Mustard", "Mostaza"),
                (topping.AllergenSesame, "Sesame", "Sésamo"),
                (topping.AllergenSulphites, "Sulphites", "Dióxido de azufre y sulfitos"),
                (topping.AllergenLupins, "Lupins", "Altramuces"),
                (topping.AllergenMollusks, "Mollusks", "Moluscos"),
                (topping.AllergenNuts, "Nuts", "Frutos de cáscara"),
                (topping.AllergenSoya, "Soya", "Soja"),
                (topping.AllergenMilk, "Milk", "Leche"),
                (topping.AllergenPeanuts, "Peanuts", "Cacahuetes"),
                (topping.AllergenGluten, "Gluten", "Gluten"),
                (topping.AllergenCrustaceans, "Crustaceans", "Crustáceos"),
                (topping.AllergenEggs, "Eggs", "Huevos"),
                (topping.AllergenFish, "Fish", "Pescado"),
                (topping.Vegan, "vegan", "Vegano"),
                (topping.Spicy, "Spicy", "Picante"),
                (topping.GlutenFree, "GlutenFree", "Sin gluten"),
                (topping.NoFructose, "NoFructose", "Sin fructosa"),
                (topping.NoLactose, "NoLactose", "Sin lactosa"),
                (topping.HalalFood, "Halal", "Comida Halal"),
                (topping.KosherFood, "Kosher", "Comida Kosher"));
        }

    }
}
