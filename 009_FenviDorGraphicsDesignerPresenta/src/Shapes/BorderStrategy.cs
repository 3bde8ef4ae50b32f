/*
 * Two border strategies, Half and Inner, valued 0 and 1 by declaration order.
 */
using System;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public enum BorderStrategy
    {
        Half,

        Inner
    }
}
