/*
 * Turns a single-channel 8-bit image into a colour image by passing each pixel's 0–255 value
 * through a chosen OpenCV palette. Execute reads the "ColorMap" parameter (Jet by default) and
 * rejects input of the wrong depth or channel count in ValidateInput. It then maps the project's
 * ColorMapMode to OpenCV's ColormapTypes and returns a new Mat owned by the caller. The result Mat
 * is disposed here only when Cv2.ApplyColorMap or the emptiness check throws.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed partial class ApplyColorMapExecutor : IImageBlockExecutor
{
    public string BlockType => "ApplyColorMap";

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(input, nameof(input));
        ArgumentNullException.ThrowIfNull(block, nameof(block));
        ArgumentNullException.ThrowIfNull(projectManager, nameof(projectManager));

        // Emptiness is checked first, so an empty image gets its own message instead of a depth or
        // channel error.
        if (input.Empty())
        {
            throw new ArgumentException(
                "В блок цветовой карты передано пустое изображение.",
                nameof(input));
        }

        // A stored value with no matching palette is not caught here. It passes ValidateInput and
        // throws later, in GetOpenCvColorMap.
        ColorMapMode colorMap = projectManager.GetBlockParameter(
            block.Id,
            "ColorMap",
            ColorMapMode.Jet);

        ValidateInput(input, block);

        ColormapTypes openCvColorMap = GetOpenCvColorMap(colorMap);

        Mat result = new Mat();

        try
        {
            Cv2.ApplyColorMap(
                input,
                result,
                openCvColorMap);

            if (result.Empty())
            {
                throw new InvalidOperationException(
                    $"Блок «{block.Name}» вернул пустое изображение.");
            }

            return result;
        }
        catch
        {
            result.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Depth is checked first, then channel count. A 16-bit grey image fails on depth; an 8-bit BGR
    /// image fails on channels, and its message suggests adding a channel-extraction or BGR-to-Gray
    /// block first.
    /// </summary>
    private static void ValidateInput(
        Mat input,
        ProjectBlock block)
    {
        // Depth looks only at bit depth, not channel count, which is why channels need the
        // separate check below.
        if (input.Depth() != MatType.CV_8U)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}» принимает только 8-битное изображение.\n\n" +
                $"Получен тип: {input.Type()}");
        }

        if (input.Channels() != 1)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}» принимает одноканальное изображение.\n\n" +
                $"Получено каналов: {input.Channels()}\n\n" +
                $"Перед цветовой картой добавьте блок «Извлечение канала» или преобразование BGR → Gray.");
        }
    }

    /// <summary>
    /// Maps the project's palette enum to OpenCV's one to one, by name. Any value without a case,
    /// such as an integer cast to ColorMapMode, throws ArgumentOutOfRangeException.
    /// </summary>
    private static ColormapTypes GetOpenCvColorMap(
        ColorMapMode colorMap)
    {
        return colorMap switch
        {
            ColorMapMode.Autumn =>
                ColormapTypes.Autumn,

            ColorMapMode.Bone =>
                ColormapTypes.Bone,

            ColorMapMode.Jet =>
                ColormapTypes.Jet,

            ColorMapMode.Winter =>
                ColormapTypes.Winter,

            ColorMapMode.Rainbow =>
                ColormapTypes.Rainbow,

            ColorMapMode.Ocean =>
                ColormapTypes.Ocean,

            ColorMapMode.Summer =>
                ColormapTypes.Summer,

            ColorMapMode.Spring =>
                ColormapTypes.Spring,

            ColorMapMode.Cool =>
                ColormapTypes.Cool,

            ColorMapMode.Hsv =>
                ColormapTypes.Hsv,

            ColorMapMode.Pink =>
                ColormapTypes.Pink,

            ColorMapMode.Hot =>
                ColormapTypes.Hot,

            ColorMapMode.Parula =>
                ColormapTypes.Parula,

            ColorMapMode.Magma =>
                ColormapTypes.Magma,

            ColorMapMode.Inferno =>
                ColormapTypes.Inferno,

            ColorMapMode.Plasma =>
                ColormapTypes.Plasma,

            ColorMapMode.Viridis =>
                ColormapTypes.Viridis,

            ColorMapMode.Cividis =>
                ColormapTypes.Cividis,

            ColorMapMode.Twilight =>
                ColormapTypes.Twilight,

            ColorMapMode.TwilightShifted =>
                ColormapTypes.TwilightShifted,

            ColorMapMode.Turbo =>
                ColormapTypes.Turbo,

            ColorMapMode.DeepGreen =>
                ColormapTypes.DeepGreen,

            _ => throw new ArgumentOutOfRangeException(
                nameof(colorMap),
                colorMap,
                "Неизвестная цветовая карта.")
        };
    }
}
