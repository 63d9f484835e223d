using OpenCvSharp;
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed class CompareScalarBlockProperties
{
    [Category("Сравнение")]
    [DisplayName("Операция")]
    public CompareOperation Operation { get; set; } = CompareOperation.GreaterThan;

    [Category("Сравнение")]
    [DisplayName("Значение")]
    public double Value { get; set; } = 128;

    [Category("Блок")]
    [ReadOnly(true)]
    public string Name { get; init; } = "";
}

/// <summary>
/// Compares every pixel with a fixed value. Each compared element becomes 255 where the comparison
/// holds and 0 where it doesn't.
/// </summary>
public sealed class CompareScalarExecutor : IImageBlockExecutor
{
    public string BlockType =>
        CompareScalarBlock.BlockType;

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        CompareOperation operation =
            CompareOperation.GreaterThan;

        if (Enum.TryParse(
                block.Parameters.GetValueOrDefault(
                    "Operation",
                    CompareOperation.GreaterThan.ToString()),
                out CompareOperation parsedOperation))
        {
            operation = parsedOperation;
        }

        double value = 128;

        if (double.TryParse(
                block.Parameters.GetValueOrDefault("Value", "128").Replace(',', '.'),
                System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture,
                out double parsedValue))
        {
            value = parsedValue;
        }

        // An operation value that matches no case falls back to equality instead of failing.
        CmpTypes comparisonType = operation switch
        {
            CompareOperation.GreaterThan => CmpTypes.GT,
            CompareOperation.GreaterOrEqual => CmpTypes.GE,
            CompareOperation.Equal => CmpTypes.EQ,
            CompareOperation.NotEqual => CmpTypes.NE,
            CompareOperation.LessOrEqual => CmpTypes.LE,
            CompareOperation.LessThan => CmpTypes.LT,
            _ => CmpTypes.EQ
        };

        Mat output = new();

        // The value is repeated once per channel so every channel is compared with the same
        // number. For three channels and 128 this gives (128, 128, 128). Inputs with more than
        // four channels are rejected.
        Scalar scalarValue = input.Type().Channels switch
        {
            1 => new Scalar(value),

            2 => new Scalar(
                value,
                value),

            3 => new Scalar(
                value,
                value,
                value),

            4 => new Scalar(
                value,
                value,
                value,
                value),

            int channels =>
                throw new NotSupportedException(
                    $"Неподдерживаемое количество каналов: {channels}")
        };

        // For multi-channel input, each channel is compared on its own.
        Cv2.Compare(
            input,
            scalarValue,
            output,
            comparisonType);

        return output;
    }
}
