/*
 * Empty component: its render tree adds nothing, so rendering it produces no output.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace PeltaLin.Client;

public class _Imports : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
    }
}
