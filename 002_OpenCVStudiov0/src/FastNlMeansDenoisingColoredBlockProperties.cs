/*
 * Property-grid view of the colour non-local means parameters for one block: separate luminance
 * and colour strengths plus template and search window sizes. Each setter normalises its value,
 * updates the cached field and persists it through the shared Save helper. The keys match those
 * FastNlMeansDenoisingColoredExecutor reads.
 */
using System;
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed class FastNlMeansDenoisingColoredBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock block;

    private float h;
    private float hColor;
    private int templateWindowSize;
    private int searchWindowSize;

    public FastNlMeansDenoisingColoredBlockProperties(
        ProjectManager projectManager,
        ProjectBlock block)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.block = block
            ?? throw new ArgumentNullException(nameof(block));

        // Both strengths default to 10, the same defaults the executor passes.
        h = projectManager.GetBlockParameter(block.Id, "H", 10f);

        hColor = projectManager.GetBlockParameter(
            block.Id,
            "HColor",
            10f);

        templateWindowSize = projectManager.GetBlockParameter(
            block.Id,
            "TemplateWindowSize",
            7);

        searchWindowSize = projectManager.GetBlockParameter(
            block.Id,
            "SearchWindowSize",
            21);
    }

    [Category("Шум")]
    [DisplayName("Яркость H")]
    public float H
    {
        get => h;
        set
        {
            h = Math.Max(0f, value);

            Save("H", h);
        }
    }

    [Category("Шум")]
    [DisplayName("Цвет H")]
    public float HColor
    {
        get => hColor;
        set
        {
            // A negative colour strength is clamped to 0, so -2.5 is stored as 0.
            hColor = Math.Max(0f, value);

            Save("HColor", hColor);
        }
    }

    [Category("Окно")]
    [DisplayName("Размер шаблона")]
    public int TemplateWindowSize
    {
        get => templateWindowSize;
        set
        {
            // Forces an odd size of at least 3, so 6 becomes 7 and 2 becomes 3.
            templateWindowSize = Math.Max(3, value | 1);

            Save("TemplateWindowSize", templateWindowSize);
        }
    }

    [Category("Окно")]
    [DisplayName("Размер поиска")]
    public int SearchWindowSize
    {
        get => searchWindowSize;
        set
        {
            searchWindowSize = Math.Max(3, value | 1);

            Save("SearchWindowSize", searchWindowSize);
        }
    }

    /// <summary>
    /// Values are boxed as object, so the stored type is whatever the caller passed: float for the
    /// strengths and int for the window sizes.
    /// </summary>
    private void Save(
        string name,
        object value)
    {
        projectManager.SetBlockParameter(
            block.Id,
            name,
            value);
    }

    [Category("Блок")]
    [ReadOnly(true)]
    public string Name => block.Name;
}
