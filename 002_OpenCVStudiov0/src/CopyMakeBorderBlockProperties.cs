/*
 * Lets a property grid edit the four border widths, fill mode and fill value of a CopyMakeBorder
 * block. The constructor copies each stored parameter into a field once, using the same defaults
 * the executor reads: 10 pixels per side, constant fill and value 0. Getters then return the
 * fields. Each setter normalizes the input, updates the field and writes it back through Save.
 * Values loaded at construction are taken as stored, so only values set through the grid pass the
 * clamps.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed partial class CopyMakeBorderBlockProperties
{
    private readonly ProjectManager projectManager;

    private readonly ProjectBlock block;

    /// <summary>
    /// Per-side widths in pixels; after a set through the grid they are never negative.
    /// </summary>
    private int top;

    private int bottom;

    private int left;

    private int right;

    private BorderTypeMode borderType;

    private int value;

    public CopyMakeBorderBlockProperties(
        ProjectManager projectManager,
        ProjectBlock block)
    {
        this.projectManager =
            projectManager
            ?? throw new ArgumentNullException(
                nameof(projectManager));

        this.block =
            block
            ?? throw new ArgumentNullException(
                nameof(block));

        top =
            projectManager.GetBlockParameter(
                block.Id,
                "Top",
                10);

        bottom =
            projectManager.GetBlockParameter(
                block.Id,
                "Bottom",
                10);

        left =
            projectManager.GetBlockParameter(
                block.Id,
                "Left",
                10);

        right =
            projectManager.GetBlockParameter(
                block.Id,
                "Right",
                10);

        borderType =
            projectManager.GetBlockParameter(
                block.Id,
                "BorderType",
                BorderTypeMode.Constant);

        this.value =
            projectManager.GetBlockParameter(
                block.Id,
                "Value",
                0);
    }

    [Category("Размер")]
    [DisplayName("Сверху")]
    public int Top
    {
        get => top;

        set
        {
            // Negative input becomes 0, so -5 is saved as 0 while 12 is saved as 12.
            top =
                Math.Max(0, value);

            Save("Top", top);
        }
    }

    [Category("Размер")]
    [DisplayName("Снизу")]
    public int Bottom
    {
        get => bottom;

        set
        {
            bottom =
                Math.Max(0, value);

            Save(
                "Bottom",
                bottom);
        }
    }

    [Category("Размер")]
    [DisplayName("Слева")]
    public int Left
    {
        get => left;

        set
        {
            left =
                Math.Max(0, value);

            Save(
                "Left",
                left);
        }
    }

    [Category("Размер")]
    [DisplayName("Справа")]
    public int Right
    {
        get => right;

        set
        {
            right =
                Math.Max(0, value);

            Save(
                "Right",
                right);
        }
    }

    [Category("Заполнение")]
    [DisplayName("Тип рамки")]
    public BorderTypeMode BorderType
    {
        get => borderType;

        set
        {
            // Any enum value is accepted here; the executor maps values it does not list to
            // constant fill.
            borderType = value;

            Save(
                "BorderType",
                value);
        }
    }

    [Category("Заполнение")]
    [DisplayName("Значение")]
    public int Value
    {
        get => this.value;

        set
        {
            // Kept in 0..255, the 8-bit channel range: 300 becomes 255 and -4 becomes 0.
            this.value =
                Math.Clamp(
                    value,
                    0,
                    255);

            Save(
                "Value",
                this.value);
        }
    }

    /// <summary>
    /// Boxes the value and writes it under the given parameter name for this block's id, so every
    /// setter persists at once, even when the value has not changed.
    /// </summary>
    private void Save(
        string name,
        object value)
    {
        projectManager
            .SetBlockParameter(
                block.Id,
                name,
                value);
    }

    [Category("Блок")]
    [ReadOnly(true)]
    public string Name => block.Name;
}
