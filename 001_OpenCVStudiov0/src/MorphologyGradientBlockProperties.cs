/*
 * Operation returns fixed Russian text describing the dilated-minus-eroded image difference.
 */
namespace OpenCVStudio_v0
{
    public sealed partial class MorphologyGradientBlockProperties
    {
        public string Operation
            => "Вычисляется разность " +
               "расширенного и сужённого " +
               "изображения.";
    }
}
