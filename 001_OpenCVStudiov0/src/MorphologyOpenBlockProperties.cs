/*
 * Operation returns fixed Russian text saying erosion runs first, then dilation, in fixed order.
 */
namespace OpenCVStudio_v0
{
    public sealed partial class MorphologyOpenBlockProperties
    {
        public string Operation
            => "Сначала применяется MORPH_ERODE, " +
               "потом MORPH_DILATE. Порядок " +
               "выполнения фиксирован.";
    }
}
