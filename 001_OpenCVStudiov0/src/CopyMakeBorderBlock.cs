using OpenCvSharp;
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed class CopyMakeBorderBlockProperties
{
    [Category("Размер")]
    [DisplayName("Сверху")]
    public int Top { get; set; } = 25;

    [Category("Размер")]
    [DisplayName("Снизу")]
    public int Bottom { get; set; } = 25;

    [Category("Размер")]
    [DisplayName("Слева")]
    public int Left { get; set; } = 25;

    [Category("Размер")]
    [DisplayName("Справа")]
    public int Right { get; set; } = 25;

    [Category("Заполнение")]
    [DisplayName("Тип рамки")]
    public BorderTypeMode BorderType { get; set; } = BorderTypeMode.Constant;

    [Category("Заполнение")]
    [DisplayName("Значение")]
    public int Value { get; set; } = 0;

    [Category("Блок")]
    [ReadOnly(true)]
    public string Name { get; init; } = "";
}

/// <summary>
/// Pads the image by the given number of pixels on each side. A 100×80 image with 25 on every side
/// becomes 150×130.
/// </summary>
public sealed class CopyMakeBorderExecutor
    : IImageBlockExecutor
{
    public string BlockType =>
        CopyMakeBorderBlock.BlockType;

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        if (input.Empty())
        {
            throw new InvalidOperationException(
                "На вход блока 'Добавить рамку' пришло пустое изображение.");
        }

        int top = GetInt(block, "Top", 25);
        int bottom = GetInt(block, "Bottom", 25);
        int left = GetInt(block, "Left", 25);
        int right = GetInt(block, "Right", 25);

        // Negative sizes are rejected before OpenCV is called.
        if (top < 0 || bottom < 0 || left < 0 || right < 0)
        {
            throw new InvalidOperationException(
                "Размеры рамки не могут быть отрицательными.");
        }

        // The text is parsed directly as an OpenCV BorderTypes name. It must match a member of
        // that enum, or Constant is used.
        BorderTypes borderType =
            GetEnum(block, "BorderType", BorderTypes.Constant);

        Scalar value;

        // Only single-channel images use the configured fill value. Multi-channel images are
        // always padded with zeros.
        if (input.Channels() == 1)
        {
            value = new Scalar(
                GetInt(block, "Value", 0));
        }
        else
        {
            value = new Scalar(0, 0, 0);
        }

        Mat output = new();

        Cv2.CopyMakeBorder(
            input,
            output,
            top,
            bottom,
            left,
            right,
            borderType,
            value);

        return output;
    }

    /// <summary>
    /// Uses an int parse in the current culture. A missing key or text that can't be parsed returns
    /// the default.
    /// </summary>
    private static int GetInt(
        ProjectBlock block,
        string key,
        int defaultValue)
    {
        if (block.Parameters.TryGetValue(key, out string? value) &&
            int.TryParse(value, out int result))
        {
            return result;
        }

        return defaultValue;
    }

    private static T GetEnum<T>(
        ProjectBlock block,
        string key,
        T defaultValue)
        where T : struct
    {
        if (block.Parameters.TryGetValue(key, out string? value) &&
            Enum.TryParse(value, out T result))
        {
            return result;
        }

        return defaultValue;
    }
}
