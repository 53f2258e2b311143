/*
 * Draws a full-screen loading animation in a Blazor component by writing two fixed HTML fragments,
 * a style block and a set of tiles, straight into the render tree. The tiles' CSS classes in the
 * markup must match the class names in the style block. The component holds no state and has no
 * parameters, so every render emits the same output.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace PeltaLin.Client.Shared
{
    /// <summary>
    /// It has no parameters, state or event handlers, so the tree Blazor builds never changes after
    /// the first render.
    /// </summary>
    public class LoadingPage : ComponentBase
    {
        /// <summary>
        /// The style block sits in the page as ordinary markup, so its class names and keyframe
        /// names apply to the whole document, not just to this component. All four tiles share one
        /// 1.5s cycle. Each tile's final position is the next tile's starting position: tile 1
        /// moves from (0,0) to (96,0), tile 2 from (96,0) to (144,27), tile 3 from (144,27) to
        /// (48,27), and tile 4 from (48,27) back to (0,0). When the cycle restarts, the set of
        /// occupied spots is the same, so the loop shows no jump.
        /// </summary>
        private const string Styles = """
            <style>
                .loading-container {
                    display: flex;
                    flex-direction: column;
                    align-items: center;
                    justify-content: center;
                    height: 100vh;
                    padding-top: 50px;
                }
                /* STYLE DE LA CARGA */
                .tetrominos {
                    height: 100px;
                    transform: translate(-112px, -96px);
                }

                .tetromino {
                    width: 96px;
                    height: 112px;
                    position: absolute;
                    transition: all ease 0.3s;
                    background: url('data:image/svg+xml;utf-8,%3Csvg xmlns="http://www.w3.org/2000/svg" viewBox="0 0 612 684"%3E%3Cpath fill="%23010101" d="M305.7 0L0 170.9v342.3L305.7 684 612 513.2V170.9L305.7 0z"/%3E%3Cpath fill="%23fff" d="M305.7 80.1l-233.6 131 233.6 131 234.2-131-234.2-131"/%3E%3C/svg%3E') no-repeat top center;
                }

                .box1 {
                    animation: tetromino1 1.5s ease-out infinite;
                }

                .box2 {
                    animation: tetromino2 1.5s ease-out infinite;
                }

                .box3 {
                    animation: tetromino3 1.5s ease-out infinite;
                    z-index: 2;
                }

                .box4 {
                    animation: tetromino4 1.5s ease-out infinite;
                }

                @keyframes tetromino1 {
                    /* compose logo */
                    /* 1 on 3 */
                    /* L-shape */
                    0%, 40% {
                        transform: translate(0, 0);
                    }

                    50% {
                        /* pre-box */
                        transform: translate(48px, -27px);
                    }

                    60%, 100% {
                        /* box */
                        /* compose logo */
                        transform: translate(96px, 0);
                    }
                }

                @keyframes tetromino2 {
                    /* compose logo */
                    /* 1 on 3 */
                    0%, 20% {
                        transform: translate(96px, 0px);
                    }

                    40%, 100% {
                        /* L-shape */
                        /* box */
                        /* compose logo */
                        transform: translate(144px, 27px);
                    }
                }

                @keyframes tetromino3 {
                    /* compose logo */
                    0% {
                        transform: translate(144px, 27px);
                    }

                    20%, 60% {
                        /* 1 on 3 */
                        /* L-shape */
                        /* box */
                        transform: translate(96px, 54px);
                    }

                    90%, 100% {
                        /* compose logo */
                        transform: translate(48px, 27px);
                    }
                }

                @keyframes tetromino4 {
                    /* compose logo */
                    /* 1 on 3 */
                    /* L-shape */
                    /* box */
                    0%, 60% {
                        transform: translate(48px, 27px);
                    }

                    90%, 100% {
                        /* compose logo */
                        transform: translate(0, 0);
                    }
                }
            </style>

            
            """;

        /// <summary>
        /// Each tile is absolutely positioned and moved only by its own keyframes. The outer
        /// wrapper's negative translate pulls the group back, so the tiles' positive offsets land
        /// around the centre of the container.
        /// </summary>
        private const string Markup = """
            <div class="loading-container"><div class='tetrominos'><div class='tetromino box1'></div>
                    <div class='tetromino box2'></div>
                    <div class='tetromino box3'></div>
                    <div class='tetromino box4'></div></div></div>
            """;

        /// <summary>
        /// The raw string constants are added as markup, not built element by element, so Blazor
        /// treats each one as a single opaque fragment.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers 0 and 1 are fixed literals, which lets Blazor's diff match each
            // fragment across renders and leave the DOM untouched.
            builder.AddMarkupContent(0, Styles);
            // This is added after the styles so the style rules come before the tiles in document
            // order.
            builder.AddMarkupContent(1, Markup);
        }
    }
}
