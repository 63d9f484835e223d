/*
 * Operation returns fixed Russian text saying dilation runs first, then erosion, in fixed order.
 */
namespace OpenCVStudio_v0
{
    public sealed partial class MorphologyCloseBlockProperties
    {
        public string Operation
            => "Сначала применяется MORPH_DILATE, " +
               "потом MORPH_ERODE. Порядок " +
               "выполнения фиксирован.";
    }
}
