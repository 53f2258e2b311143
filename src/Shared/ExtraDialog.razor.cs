/*
 * Renders a menu item's detail dialog by building the Blazor render tree by hand. It shows the
 * picture, the name with badges, the price, the description, allergen and diet tags, the topping
 * groups, a quantity selector and add/back buttons. BuildRenderTree draws nothing unless
 * ShowExtraDialog is true, and it passes each topping group to AddToppingGroup, which picks radio,
 * counter or checkbox markup for each topping. Click handlers change the `selected` counts on the
 * toppingManager's ToppingRepresentation objects and then call UpdateState on the group, so the
 * re-render that follows a Blazor event shows the new counts and classes. Quantity lives in the
 * injected OrderState, and closing runs through CloseExtraDialog.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using PeltaLin.Shared;
using PeltaLin.Shared.Responses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PeltaLin.Client.Shared
{
    public class ExtraDialog : ComponentBase
    {
        /// <summary>
        /// Pairs of a CSS suffix and a Spanish label, matched by index with the 21-element arrays
        /// from both TagFlags overloads. A new tag must go at the same position in all three
        /// places, or AddTags pairs flags with the wrong label or reads past a shorter flag array.
        /// </summary>
        private static readonly (string Css, string Label)[] TagLabels =
        {
            ("Celery", "Apio"),
            ("Mustard", "Mostaza"),
            ("Sesame", "Sésamo"),
            ("Sulphites", "Dióxido de azufre y sulfitos"),
            ("Lupins", "Altramuces"),
            ("Mollusks", "Moluscos"),
            ("Nuts", "Frutos de cáscara"),
            ("Soya", "Soja"),
            ("Milk", "Leche"),
            ("Peanuts", "Cacahuetes"),
            ("Gluten", "Gluten"),
            ("Crustaceans", "Crustáceos"),
            ("Eggs", "Huevos"),
            ("Fish", "Pescado"),
            ("vegan", "Vegano"),
            ("Spicy", "Picante"),
            ("GlutenFree", "Sin gluten"),
            ("NoFructose", "Sin fructosa"),
            ("NoLactose", "Sin lactosa"),
            ("Halal", "Comida Halal"),
            ("Kosher", "Comida Kosher")
        };

        /// <summary>
        /// Animated check icon emitted as raw markup next to a required topping group once enough
        /// toppings are picked.
        /// </summary>
        private const string CheckmarkSvg =
            "<svg class=\"checkmark\" xmlns=\"http://www.w3.org/2000/svg\" viewBox=\"0 0 52 52\">" +
            "<circle class=\"checkmark__circle\" cx=\"26\" cy=\"26\" r=\"25\" fill=\"none\"></circle>" +
            "<path class=\"checkmark__check\" fill=\"none\" d=\"M14.1 27.2l7.1 7.2 16.7-16.8\"></path></svg>";

        /// <summary>
        /// Gates the whole render. CloseExtraDialog also sets it to false on this instance before
        /// notifying the parent.
        /// </summary>
        [Parameter]
        public bool ShowExtraDialog { get; set; }

        [Parameter]
        public ItemResponse? selectedItem { get; set; }

        /// <summary>
        /// Dereferenced without a null check whenever the dialog is shown, both for its groups and
        /// for the topping total on the add button.
        /// </summary>
        [Parameter]
        public ToppingManager? toppingManager { get; set; }

        [Parameter]
        public EventCallback AddToOrder { get; set; }

        /// <summary>
        /// When false, an error banner asking to fill every required group is drawn above the
        /// topping groups.
        /// </summary>
        [Parameter]
        public bool ToppingManagerValid { get; set; }

        /// <summary>
        /// Hides the item price and the topping prices, and turns the add-button total into a bare
        /// "(quantity)".
        /// </summary>
        [Parameter]
        public bool HidePrices { get; set; }

        /// <summary>
        /// Chooses which of the item's prices GetPriceByDeliveryMethods returns, both for the
        /// header and for the add-button total.
        /// </summary>
        [Parameter]
        public DeliveryMethods deliveryMethodSelected { get; set; }

        [Parameter]
        public EventCallback CloseDialog { get; set; }

        /// <summary>
        /// Holds SelectedQuantity, which the minus/plus buttons, the number input and the
        /// add-button total all read or write.
        /// </summary>
        [Inject]
        private OrderState OrderState { get; set; }

        [Inject]
        private IJSRuntime JS { get; set; }

        /// <summary>
        /// Rendered as a plain list sorted by OrderLineToppingOrder. Nothing in this class adds to
        /// it.
        /// </summary>
        public List<OrderLineToppingView> selectedOrderLineTopping = new List<OrderLineToppingView>();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!ShowExtraDialog)
            {
                return;
            }

            // selectedItem must be non-null whenever the dialog is shown. An empty ImageBigUrl
            // switches the modal to the "no-picture" class and skips the image div.
            bool hasPicture = !string.IsNullOrEmpty(selectedItem.ImageBigUrl);

            // Sequence numbers are fixed per call site so Blazor's diff can match nodes between
            // renders. Each literal here is unique within this method, and helper methods start
            // again from 0 inside their own regions.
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
                // The URL is concatenated straight into an inline style as a CSS background.
                builder.AddAttribute(10, "style", "background-image:url('" + selectedItem.ImageBigUrl + "');");
                builder.CloseElement();
            }

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "close-button");
            builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseExtraDialog));
            builder.CloseElement();

            builder.OpenElement(14, "h2");
            builder.AddAttribute(15, "class", "mb");
            // Badges are raw markup placed before the name text inside the same heading.
            if (selectedItem.NewItem)
            {
                builder.AddMarkupContent(16, "<span class=\"name-tag new-item\">¡NUEVO!</span>");
            }
            if (selectedItem.TopSale)
            {
                builder.AddMarkupContent(17, "<span class=\"name-tag top-sale\">TOP</span>");
            }
            builder.AddContent(18, selectedItem.Name);
            builder.CloseElement();

            if (!HidePrices)
            {
                builder.OpenElement(19, "h2");
                builder.AddAttribute(20, "class", "price mb");
                builder.AddContent(21, selectedItem.GetPriceByDeliveryMethods(deliveryMethodSelected).ToStringWithCurrency());
                builder.CloseElement();
            }

            builder.OpenElement(22, "p");
            builder.AddAttribute(23, "class", "mb");
            // The cast to MarkupString makes the description's HTML render as markup instead of
            // escaped text.
            builder.AddContent(24, (MarkupString)selectedItem.Description);
            builder.CloseElement();

            AddTags(builder, 25, TagFlags(selectedItem));

            if (!ToppingManagerValid)
            {
                builder.AddMarkupContent(26, "<div class=\"topping-box-error\"><i class=\"fa fa-times-circle\"></i> Elige una opción para todos los obligatorios.</div>");
            }

            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "side-to-side mb");
            // LINQ OrderBy is stable and the second call sets the primary key, so groups sort by
            // Order with Name as the tie-breaker. For example, (Order 1 "B"), (1 "A"), (0 "C")
            // come out as C, A, B.
            var groups = toppingManager.ToppingGroupRepresentations
                .OrderBy(o => o.ToppingGroupResponse.Name)
                .OrderBy(o => o.ToppingGroupResponse.Order);
            foreach (var toppingGroupRepresentation in groups)
            {
                // Groups whose toppings are all disabled are left out entirely. Each group gets
                // its own region so the sequence numbers in AddToppingGroup restart at 0 without
                // clashing.
                if (toppingGroupRepresentation != null && toppingGroupRepresentation.ToppingGroupResponse.ToppingResponse.Any(a => !a.IsDisable))
                {
                    builder.OpenRegion(29);
                    AddToppingGroup(builder, toppingGroupRepresentation);
                    builder.CloseRegion();
                }
            }
            builder.CloseElement();

            builder.OpenElement(30, "ul");
            foreach (var line in selectedOrderLineTopping.OrderBy(o => o.OrderLineToppingOrder))
            {
                builder.OpenElement(31, "li");
                builder.AddContent(32, line.Name);
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "amount-selector mt");

            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "minus");
            builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SubtractSelectedQuantity));
            builder.CloseElement();

            builder.OpenElement(38, "input");
            builder.AddAttribute(39, "type", "number");
            builder.AddAttribute(40, "value", this.OrderState.SelectedQuantity);
            builder.AddAttribute(41, "min", "1");
            // CreateBinder parses the input's text into an int and writes it to OrderState. This
            // path does not go through the floor of 1 that SubtractSelectedQuantity keeps. The min
            // attribute is only a browser hint.
            builder.AddAttribute(56, "onchange", EventCallback.Factory.CreateBinder(this, value => this.OrderState.SelectedQuantity = value, this.OrderState.SelectedQuantity));
            // Marks "value" as the attribute this onchange updates, which gives the input the
            // two-way behaviour of @bind.
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();

            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "plus");
            builder.AddAttribute(44, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddSelectedQuantity));
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "modal-footer");

            builder.OpenElement(47, "button");
            builder.AddAttribute(48, "class", "add-to-cart");
            builder.AddAttribute(49, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddToOrder));
            builder.AddContent(50, "Añadir ");
            // Example: quantity 2, item price 5.00 and topping total 1.50 gives 2 × (1.50 + 5.00)
            // = 13.00. With HidePrices it shows "(2)".
            builder.AddContent(51, HidePrices
                ? "(" + this.OrderState.SelectedQuantity.ToString() + ")"
                : (this.OrderState.SelectedQuantity * (toppingManager.GetToppingPrice() + selectedItem.GetPriceByDeliveryMethods(deliveryMethodSelected))).ToStringWithCurrency());
            builder.CloseElement();

            builder.OpenElement(52, "button");
            builder.AddAttribute(53, "class", "cancel-add-to-cart");
            builder.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseExtraDialog));
            builder.AddContent(55, "Atrás");
            builder.CloseElement();

            builder.CloseElement();

            // Closes the modal div and then the outer wrapper.
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Draws one group: a header with the name, requirement text, checkmark and chevron, then a
        /// collapsible body of toppings. A click anywhere in the header container flips
        /// IsCollapsed, which the next render turns into a zero max-height.
        /// </summary>
        private void AddToppingGroup(RenderTreeBuilder builder, ToppingGroupRepresentation group)
        {
            var response = group.ToppingGroupResponse;
            string errorClass = group.InError ? "in-error" : "";
            int selectedCount = SelectedCount(group);
            // A fresh GUID on each render keeps each group's radio inputs in their own named set,
            // so picking in one group does not clear another.
            string radioName = "radio " + Guid.NewGuid().ToString();

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "topping-group-container");
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { group.IsCollapsed = !group.IsCollapsed; }));

            builder.OpenElement(3, "div");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "topping-name-container " + errorClass);
            builder.OpenElement(6, "p");
            builder.AddContent(7, (MarkupString)response.Name);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "topping-group-requirements");

            if (response.MinSelected > 0)
            {
                builder.OpenElement(10, "div");
                // "topping-completed" turns on once the summed selection count reaches
                // MinSelected. Counter toppings count by quantity, not once each.
                builder.AddAttribute(11, "class", "topping-name-container-required " + (selectedCount >= response.MinSelected ? "topping-completed" : ""));
                builder.AddContent(12, "Obligatorio");
                builder.CloseElement();

                builder.OpenElement(13, "span");
                // Example: Min 2 and Max 2 shows "Selecciona 2". Min 1 and Max 3 shows "Selecciona
                // de 1 a 3".
                if (response.MinSelected == response.MaxSelected)
                {
                    builder.AddContent(14, "Selecciona ");
                    builder.AddContent(15, response.MaxSelected);
                }
                else
                {
                    builder.AddContent(16, "Selecciona de ");
                    builder.AddContent(17, response.MinSelected);
                    builder.AddContent(18, " a ");
                    builder.AddContent(19, response.MaxSelected);
                }
                builder.CloseElement();
            }

            // Shows "Máximo N" only for optional groups whose MaxSelected is below the most picks
            // possible. That limit counts every topping in the response, disabled ones included,
            // times MaxMultipleTopping. Example: 4 toppings with MaxMultipleTopping 1 and
            // MaxSelected 2 shows "Máximo 2". With MaxSelected 4 nothing is shown.
            if (response.MinSelected == 0 && response.MaxSelected < response.ToppingResponse.Count() * response.MaxMultipleTopping)
            {
                builder.OpenElement(20, "span");
                builder.AddContent(21, "Máximo ");
                builder.AddContent(22, response.MaxSelected);
                builder.CloseElement();
            }

            if (response.MinSelected > 0 && selectedCount >= response.MinSelected)
            {
                builder.AddMarkupContent(23, CheckmarkSvg);
            }

            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(24, "i");
            builder.AddAttribute(25, "class", (group.IsCollapsed ? "fas fa-chevron-down " : "fas fa-chevron-up ") + errorClass);
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(26, "div");
            // Collapsed sets max-height to 0. Expanded leaves the value empty, so no height limit
            // applies.
            builder.AddAttribute(27, "style", "overflow: hidden; max-height: " + (group.IsCollapsed ? "0" : ""));
            // Uses the group's representations (which carry `selected`) rather than the response,
            // drops disabled ones, and sorts by Order then Name with the same stable-sort pattern
            // as the groups.
            var toppings = group.Toppings
                .Where(w => !w.IsDisable)
                .OrderBy(o => o.Name)
                .OrderBy(o => o.Order);
            foreach (var topping in toppings)
            {
                builder.OpenRegion(28);
                // Control choice: a required group with a single pick gets radios, even if
                // MaxMultipleTopping is above 1. Otherwise MaxMultipleTopping above 1 gets
                // counters, and the rest get checkboxes. Example: Min 0, Max 1, MaxMultipleTopping
                // 1 gives a checkbox.
                if (response.MinSelected > 0 && response.MaxSelected == 1)
                {
                    AddRadioTopping(builder, topping, group, radioName);
                }
                else if (response.MaxMultipleTopping > 1)
                {
                    AddCounterTopping(builder, topping, group);
                }
                else
                {
                    AddCheckTopping(builder, topping, group);
                }
                builder.CloseRegion();
            }
            builder.CloseElement();
        }

        /// <summary>
        /// The label wraps both the name and the input, so clicking the name also fires the radio's
        /// onchange. That handler clears the group and selects this topping.
        /// </summary>
        private void AddRadioTopping(RenderTreeBuilder builder, ToppingRepresentation topping, ToppingGroupRepresentation group, string radioName)
        {
            builder.OpenElement(0, "label");
            builder.AddAttribute(1, "class", "topping-radio-container");
            builder.AddContent(2, topping.Name);

            builder.OpenElement(3, "input");
            builder.AddAttribute(4, "type", "radio");
            builder.AddAttribute(5, "name", radioName);
            builder.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => ClickToppingOneSelectedRequired(topping, group)));
            builder.CloseElement();

            builder.AddMarkupContent(7, "<span class=\"topping-radio\"></span>");
            // Sequence 8 opens a region inside AddToppingDetails, so its own numbering starts
            // again at 0.
            AddToppingDetails(builder, 8, topping);
            builder.CloseElement();
        }

        /// <summary>
        /// The minus button and the quantity appear only once the topping has at least one pick.
        /// Plus is always wired up. The "disable-full" class only styles it, and
        /// PlusToppingQuantity does the actual limiting.
        /// </summary>
        private void AddCounterTopping(RenderTreeBuilder builder, ToppingRepresentation topping, ToppingGroupRepresentation group)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", CheckContainerClass(topping));

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "topping-counter");
            if (topping.selected > 0)
            {
                builder.OpenElement(4, "span");
                builder.AddAttribute(5, "class", "topping-minus");
                builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MinusToppingQuantity(topping, group)));
                builder.CloseElement();

                builder.OpenElement(7, "span");
                builder.AddAttribute(8, "class", "topping-quantity");
                builder.AddContent(9, topping.selected);
                builder.CloseElement();
            }
            builder.OpenElement(10, "span");
            builder.AddAttribute(11, "class", "topping-plus " + (topping.IsMaxToppingReached ? "disable-full" : ""));
            builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => PlusToppingQuantity(topping, group)));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "style", "flex-grow:1;");
            // Clicking the name area toggles like a checkbox. If the topping has any count, for
            // example 3, it goes straight to 0.
            builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ClickToppingOneSelectedNotRequired(topping, group)));
            builder.AddContent(16, topping.Name);
            AddToppingDetails(builder, 17, topping);
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// The whole row is the click target. The checkmark span is only styled through the classes
        /// from CheckContainerClass.
        /// </summary>
        private void AddCheckTopping(RenderTreeBuilder builder, ToppingRepresentation topping, ToppingGroupRepresentation group)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", CheckContainerClass(topping));
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ClickToppingOneSelectedNotRequired(topping, group)));
            builder.AddMarkupContent(3, "<span class=\"topping-checkmark\"></span>");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "style", "flex-grow:1;");
            builder.AddContent(6, topping.Name);
            AddToppingDetails(builder, 7, topping);
            builder.CloseElement();

            builder.CloseElement();
        }

        private void AddToppingDetails(RenderTreeBuilder builder, int sequence, ToppingRepresentation topping)
        {
            builder.OpenRegion(sequence);

            // Prices are shown only when positive, as "+" followed by the raw decimal, without the
            // currency formatting used for the item.
            if (!HidePrices && topping.Price > decimal.Zero)
            {
                builder.OpenElement(0, "span");
                builder.AddAttribute(1, "class", "topping-price-container");
                builder.AddContent(2, "+");
                builder.AddContent(3, topping.Price);
                builder.CloseElement();
            }

            bool[] flags = TagFlags(topping);
            bool hasDescription = HasDescription(topping.Description);
            bool hasTags = flags.Any(f => f);
            // The description paragraph appears only if there is real description text or at least
            // one tag. The <hr> separator appears only when both are present.
            if (hasDescription || hasTags)
            {
                builder.OpenElement(4, "p");
                builder.AddAttribute(5, "class", "topping-description");
                if (hasDescription)
                {
                    builder.AddContent(6, (MarkupString)topping.Description);
                    if (hasTags)
                    {
                        builder.AddMarkupContent(7, "<hr>");
                    }
                }
                AddTags(builder, 8, flags);
                builder.CloseElement();
            }

            builder.CloseRegion();
        }

        /// <summary>
        /// Walks TagLabels by index and emits one tag div for each true flag, with the class suffix
        /// and label taken from the same entry.
        /// </summary>
        private static void AddTags(RenderTreeBuilder builder, int sequence, bool[] flags)
        {
            builder.OpenRegion(sequence);
            for (int index = 0; index < TagLabels.Length; index++)
            {
                if (flags[index])
                {
                    builder.OpenElement(0, "div");
                    builder.AddAttribute(1, "class", "tag tag-text tag-" + TagLabels[index].Css);
                    builder.AddContent(2, TagLabels[index].Label);
                    builder.CloseElement();
                }
            }
            builder.CloseRegion();
        }

        /// <summary>
        /// Element order must match TagLabels. For example, index 14 is Vegan and pairs with
        /// ("vegan", "Vegano").
        /// </summary>
        private static bool[] TagFlags(ItemResponse item) => new[]
        {
            item.AllergenCelery, item.AllergenMustard, item.AllergenSesame, item.AllergenSulphites,
            item.AllergenLupins, item.AllergenMollusks, item.AllergenNuts, item.AllergenSoya,
            item.AllergenMilk, item.AllergenPeanuts, item.AllergenGluten, item.AllergenCrustaceans,
            item.AllergenEggs, item.AllergenFish, item.Vegan, item.Spicy, item.GlutenFree,
            item.NoFructose, item.NoLactose, item.HalalFood, item.KosherFood
        };

        private static bool[] TagFlags(ToppingRepresentation topping) => new[]
        {
            topping.AllergenCelery, topping.AllergenMustard, topping.AllergenSesame, topping.AllergenSulphites,
            topping.AllergenLupins, topping.AllergenMollusks, topping.AllergenNuts, topping.AllergenSoya,
            topping.AllergenMilk, topping.AllergenPeanuts, topping.AllergenGluten, topping.AllergenCrustaceans,
            topping.AllergenEggs, topping.AllergenFish, topping.Vegan, topping.Spicy, topping.GlutenFree,
            topping.NoFructose, topping.NoLactose, topping.HalalFood, topping.KosherFood
        };

        /// <summary>
        /// Treats null, "", a single space and an empty editor paragraph
        /// "&lt;p&gt;&lt;br&gt;&lt;/p&gt;" as no description.
        /// </summary>
        private static bool HasDescription(string description) =>
            description != null && description != "" && description != " " && description != "<p><br></p>";

        /// <summary>
        /// Missing flags leave extra spaces in the class string, which CSS class matching ignores.
        /// </summary>
        private static string CheckContainerClass(ToppingRepresentation topping) =>
            "topping-check-container " + (topping.IsDisableFull ? "disable-full" : "") + " " + (topping.selected > 0 ? "topping-selected" : "");

        /// <summary>
        /// Adds up quantities, not toppings. Two of one topping and one of another count as 3.
        /// </summary>
        private static int SelectedCount(ToppingGroupRepresentation group) =>
            group.Toppings.Where(w => w.selected > 0).Sum(s => s.selected);

        /// <summary>
        /// The flag is cleared first so this instance renders nothing, then the JS "hideModal"
        /// function runs, and only then is the parent told through CloseDialog.
        /// </summary>
        private async Task CloseExtraDialog()
        {
            this.ShowExtraDialog = false;
            await JS.InvokeVoidAsync("hideModal");
            await CloseDialog.InvokeAsync();
        }

        /// <summary>
        /// Keeps the quantity at 1 or above. At 1 a click does nothing.
        /// </summary>
        private void SubtractSelectedQuantity()
        {
            if (this.OrderState.SelectedQuantity > 1)
            {
                this.OrderState.SelectedQuantity = this.OrderState.SelectedQuantity - 1;                
            }
        }

        /// <summary>
        /// No upper limit is applied here.
        /// </summary>
        private void AddSelectedQuantity()
        {
            this.OrderState.SelectedQuantity = this.OrderState.SelectedQuantity + 1;

        }

        /// <summary>
        /// Single-choice behaviour: every topping in the group is reset to 0, then the matching one
        /// by ToppingId is set to 1. Name and Price are copied from the clicked representation. The
        /// ToppingId must exist in the group, or FirstOrDefault returns null and the increment
        /// throws. UpdateState then recomputes the group's flags.
        /// </summary>
        private void ClickToppingOneSelectedRequired(ToppingRepresentation toppingRepresentation, ToppingGroupRepresentation toppingGroupRepresentation)
        {
            toppingGroupRepresentation.Toppings.ToList().ForEach(a => a.selected = 0);
            var topping = toppingGroupRepresentation.Toppings.Where(w => w.ToppingId == toppingRepresentation.ToppingId).FirstOrDefault();
            topping.selected++;
            topping.Name = toppingRepresentation.Name;
            topping.Price = toppingRepresentation.Price;
            toppingGroupRepresentation.UpdateState();
        }

        private void ClickToppingOneSelectedNotRequired(ToppingRepresentation toppingRepresentation, ToppingGroupRepresentation toppingGroupRepresentation)
        {
            // Runs when the group is not full, or when the click is on an already-selected
            // topping, so deselecting always works. Example: a full group ignores a click on an
            // unselected topping but clears a selected one.
            if (!toppingGroupRepresentation.IsFull || toppingRepresentation.selected > 0)
            {
                var topping = toppingGroupRepresentation.Toppings.Where(w => w.ToppingId == toppingRepresentation.ToppingId).FirstOrDefault();
                if (topping.selected > 0)
                {
                    topping.selected = 0;
                }
                else
                {
                    topping.selected++;
                }
                toppingGroupRepresentation.UpdateState();
            }
        }

        /// <summary>
        /// A full group ignores the click. Otherwise the topping grows by one only while it is
        /// below MaxMultipleTopping. For example, with a cap of 3 a topping at 3 stays at 3.
        /// UpdateState runs in both cases.
        /// </summary>
        private void PlusToppingQuantity(ToppingRepresentation toppingRepresentation, ToppingGroupRepresentation toppingGroupRepresentation)
        {
            if (!toppingGroupRepresentation.IsFull)
            {
                var topping = toppingGroupRepresentation.Toppings.Where(w => w.ToppingId == toppingRepresentation.ToppingId).FirstOrDefault();

                if (topping.selected < (toppingGroupRepresentation.ToppingGroupResponse.MaxMultipleTopping))
                {
                    topping.selected++;
                }
                toppingGroupRepresentation.UpdateState();
            }
        }

        /// <summary>
        /// Both branches take one away, so a count above 0 drops by one and 0 stays 0. Going from 1
        /// to 0 removes the minus button and the quantity from the counter on the next render.
        /// </summary>
        private void MinusToppingQuantity(ToppingRepresentation toppingRepresentation, ToppingGroupRepresentation toppingGroupRepresentation)
        {
            var topping = toppingGroupRepresentation.Toppings.Where(w => w.ToppingId == toppingRepresentation.ToppingId).FirstOrDefault();
            if (topping.selected > 1)
            {
                topping.selected--;
            }
            else if (topping.selected == 1)
            {
                topping.selected--;
            }

            toppingGroupRepresentation.UpdateState();
        }
    }
}
