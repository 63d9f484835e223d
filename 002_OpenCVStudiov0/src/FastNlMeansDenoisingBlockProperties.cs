/*
 * Exposes the grayscale non-local means denoising parameters of one block to a property grid.
 * Values are loaded once in the constructor. Each setter normalises the edit, stores it locally
 * and persists it through ProjectManager.SetBlockParameter under the same keys
 * FastNlMeansDenoisingExecutor reads.
 */
using System;
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed class FastNlMeansDenoisingBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock block;

    private float h;
    private int templateWindowSize;
    private int searchWindowSize;

    public FastNlMeansDenoisingBlockProperties(
        ProjectManager projectManager,
        ProjectBlock block)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.block = block
            ?? throw new ArgumentNullException(nameof(block));

        // The defaults are filter strength 10, template window 7 and search window 21.
        h = projectManager.GetBlockParameter(block.Id, "H", 10f);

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
    [DisplayName("Сила фильтра")]
    public float H
    {
        get => h;
        set
        {
            // Negative strengths are raised to 0; there is no upper limit.
            h = Math.Max(0f, value);

            // This writes to the project even when the value has not changed.
            projectManager.SetBlockParameter(
                block.Id,
                "H",
                h);
        }
    }

    [Category("Окно")]
    [DisplayName("Размер шаблона")]
    public int TemplateWindowSize
    {
        get => templateWindowSize;
        set
        {
            // OR-ing with 1 makes the size odd by rounding even values up, and 3 is the floor. So
            // 4 becomes 5, 7 stays 7, 0 becomes 1 and then 3, and -4 becomes -3 and then 3.
            templateWindowSize = Math.Max(3, value | 1);

            projectManager.SetBlockParameter(
                block.Id,
                "TemplateWindowSize",
                templateWindowSize);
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

            projectManager.SetBlockParameter(
                block.Id,
                "SearchWindowSize",
                searchWindowSize);
        }
    }

    [Category("Блок")]
    [ReadOnly(true)]
    public string Name => block.Name;
}
